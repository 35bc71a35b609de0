// Stand-in for Unity's UnityEngine.LocationService, LocationInfo and LocationServiceStatus (engine not available here).
namespace UnityEngine
{
    public enum LocationServiceStatus
    {
        Stopped = 0,
        Initializing = 1,
        Running = 2,
        Failed = 3,
    }

    /// <summary>A position fix; the host sets its values.</summary>
    public struct LocationInfo
    {
        public float latitude { get; set; }

        public float longitude { get; set; }
    }

    /// <summary>
    /// Start moves the status to Initializing (Failed when the user has not enabled the service), then
    /// to Running once framesToRun frames have passed (a negative framesToRun: never). Stop moves it
    /// back to Stopped.
    /// </summary>
    public class LocationService
    {
        private LocationServiceStatus state = LocationServiceStatus.Stopped;
        private int startFrame;

        /// <summary>Host: whether the user allows location (default true).</summary>
        public bool isEnabledByUser { get; set; } = true;

        /// <summary>Host: frames after Start before the status becomes Running; negative = never by itself.</summary>
        public int framesToRun { get; set; } = 1;

        /// <summary>Host: the last fix.</summary>
        public LocationInfo lastData { get; set; }

        public LocationServiceStatus status
        {
            get
            {
                if (state == LocationServiceStatus.Initializing && framesToRun >= 0 && Time.frameCount - startFrame >= framesToRun)
                {
                    state = LocationServiceStatus.Running;
                }
                return state;
            }
        }

        public void Start()
        {
            if (!isEnabledByUser)
            {
                state = LocationServiceStatus.Failed;
                return;
            }
            if (state == LocationServiceStatus.Running || state == LocationServiceStatus.Initializing)
            {
                return;
            }
            state = LocationServiceStatus.Initializing;
            startFrame = Time.frameCount;
        }

        public void Stop()
        {
            state = LocationServiceStatus.Stopped;
        }
    }
}
