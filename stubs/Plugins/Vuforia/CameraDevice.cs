// Stand-in for the Vuforia SDK's CameraDevice (no camera on this machine): keeps the device state.
namespace Vuforia
{
    /// <summary>
    /// The AR camera as state: initialised, started, direction, focus mode and torch. No picture is taken.
    /// The read-back properties (IsStarted, CurrentFocusMode, IsTorchOn) are for the host.
    /// </summary>
    public class CameraDevice
    {
        public enum CameraDirection
        {
            CAMERA_DEFAULT,
            CAMERA_BACK,
            CAMERA_FRONT
        }

        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_TRIGGERAUTO,
            FOCUS_MODE_CONTINUOUSAUTO,
            FOCUS_MODE_INFINITY,
            FOCUS_MODE_MACRO
        }

        private static CameraDevice sInstance;

        public static CameraDevice Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new CameraDevice();
                }
                return sInstance;
            }
        }

        private CameraDirection mDirection = CameraDirection.CAMERA_BACK;
        private bool mInitialized;

        public bool IsStarted { get; private set; }
        public FocusMode CurrentFocusMode { get; private set; } = FocusMode.FOCUS_MODE_NORMAL;
        public bool IsTorchOn { get; private set; }

        /// <summary>
        /// Fails when the camera is already initialised. CAMERA_DEFAULT is the back camera, as on phones.
        /// </summary>
        public bool Init(CameraDirection cameraDirection)
        {
            if (mInitialized)
            {
                return false;
            }
            mDirection = cameraDirection == CameraDirection.CAMERA_FRONT
                ? CameraDirection.CAMERA_FRONT
                : CameraDirection.CAMERA_BACK;
            mInitialized = true;
            CurrentFocusMode = FocusMode.FOCUS_MODE_NORMAL;
            return true;
        }

        /// <summary>
        /// Stops a started camera first. The direction is kept, so it can be read after Deinit.
        /// </summary>
        public bool Deinit()
        {
            if (!mInitialized)
            {
                return false;
            }
            Stop();
            mInitialized = false;
            return true;
        }

        public bool Start()
        {
            if (!mInitialized || IsStarted)
            {
                return false;
            }
            IsStarted = true;
            return true;
        }

        /// <summary>
        /// The torch goes off with the camera.
        /// </summary>
        public bool Stop()
        {
            if (!IsStarted)
            {
                return false;
            }
            IsStarted = false;
            IsTorchOn = false;
            return true;
        }

        public CameraDirection GetCameraDirection()
        {
            return mDirection;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            if (!mInitialized)
            {
                return false;
            }
            CurrentFocusMode = mode;
            return true;
        }

        /// <summary>
        /// Only a running camera has a torch to switch.
        /// </summary>
        public bool SetFlashTorchMode(bool on)
        {
            if (!IsStarted)
            {
                return false;
            }
            IsTorchOn = on;
            return true;
        }
    }
}
