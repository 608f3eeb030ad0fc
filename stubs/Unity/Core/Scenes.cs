// Stand-in for Unity's scene management (UnityEngine.SceneManagement): build list from dataPath/BuildScenes.txt; a load drops every object not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal int m_Handle;
        internal string m_Name;
        internal int m_BuildIndex;
        internal Scene(int handle, string name, int buildIndex) { m_Handle = handle; m_Name = name; m_BuildIndex = buildIndex; }

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static int nextHandle;
        static Scene active;
        static bool hasActive;
        static int? pendingLoad;
        static readonly List<SceneLoadOperation> asyncOps = new List<SceneLoadOperation>();
        static List<string> buildList;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        sealed class SceneLoadOperation : AsyncOperation
        {
            internal int index;
        }

        static List<string> BuildList
        {
            get
            {
                if (buildList != null) return buildList;
                string path = Path.Combine(Application.dataPath, "BuildScenes.txt");
                buildList = new List<string>();
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path)) { var n = line.Trim(); if (n.Length > 0) buildList.Add(n); }
                return buildList;
            }
        }

        static void EnsureActive()
        {
            if (hasActive) return;
            hasActive = true;
            var list = BuildList;
            active = new Scene(++nextHandle, list.Count > 0 ? list[0] : "SampleScene", list.Count > 0 ? 0 : -1);
        }

        internal static int ActiveHandle { get { EnsureActive(); return active.m_Handle; } }

        public static Scene GetActiveScene() { EnsureActive(); return active; }

        /// <summary>
        /// Only an exact, case-sensitive line of BuildScenes.txt matches in this stub. Unity's
        /// LoadScene also accepts the scene's path.
        /// </summary>
        static int IndexOf(string sceneName) => BuildList.IndexOf(sceneName);

        static bool Check(int index, string what)
        {
            if (index >= 0 && index < BuildList.Count) return true;
            Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
            return false;
        }

        public static void LoadScene(string sceneName) { int i = IndexOf(sceneName); if (Check(i, sceneName)) pendingLoad = i; }
        public static void LoadScene(int sceneBuildIndex) { if (Check(sceneBuildIndex, sceneBuildIndex.ToString())) pendingLoad = sceneBuildIndex; }

        public static AsyncOperation LoadSceneAsync(string sceneName) { int i = IndexOf(sceneName); return Check(i, sceneName) ? StartAsync(i) : null; }

        static AsyncOperation StartAsync(int index)
        {
            var op = new SceneLoadOperation { index = index };
            asyncOps.Add(op);
            return op;
        }

        // End of frame: a pending LoadScene, then async loads (progress +0.3 a frame up to 0.9, then the switch).
        internal static void ProcessPending()
        {
            if (pendingLoad.HasValue)
            {
                int index = pendingLoad.Value; pendingLoad = null;
                PerformLoad(index);
            }
            foreach (var op in asyncOps.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, (float)Math.Round(op.progress + 0.3f, 4)); continue; }
                asyncOps.Remove(op);
                PerformLoad(op.index);
                op.Complete();
            }
        }

        static void PerformLoad(int index)
        {
            EnsureActive();
            var scene = new Scene(++nextHandle, BuildList[index], index);
            Lifecycle.DestroyScene(active.m_Handle);
            active = scene;
            Each(sceneLoaded, h => h(scene, LoadSceneMode.Single));
        }

        static void Each<T>(T handlers, Action<T> call) where T : Delegate
        {
            if (handlers == null) return;
            foreach (T h in handlers.GetInvocationList())
            {
                try { call(h); } catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); }
            }
        }

        internal static void Reset()
        {
            hasActive = false; pendingLoad = null; asyncOps.Clear();
            buildList = null;
        }
    }
}
