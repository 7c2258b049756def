// Stand-in for UnityEngine's Time (engine not available here).
namespace UnityEngine
{
    // Advanced only by Engine.Frame; realtimeSinceStartup is simulated from the unscaled frame deltas.
    public static class Time
    {
        internal static double s_time, s_unscaledTime, s_realtime, s_fixedTime, s_levelLoadTime;
        internal static float s_deltaTime, s_unscaledDeltaTime;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;

        /// <summary>
        /// Unity returns fixedTime when this is read inside FixedUpdate; this stub always returns
        /// the frame time, even while s_inFixed is set.
        /// </summary>
        public static float time => (float)s_time;
        public static float deltaTime => s_inFixed ? fixedDeltaTime : s_deltaTime;
        public static float unscaledDeltaTime => s_unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)s_realtime;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            s_unscaledDeltaTime = dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
            s_unscaledTime += dt;
            s_realtime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = s_realtime = s_fixedTime = s_levelLoadTime = 0;
            s_deltaTime = s_unscaledDeltaTime = 0f;
            s_inFixed = false;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }
}
