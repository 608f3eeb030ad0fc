// Stand-in for Unity's GameObject (UnityEngine): hierarchy node owning components; active flags drive the lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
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
            foreach (var t in components) AddComponent(t);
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
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
        /// defined in its tag manager is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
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
        public T[] GetComponents<T>() { var l = new List<T>(); GetComponents(l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); foreach (var c in components) if (!c.destroyed && c is T t) results.Add(t); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); CollectChildren(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); CollectChildren(this, includeInactive, l, false); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); CollectChildren(this, includeInactive, results, false); }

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
        public void SendMessage(string methodName, object value)
        {
            if (destroyed) return;
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Send(mb, methodName, value)) any = true;
            if (!any)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
