// Stand-in for Unity's AudioSource (UnityEngine): no sound; a clip "plays" for its length in unscaled time.
namespace UnityEngine
{
    public class AudioSource : MonoBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;

        bool playing;
        float startedAt;

        float Elapsed => Time.unscaledTime - startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                // Here a clip plays for exactly clip.length unscaled seconds; in Unity, pitch can
                // change that.
                return loop || Elapsed < clip.length;
            }
        }

        public void Play() { playing = true; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { Stop(); }
    }
}
