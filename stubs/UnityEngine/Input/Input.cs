// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase (engine not available here).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>One finger on the screen.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// There is no device here: the host sets what the input is. touches (touchCount follows it, or
    /// is set alone), the mouse buttons with SetMouseButton / SetMouseButtonDown / SetMouseButtonUp
    /// (each flag stays as set until the host changes it), mousePosition, and location.
    /// </summary>
    public static class Input
    {
        private const int ButtonCount = 3;
        private static readonly bool[] held = new bool[ButtonCount];
        private static readonly bool[] pressed = new bool[ButtonCount];
        private static readonly bool[] released = new bool[ButtonCount];
        private static Touch[] touchArray = new Touch[0];
        private static readonly LocationService locationService = new LocationService();

        /// <summary>The touches of this frame; setting them also sets touchCount.</summary>
        public static Touch[] touches
        {
            get { return (Touch[])touchArray.Clone(); }
            set
            {
                touchArray = value == null ? new Touch[0] : (Touch[])value.Clone();
                touchCount = touchArray.Length;
            }
        }

        public static int touchCount { get; set; }

        /// <summary>The touch at index; a default touch when only touchCount was set.</summary>
        public static Touch GetTouch(int index)
        {
            return index >= 0 && index < touchArray.Length ? touchArray[index] : new Touch { fingerId = index };
        }

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return Valid(button) && held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Valid(button) && pressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return Valid(button) && released[button];
        }

        /// <summary>Host: the button is held (GetMouseButton).</summary>
        public static void SetMouseButton(int button, bool value)
        {
            if (Valid(button))
            {
                held[button] = value;
            }
        }

        /// <summary>Host: the button went down this frame (GetMouseButtonDown); true also marks it held.</summary>
        public static void SetMouseButtonDown(int button, bool value)
        {
            if (Valid(button))
            {
                pressed[button] = value;
                if (value)
                {
                    held[button] = true;
                }
            }
        }

        /// <summary>Host: the button went up this frame (GetMouseButtonUp); true also marks it not held.</summary>
        public static void SetMouseButtonUp(int button, bool value)
        {
            if (Valid(button))
            {
                released[button] = value;
                if (value)
                {
                    held[button] = false;
                }
            }
        }

        /// <summary>The device's location service; the host sets its state through it.</summary>
        public static LocationService location
        {
            get { return locationService; }
        }

        private static bool Valid(int button)
        {
            return button >= 0 && button < ButtonCount;
        }
    }
}
