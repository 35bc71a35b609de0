// Stand-in for Unity's UnityEngine.Time (engine not available here); advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        // The sum is kept in double so that waits end on the frame one expects. Time is never scaled
        // here, so game time and real time are the same.
        internal static double s_Time;

        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_Time; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            s_Time += delta;
            frameCount++;
        }

        internal static void Clear()
        {
            s_Time = 0.0;
            deltaTime = 0f;
            frameCount = 0;
        }
    }
}
