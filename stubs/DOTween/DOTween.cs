// Stand-in for DOTween (DG.Tweening): tweens on Transform, Image and AudioSource advanced by the engine loop with scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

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

        public void Kill(bool complete = false)
        {
            if (!active) return;
            active = false;
            DOTween.tweens.Remove(this);
            if (!complete || target == null) return;
            try { Finish(); } catch (Exception e) { Debug.LogException(e); return; }
            InvokeComplete();
        }

        internal void Finish()
        {
            if (!started) { started = true; startup?.Invoke(); }
            finish();
        }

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
            const float H = MathF.PI / 2f;
            float u = 1f - x;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1f - MathF.Cos(x * H);
                case Ease.OutSine: return MathF.Sin(x * H);
                case Ease.InOutSine: return (1f - MathF.Cos(MathF.PI * x)) / 2f;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - 2f * u * u;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InOutCubic: return x < 0.5f ? 4f * x * x * x : 1f - 4f * u * u * u;
                default: return 1f - u * u; // OutQuad, and Unset = the default ease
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
                if (mode == RotateMode.Fast)
                    delta = new Vector3(ShortestDelta(start.x, endValue.x), ShortestDelta(start.y, endValue.y), ShortestDelta(start.z, endValue.z));
                else if (mode == RotateMode.FastBeyond360)
                    delta = new Vector3(endValue.x - start.x, endValue.y - start.y, endValue.z - start.z);
                else
                    delta = endValue; // *AxisAdd: endValue is added to the current angles
            },
            t => target.eulerAngles = new Vector3(start.x + delta.x * t, start.y + delta.y * t, start.z + delta.z * t),
            () => target.eulerAngles = mode == RotateMode.Fast || mode == RotateMode.FastBeyond360
                ? endValue : new Vector3(start.x + delta.x, start.y + delta.y, start.z + delta.z));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default;
            return DOTween.Add(target, duration, () => start = target.localScale,
                t => target.localScale = Lerp(start, endValue, t), () => target.localScale = endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);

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
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
