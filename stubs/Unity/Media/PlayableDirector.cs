// Stand-in for Unity's PlayableDirector (UnityEngine.Playables): no timeline asset; it plays for a serialized duration, then stops.
using System;

namespace UnityEngine.Playables
{
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public enum PlayState { Paused, Playing }

    public class PlayableDirector : MonoBehaviour
    {
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
        public double duration;
        public double time;

        PlayState playState = PlayState.Paused;
        public PlayState state => playState;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            if (time >= duration) time = 0;
            playState = PlayState.Playing;
            played?.Invoke(this);
        }

        public void Pause()
        {
            if (playState != PlayState.Playing) return;
            playState = PlayState.Paused;
            paused?.Invoke(this);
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
            // Manual mode is advanced by the caller only; DSP clock and unscaled game time ignore timeScale.
            if (timeUpdateMode == DirectorUpdateMode.Manual) return;
            time += timeUpdateMode == DirectorUpdateMode.GameTime ? Time.deltaTime : Time.unscaledDeltaTime;
            if (time >= duration) { time = duration; Stop(); }
        }
    }
}
