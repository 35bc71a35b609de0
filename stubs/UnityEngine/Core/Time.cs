// Stand-in for Unity's UnityEngine.Time (engine not available here); advanced by Engine.Frame.
namespace UnityEngine
{
    public static class Time
    {
        // Sums are kept in double so that waits end on the frame one expects.
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static double s_Realtime;

        public static float time { get { return (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float delta)
        {
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            s_Time += deltaTime;
            s_UnscaledTime += delta;
            s_Realtime += delta;
            frameCount++;
        }

        internal static void Clear()
        {
            s_Time = 0.0;
            s_UnscaledTime = 0.0;
            s_Realtime = 0.0;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
