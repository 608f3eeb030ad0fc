// Stand-in for Unity's Time (UnityEngine): simulated clocks advanced only by EngineLoop, so a run is repeatable.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, realD, fixedD, levelLoadD;
        internal static float frameDelta, frameUnscaledDelta;
        internal static bool inFixedStep;
        static float m_TimeScale = 1f;
        static float m_FixedDeltaTime = 0.02f;

        public static float time => (float)timeD;
        public static double timeAsDouble => timeD;
        public static float deltaTime => inFixedStep ? m_FixedDeltaTime : frameDelta;
        public static float unscaledTime => (float)unscaledD;
        public static double unscaledTimeAsDouble => unscaledD;
        public static float unscaledDeltaTime => frameUnscaledDelta;
        public static float smoothDeltaTime => frameDelta;
        public static float realtimeSinceStartup => (float)realD;
        public static double realtimeSinceStartupAsDouble => realD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadD);
        public static float fixedTime => (float)fixedD;
        public static float fixedUnscaledTime => (float)fixedD;
        public static float fixedDeltaTime { get => m_FixedDeltaTime; set => m_FixedDeltaTime = value > 0f ? value : m_FixedDeltaTime; }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static bool inFixedTimeStep => inFixedStep;
        public static float timeScale
        {
            get => m_TimeScale;
            set { if (value < 0f) { Debug.LogError("Time.timeScale is out of range. The value cannot be less than 0."); return; } m_TimeScale = value; }
        }

        internal static void Advance(float frameSeconds)
        {
            frameCount++;
            frameUnscaledDelta = frameSeconds;
            frameDelta = frameSeconds * m_TimeScale;
            timeD += frameDelta;
            unscaledD += frameSeconds;
            realD += frameSeconds;
        }

        internal static void Reset()
        {
            timeD = unscaledD = realD = fixedD = levelLoadD = 0;
            frameDelta = frameUnscaledDelta = 0f;
            m_TimeScale = 1f; m_FixedDeltaTime = 0.02f;
            frameCount = 0; inFixedStep = false;
        }
    }
}
