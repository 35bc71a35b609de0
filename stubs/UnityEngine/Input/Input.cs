// Stand-in for Unity's UnityEngine.Input (engine not available here).
namespace UnityEngine
{
    /// <summary>
    /// There is no device here: the host sets what the input is: touchCount, the mouse buttons that
    /// went down with SetMouseButtonDown (each flag stays as set until the host changes it), and location.
    /// </summary>
    public static class Input
    {
        private const int ButtonCount = 3;
        private static readonly bool[] pressed = new bool[ButtonCount];
        private static readonly LocationService locationService = new LocationService();

        public static int touchCount { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button >= 0 && button < ButtonCount && pressed[button];
        }

        /// <summary>Host: the button went down this frame (GetMouseButtonDown).</summary>
        public static void SetMouseButtonDown(int button, bool value)
        {
            pressed[button] = value;
        }

        /// <summary>The device's location service; the host sets its state through it.</summary>
        public static LocationService location
        {
            get { return locationService; }
        }
    }
}
