// Stand-in for Unity's player loop (host API): one simulated frame per Step in Unity's order; Reset drops the whole world.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static float frameSeconds = 1f / 30f;
        static bool stepping;
        static readonly List<AsyncOperation> nextFrameOps = new List<AsyncOperation>();

        static EngineLoop() { CoreSetup.Ensure(); }

        public static float FrameSeconds { get => frameSeconds; set { if (value > 0f) frameSeconds = value; } }
        public static IReadOnlyList<GameObject> RootObjects => Lifecycle.LiveRoots();

        internal static event Action Ticked;
        internal static event Action Resetting;

        public static void Step() => Step(null);

        /// <summary>One frame; input (the host's pointer events) is delivered after Start, as Unity's EventSystem does in Update.</summary>
        public static void Step(Action input)
        {
            if (stepping) { Debug.LogError("EngineLoop.Step called from inside a frame; ignored."); return; }
            stepping = true;
            try
            {
                Time.Advance(frameSeconds);
                Input.BeginFrame();
                CompleteNextFrameOps();

                Time.inFixedStep = true;
                // FixedUpdate is sent exactly once per Step here, while Unity sends it zero or
                // more times per frame according to the fixed timestep.
                try { Lifecycle.RunMessage("FixedUpdate"); } finally { Time.inFixedStep = false; }
                Lifecycle.RunStarts();
                if (input != null) Guard(input);
                Lifecycle.RunMessage("Update");
                CoroutineRunner.Tick();
                Lifecycle.RunMessage("LateUpdate");
                Raise(Ticked);

                Guard(GUI.BeginPass);
                // OnGUI is sent once per frame in this stub, whereas Unity can call it several
                // times per frame, once for each GUI event.
                Lifecycle.RunMessage("OnGUI");
                Guard(GUI.EndPass);

                Lifecycle.ProcessDestroys();
                SceneManagement.SceneManager.ProcessPending();
                Lifecycle.Compact();
            }
            finally { stepping = false; }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        public static void Run(float seconds)
        {
            double end = Time.unscaledD + seconds - 1e-6;
            while (Time.unscaledD < end) Step();
        }

        public static void Quit()
        {
            Lifecycle.RunQuit();
        }

        public static void Reset()
        {
            Lifecycle.ResetAll();
            CoroutineRunner.Clear();
            nextFrameOps.Clear();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.ClearCache();
            PlayerPrefs.ResetCache();
            Raise(Resetting);
        }

        internal static void CompleteNextFrame(AsyncOperation op) => nextFrameOps.Add(op);

        static void CompleteNextFrameOps()
        {
            if (nextFrameOps.Count == 0) return;
            var due = nextFrameOps.FindAll(o => o.createdFrame < Time.frameCount);
            nextFrameOps.RemoveAll(o => o.createdFrame < Time.frameCount);
            foreach (var op in due) op.Complete();
        }

        static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); } }

        static void Raise(Action ev)
        {
            if (ev == null) return;
            foreach (Action a in ev.GetInvocationList()) Guard(a);
        }
    }

    internal static class CoreSetup
    {
        static bool done;
#pragma warning disable CA2255
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Ensure()
        {
            if (done) return;
            done = true;
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }
    }
}
