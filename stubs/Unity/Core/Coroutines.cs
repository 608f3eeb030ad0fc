// Stand-in for Unity's coroutines and yield instructions (UnityEngine Coroutine, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, AsyncOperation, ResourceRequest, CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realD + waitTime;
                if (Time.realD + 1e-9 < until) return true;
                until = -1;
                return false;
            }
        }
        public override void Reset() { until = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        internal int createdFrame = Time.frameCount;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (isDone) Safe(value); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        internal void Complete()
        {
            if (isDone) return;
            isDone = true; progress = 1f;
            var c = m_Completed; m_Completed = null;
            if (c != null) foreach (Action<AsyncOperation> a in c.GetInvocationList()) Safe(a);
        }
        void Safe(Action<AsyncOperation> a) { try { a(this); } catch (Exception e) { Debug.LogException(e); } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Async, Routine }
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal int waitFrame;
        internal double waitUntil;
        internal AsyncOperation waitOp;
        internal Coroutine waitRoutine;
        internal Coroutine() { }
    }

    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            running.Add(c);
            Advance(c);
            return c;
        }

        static void Finish(Coroutine c)
        {
            if (c.done) return;
            c.done = true;
            foreach (var w in running.ToArray())
                if (!w.done && w.wait == Coroutine.Wait.Routine && w.waitRoutine == c) { w.wait = Coroutine.Wait.None; Advance(w); }
        }

        static void Advance(Coroutine c)
        {
            for (int guard = 0; guard < 100000; guard++)
            {
                if (c.done) return;
                if (c.owner is null || c.owner.destroyed) { c.done = true; return; }
                var e = c.stack.Peek();
                bool more; object cur = null;
                try { more = e.MoveNext(); if (more) cur = e.Current; }
                catch (Exception ex) { Debug.LogException(Debug.Unwrap(ex)); Finish(c); return; }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                c.waitFrame = Time.frameCount;
                switch (cur)
                {
                    case null: c.wait = Coroutine.Wait.NextFrame; return;
                    case WaitForSeconds w: c.wait = Coroutine.Wait.Seconds; c.waitUntil = Time.timeD + w.m_Seconds; return;
                    case WaitForEndOfFrame _: c.wait = Coroutine.Wait.EndOfFrame; return;
                    case Coroutine other:
                        if (other.done) continue;
                        c.wait = Coroutine.Wait.Routine; c.waitRoutine = other; return;
                    case AsyncOperation op: c.wait = Coroutine.Wait.Async; c.waitOp = op; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    default: c.wait = Coroutine.Wait.NextFrame; return;
                }
            }
            Debug.LogError("Coroutine did not yield after 100000 steps; stopped.");
            c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            bool later = Time.frameCount > c.waitFrame;
            switch (c.wait)
            {
                case Coroutine.Wait.NextFrame: return later;
                case Coroutine.Wait.Seconds: return later && Time.timeD + 1e-6 >= c.waitUntil;
                case Coroutine.Wait.Async: return later && (c.waitOp == null || c.waitOp.isDone);
                case Coroutine.Wait.Routine: return c.waitRoutine == null || c.waitRoutine.done;
                default: return false;
            }
        }

        internal static void Tick()
        {
            foreach (var c in running.ToArray())
                if (!c.done && Ready(c)) { c.wait = Coroutine.Wait.None; Advance(c); }
            running.RemoveAll(c => c.done);
        }

        internal static void TickEndOfFrame()
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.wait == Coroutine.Wait.EndOfFrame && Time.frameCount >= c.waitFrame) { c.wait = Coroutine.Wait.None; Advance(c); }
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(Coroutine c) { if (c != null) c.done = true; }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var c in running) if (c.owner == owner && (c.root == routine || c.stack.Contains(routine))) c.done = true;
        }
        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner) && c.methodName == methodName) c.done = true;
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner) && (c.methodName == null || !c.methodName.StartsWith("__invoke:"))) c.done = true;
        }
        internal static void StopInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (var c in running)
                if (ReferenceEquals(c.owner, owner) && c.methodName != null && c.methodName.StartsWith("__invoke:") && (methodName == null || c.methodName == "__invoke:" + methodName)) c.done = true;
        }
        internal static bool HasInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (var c in running) if (!c.done && ReferenceEquals(c.owner, owner) && c.methodName == "__invoke:" + methodName) return true;
            return false;
        }
        internal static void Clear() { foreach (var c in running) c.done = true; running.Clear(); }
    }
}
