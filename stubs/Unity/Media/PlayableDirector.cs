// Stand-in for Unity's PlayableDirector (UnityEngine.Playables): no timeline asset; it plays for a serialized duration, then stops.
using System;

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { GameTime, UnscaledGameTime }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : MonoBehaviour
    {
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public double duration;
        public double time;

        PlayState playState = PlayState.Paused;
        public PlayState state => playState;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            if (time >= duration) time = 0;
            playState = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Stop()
        {
            playState = PlayState.Paused;
            time = 0;
            stopped?.Invoke(this);
        }

        void Update()
        {
            if (playState != PlayState.Playing) return;
            // Unscaled game time ignores timeScale.
            time += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
            // At the end this stops and rewinds to zero; Unity's default Hold wrap mode keeps the
            // director playing on its last frame.
            if (time >= duration) { time = duration; Stop(); }
        }
    }
}
