// Stand-in for Unity's script lifecycle (UnityEngine internals): message lookup by name, Awake/OnEnable/OnDisable/OnDestroy, reparenting, deferred destroy, registries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> anyCache = new Dictionary<(Type, string), List<MethodInfo>>();

        static bool IsCoreBase(Type t) =>
            t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(ScriptableObject) || t == typeof(object);

        internal static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && !IsCoreBase(t) && m == null; t = t.BaseType)
                m = t.GetMethod(name, Flags, null, Type.EmptyTypes, null);
            cache[key] = m;
            return m;
        }

        static List<MethodInfo> Candidates(Type type, string name)
        {
            var key = (type, name);
            if (anyCache.TryGetValue(key, out var list)) return list;
            list = new List<MethodInfo>();
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var mi in t.GetMethods(Flags))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1) continue;
                    var sig = mi.GetParameters().Length == 0 ? "" : mi.GetParameters()[0].ParameterType.FullName;
                    if (seen.Add(sig)) list.Add(mi);
                }
            anyCache[key] = list;
            return list;
        }

        internal static MethodInfo FindAny(Type type, string name, object value)
        {
            MethodInfo none = null;
            foreach (var m in Candidates(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; continue; }
                var pt = ps[0].ParameterType;
                if (value != null ? pt.IsInstanceOfType(value) : !pt.IsValueType) { if (value != null) return m; if (none == null) none = m; }
            }
            return none;
        }

        internal static object Call(Object target, MethodInfo m, object[] args = null)
        {
            try { return m.Invoke(target, args); }
            catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); }
            return null;
        }

        internal static object Invoke(Object target, string name)
        {
            var m = Find(target.GetType(), name);
            return m == null ? null : Call(target, m);
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var m = FindAny(mb.GetType(), name, value);
            if (m == null) return false;
            var r = Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
            if (r is IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e);
            return true;
        }

        internal static void Clear() { cache.Clear(); anyCache.Clear(); }
    }

    internal static class Lifecycle
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static int orderCounter;

        // ---- registries ----
        internal static void RegisterRoot(GameObject go)
        {
            go.sceneHandle = SceneManagement.SceneManager.ActiveHandle;
            roots.Add(go);
            go.inRoots = true;
        }
        internal static bool IsRegistered(GameObject root) => root.inRoots;
        internal static List<GameObject> LiveRoots() => roots.FindAll(r => !r.destroyed);
        internal static void Register(MonoBehaviour mb) { mb.order = ++orderCounter; behaviours.Add(mb); }
        internal static void RegisterTree(GameObject go)
        {
            foreach (var c in go.components) if (c is MonoBehaviour mb && !mb.destroyed) Register(mb);
            foreach (var ch in go.children) RegisterTree(ch);
        }
        internal static List<GameObject> Siblings(GameObject go)
        {
            if (go.parentGo != null) return go.parentGo.children;
            if (go.inRoots) return roots;
            return new List<GameObject> { go };
        }
        static void Collect(GameObject g, List<GameObject> into) { into.Add(g); foreach (var c in g.children) Collect(c, into); }

        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            var all = new List<GameObject>();
            foreach (var r in LiveRoots()) Collect(r, all);
            foreach (var g in all)
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- components ----
        static bool NeedsRect(Type t)
        {
            for (; t != null; t = t.BaseType) if (t.Namespace == "UnityEngine.UI") return true;
            return false;
        }

        internal static void EnsureRect(GameObject go)
        {
            if (go.m_Transform is RectTransform) return;
            var old = go.m_Transform;
            var rt = new RectTransform();
            rt.CopyValuesFrom(old);
            rt.m_GameObject = go;
            go.components[go.components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.destroyed = true;
        }

        internal static Component AddComponent(GameObject go, Type type, bool runLifecycle)
        {
            if (go.destroyed) { Debug.LogError("AddComponent on a destroyed GameObject"); return null; }
            if (type == typeof(RectTransform)) { EnsureRect(go); return go.m_Transform; }
            for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                if (t.IsDefined(typeof(DisallowMultipleComponent), false) && go.GetComponent(t) != null)
                {
                    Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                    return null;
                }
            // Only the first type named by each RequireComponent is added here. Unity also adds
            // the second and third types that the attribute can name.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0, runLifecycle);
            if (NeedsRect(type)) EnsureRect(go);
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); return null; }
            Cloner.FillSerializedDefaults(c);
            go.AttachRaw(c);
            if (c is MonoBehaviour mb && runLifecycle && go.IsLive)
            {
                Register(mb);
                if (go.activeInHierarchy) WakeAndEnable(mb);
            }
            return c;
        }

        // ---- activation ----
        static void WakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Messages.Invoke(mb, "Awake"); }
            if (mb.destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.onEnableCalled) { mb.onEnableCalled = true; Messages.Invoke(mb, "OnEnable"); }
        }

        static void DisableOne(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Invoke(mb, "OnDisable"); }
            CoroutineRunner.StopAll(mb);
        }

        internal static void Activate(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed && mb.m_GameObject == go) WakeAndEnable(mb);
            }
            foreach (var ch in go.children.ToArray()) if (ch.parentGo == go) Activate(ch);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) DisableOne(mb);
            foreach (var ch in go.children.ToArray()) if (ch.m_ActiveSelf && ch.parentGo == go && !ch.destroyed) Deactivate(ch);
        }

        // ---- hierarchy ----
        internal static void Reparent(GameObject go, GameObject newParent, bool worldStays)
        {
            if (go.destroyed) return;
            if (ReferenceEquals(newParent, go.parentGo) && (newParent != null || go.inRoots)) return;
            var t = go.m_Transform;
            bool was = go.activeInHierarchy;
            Vector3 wp = default, ws = default; Quaternion wr = default;
            if (worldStays) { wp = t.position; wr = t.rotation; ws = t.lossyScale; }
            int handle = go.Root.sceneHandle;
            if (go.parentGo != null) go.parentGo.children.Remove(go);
            else if (go.inRoots) { roots.Remove(go); go.inRoots = false; }
            go.parentGo = newParent;
            if (newParent != null) newParent.children.Add(go);
            else { roots.Add(go); go.inRoots = true; go.sceneHandle = handle; }
            if (worldStays)
            {
                t.position = wp; t.rotation = wr;
                var ps = newParent != null ? newParent.m_Transform.lossyScale : Vector3.one;
                t.m_LocalScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            if (!go.IsLive) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, double due) => destroyQueue.Add((obj, due));

        internal static void ProcessDestroys()
        {
            for (int guard = 0; guard < 16; guard++)
            {
                double now = Time.timeD + 1e-9;
                var due = destroyQueue.FindAll(d => d.due <= now);
                if (due.Count == 0) return;
                destroyQueue.RemoveAll(d => d.due <= now);
                foreach (var d in due) DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Component c: DestroyComponent(c); break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroying) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all) g.destroying = true;
            if (go.IsLive)
            {
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Invoke(mb, "OnDestroy");
            }
            if (go.parentGo != null) go.parentGo.children.Remove(go);
            else if (go.inRoots) { roots.Remove(go); go.inRoots = false; }
            all.Clear();
            Collect(go, all);
            foreach (var g in all)
            {
                g.destroyed = true; g.inRoots = false;
                foreach (var c in g.components) { c.destroyed = true; if (c is MonoBehaviour mb) CoroutineRunner.StopAll(mb); }
            }
        }

        static void DestroyComponent(Component c)
        {
            var go = c.m_GameObject;
            if (c is MonoBehaviour mb && go.IsLive)
            {
                if (mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Invoke(mb, "OnDisable"); }
                CoroutineRunner.StopAll(mb);
                if (mb.awoken && !mb.destroyed) Messages.Invoke(mb, "OnDestroy");
            }
            go.components.Remove(c);
            c.destroyed = true;
            if (c is MonoBehaviour m2) CoroutineRunner.StopAll(m2);
        }

        // Scene unload: destroy (with callbacks) every root of that scene.
        internal static void DestroyScene(int handle)
        {
            for (int pass = 0; pass < 4; pass++)
            {
                var victims = roots.FindAll(r => !r.destroyed && r.sceneHandle == handle);
                if (victims.Count == 0) return;
                foreach (var r in victims) DestroyNow(r);
            }
        }

        // ---- per-frame dispatch ----
        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.onEnableCalled && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;

        internal static void RunMessage(string name)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!Runs(mb)) continue;
                var m = Messages.Find(mb.GetType(), name);
                if (m != null) Messages.Call(mb, m);
            }
        }

        internal static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                bool any = false;
                foreach (var mb in behaviours.ToArray())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.onEnableCalled || !mb.isActiveAndEnabled) continue;
                    mb.started = true; any = true;
                    var m = Messages.Find(mb.GetType(), "Start");
                    if (m == null) continue;
                    var r = Messages.Call(mb, m);
                    if (r is IEnumerator e && !mb.destroyed && mb.m_GameObject.activeInHierarchy) CoroutineRunner.Start(mb, e);
                }
                if (!any) return;
            }
        }

        internal static void RunQuit()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.awoken) Messages.Invoke(mb, "OnApplicationQuit");
        }

        internal static void Compact() => behaviours.RemoveAll(b => b.destroyed);

        internal static void ResetAll()
        {
            var all = new List<GameObject>();
            foreach (var r in roots) Collect(r, all);
            foreach (var g in all) { g.destroyed = true; g.inRoots = false; foreach (var c in g.components) c.destroyed = true; }
            foreach (var b in behaviours) b.destroyed = true;
            roots.Clear(); behaviours.Clear(); destroyQueue.Clear();
            orderCounter = 0;
            Messages.Clear();
        }
    }
}
