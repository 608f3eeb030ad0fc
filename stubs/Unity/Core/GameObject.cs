// Stand-in for Unity's GameObject (UnityEngine): hierarchy node owning components; active flags drive the lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly List<GameObject> children = new List<GameObject>();
        internal GameObject parentGo;
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int sceneHandle;   // meaningful on roots; children belong to their root's scene
        internal bool destroying;
        internal bool inRoots;     // registered as a live root (scene or DontDestroyOnLoad)

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            AttachRaw(m_Transform);
            Lifecycle.RegisterRoot(this);
            if (components != null) foreach (var t in components) AddComponent(t);
        }

        // Unregistered node (prefab assets, clones under construction).
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            isAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            AttachRaw(m_Transform);
        }

        internal void AttachRaw(Component c) { c.m_GameObject = this; components.Add(c); }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (isAsset || destroyed) return false;
                for (var g = this; g != null; g = g.parentGo) if (!g.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool CompareTag(string tag) => this.tag == tag;
        public SceneManagement.Scene scene => SceneManagement.SceneManager.SceneFor(Root.sceneHandle, isAsset);
        internal GameObject Root { get { var g = this; while (g.parentGo != null) g = g.parentGo; return g; } }
        internal bool IsLive => !destroyed && !isAsset && Lifecycle.IsRegistered(Root);

        public void SetActive(bool value)
        {
            if (destroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!IsLive || was == now) return;
            if (now) Lifecycle.Activate(this); else Lifecycle.Deactivate(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => AddComponent(typeof(T)) as T;
        public Component AddComponent(Type componentType) => Lifecycle.AddComponent(this, componentType, true);

        public T GetComponent<T>() { foreach (var c in components) if (!c.destroyed && c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c; return null; }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in components) if (!c.destroyed && c is T t) results.Add(t); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c); return l.ToArray(); }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); CollectChildren(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default;
        }
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (var c in GetComponentsInChildren(type, includeInactive)) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectChildren(this, includeInactive, l, false); return l.ToArray(); }
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectChildren(this, includeInactive, results, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>(); CollectChildren(this, includeInactive, l, false);
            return l.FindAll(type.IsInstanceOfType).ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var g = this; g != null; g = g.parentGo)
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                var c = g.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (var g = this; g != null; g = g.parentGo)
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                var c = g.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var l = new List<T>();
            for (var g = this; g != null; g = g.parentGo)
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                foreach (var c in g.components) if (!c.destroyed && c is T t) l.Add(t);
            }
            return l.ToArray();
        }

        static void CollectChildren<T>(GameObject g, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (var c in g.components)
                if (!c.destroyed && c is T t) { into.Add(t); if (firstOnly) return; }
            foreach (var ch in g.children)
            {
                if (ch.destroyed) continue;
                CollectChildren(ch, includeInactive, into, firstOnly);
                if (firstOnly && into.Count > 0) return;
            }
        }

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (destroyed) return;
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Send(mb, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (destroyed) return;
            bool any = false;
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true))
                if (mb.gameObject.activeInHierarchy && Messages.Send(mb, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (destroyed) return;
            bool any = false;
            for (var g = this; g != null; g = g.parentGo)
                foreach (var c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && Messages.Send(mb, methodName, value)) any = true;
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- static finds ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool path = name.Contains("/");
            foreach (var root in Lifecycle.LiveRoots())
            {
                if (!root.activeInHierarchy) continue;
                if (path)
                {
                    string p = name.TrimStart('/');
                    int i = p.IndexOf('/');
                    string first = i < 0 ? p : p.Substring(0, i);
                    if (root.name != first) continue;
                    if (i < 0) return root;
                    var t = root.transform.Find(p.Substring(i + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                else
                {
                    var found = FindByName(root, name);
                    if (found != null) return found;
                }
            }
            return null;
        }
        static GameObject FindByName(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (var c in g.children) { var f = FindByName(c, name); if (f != null) return f; }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) { var a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject g in Lifecycle.FindAll(typeof(GameObject), false)) if (g.tag == tag) l.Add(g);
            return l.ToArray();
        }
    }
}
