// Stand-in for Unity's Animation, AnimationClip, Animator and AnimatorStateInfo (UnityEngine): clips only have a length; nothing is animated.
using System;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : MonoBehaviour
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public bool playAutomatically = true;

        AnimationClip current;
        float startedAt;

        public AnimationClip GetClip(string name)
        {
            if (clips != null)
                foreach (var c in clips)
                    if (c != null && c.name == name) return c;
            return clip != null && clip.name == name ? clip : null;
        }

        public bool Play() => Play(clip);

        bool Play(AnimationClip c)
        {
            if (c == null) return false;
            current = c;
            startedAt = Time.time;
            return true;
        }

        void OnEnable() { if (playAutomatically && clip != null) Play(); }
    }

    public struct AnimatorStateInfo
    {
        public float length { get; }
        public float normalizedTime { get; }
        public AnimatorStateInfo(float length, float normalizedTime) { this.length = length; this.normalizedTime = normalizedTime; }
    }

    public class Animator : MonoBehaviour
    {
        // Stand-in for the controller: the clip of its default state, entered when the Animator is enabled.
        public AnimationClip defaultState;

        float enteredAt;

        void OnEnable() { enteredAt = Time.time; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // This stub ignores layerIndex, and every layer reports the default state. Unity
            // reports the state of the given layer and logs an error for an invalid index.
            float len = defaultState != null ? defaultState.length : 0f;
            float elapsed = Math.Max(0f, Time.time - enteredAt);
            return new AnimatorStateInfo(len, len > 0f ? elapsed / len : 0f);
        }
    }
}
