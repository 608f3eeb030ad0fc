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

    public class AsyncOperation : YieldInstruction
    {
        internal int createdFrame = Time.frameCount;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal void Complete()
        {
            if (isDone) return;
            isDone = true; progress = 1f;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { None, NextFrame, Seconds, Async, Routine }
        internal MonoBehaviour owner;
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

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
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
            // The cap ends a coroutine that moves 100000 times without yielding; Unity has no such
            // cap and would hang the frame.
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

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running) if (ReferenceEquals(c.owner, owner)) c.done = true;
        }
        internal static void Clear() { foreach (var c in running) c.done = true; running.Clear(); }
    }
}
