// Stand-in for Unity's ParticleSystem (UnityEngine): no particles; it plays from enable/Play for its duration (scaled time).
using System;

namespace UnityEngine
{
    public class ParticleSystem : MonoBehaviour
    {
        // JSON: "startLifetime": {"constantMin": 1, "constantMax": 2}, "duration": 5
        public MinMaxCurve startLifetime = new MinMaxCurve(5f);
        public float duration = 5f;

        bool playing;
        float startedAt;

        public MainModule main => new MainModule(this);
        /// <summary>
        /// This turns false once duration has passed, while Unity's default looping system keeps
        /// playing until stopped.
        /// </summary>
        public bool isPlaying => playing && Time.time - startedAt < duration;

        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() { playing = false; }

        void OnEnable() { Play(); }
        void OnDisable() { Stop(); }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public float constantMin;
            public float constantMax;
            public MinMaxCurve(float constant) { constantMin = constant; constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
        }
    }
}
