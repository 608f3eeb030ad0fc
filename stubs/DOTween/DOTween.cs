// Stand-in for DOTween (DG.Tweening): tweens on Transform, Image and AudioSource advanced by the engine loop with scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad }

    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool started, active = true;
        internal Action startup;
        internal Action<float> apply;
        internal Action finish;

        internal void InvokeComplete()
        {
            try { onComplete?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.Ticked += Tick;
            EngineLoop.Resetting += () => { foreach (var t in tweens) t.active = false; tweens.Clear(); };
        }

        /// <summary>
        /// The destroy argument is ignored here. In DOTween, Clear(true) also destroys DOTween's
        /// own GameObject and resets its initialisation.
        /// </summary>
        public static void Clear(bool destroy = false)
        {
            foreach (var t in tweens) t.active = false;
            tweens.Clear();
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action startup, Action<float> apply, Action finish)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply, finish = finish };
            tweens.Add(t);
            return t;
        }

        static void Tick()
        {
            if (tweens.Count == 0) return;
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target == null) { t.active = false; tweens.Remove(t); continue; }
                try
                {
                    if (!t.started) { t.started = true; t.startup?.Invoke(); }
                    t.elapsed += dt;
                    if (t.elapsed < t.duration - 1e-5f) { t.apply(Evaluate(t.ease, t.elapsed / t.duration)); continue; }
                    t.active = false;
                    tweens.Remove(t);
                    t.finish();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                t.InvokeComplete();
            }
        }

        internal static float Evaluate(Ease ease, float x)
        {
            float u = 1f - x;
            switch (ease)
            {
                case Ease.Linear: return x;
                default: return 1f - u * u; // OutQuad, the default ease
            }
        }
    }

    public static class DOTweenShortcuts
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static float ShortestDelta(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = default;
            Func<Vector3, Vector3> snap = v => snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
            return DOTween.Add(target, duration, () => start = target.localPosition,
                t => target.localPosition = snap(Lerp(start, endValue, t)), () => target.localPosition = snap(endValue));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = default, delta = default;
            return DOTween.Add(target, duration, () =>
            {
                start = target.eulerAngles;
                delta = new Vector3(ShortestDelta(start.x, endValue.x), ShortestDelta(start.y, endValue.y), ShortestDelta(start.z, endValue.z));
            },
            t => target.eulerAngles = new Vector3(start.x + delta.x * t, start.y + delta.y * t, start.z + delta.z * t),
            () => target.eulerAngles = endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return DOTween.Add(target, duration, () => start = target.localScale,
                t => target.localScale = Lerp(start, endValue, t), () => target.localScale = endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = 0f;
            Action<float> set = a => { var c = target.color; c.a = a; target.color = c; };
            return DOTween.Add(target, duration, () => start = target.color.a, t => set(Lerp(start, endValue, t)), () => set(endValue));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Add(target, duration, () => start = target.volume,
                t => target.volume = Lerp(start, endValue, t), () => target.volume = endValue);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
