// Stand-in for Unity's Time (UnityEngine): simulated clocks advanced only by EngineLoop, so a run is repeatable.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledD, realD;
        internal static float frameDelta, frameUnscaledDelta;
        internal static bool inFixedStep;
        static float m_TimeScale = 1f;
        static float m_FixedDeltaTime = 0.02f;

        public static float time => (float)timeD;
        public static float deltaTime => inFixedStep ? m_FixedDeltaTime : frameDelta;
        public static float unscaledTime => (float)unscaledD;
        public static float unscaledDeltaTime => frameUnscaledDelta;
        /// <summary>
        /// This clock advances by the simulated frame length in this stub, not by wall-clock time
        /// as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => (float)realD;
        public static int frameCount { get; private set; }
        public static float timeScale { get => m_TimeScale; set => m_TimeScale = value; }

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
            timeD = unscaledD = realD = 0;
            frameDelta = frameUnscaledDelta = 0f;
            m_TimeScale = 1f; m_FixedDeltaTime = 0.02f;
            frameCount = 0; inFixedStep = false;
        }
    }
}
