// Stand-in for Unity's AudioSource (UnityEngine): no sound; a clip "plays" for its length in unscaled time.
namespace UnityEngine
{
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;

        bool playing, paused;
        float startedAt, pausedAt;

        float Elapsed => paused ? pausedAt : Time.unscaledTime - startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused || clip == null) return false;
                return loop || Elapsed < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (!playing || clip == null) return 0f;
                float t = Elapsed, len = clip.length;
                if (loop && len > 0f) t %= len;
                return t < len ? t : len;
            }
            set { if (paused) pausedAt = value; else startedAt = Time.unscaledTime - value; }
        }

        public void Play() { playing = true; paused = false; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (!playing || paused) return; pausedAt = Elapsed; paused = true; }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }
}
