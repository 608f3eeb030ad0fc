// Stand-in for Unity's Object (UnityEngine): identity, destroyed objects equal to null, Instantiate, deferred Destroy, DontDestroyOnLoad, FindObject(s)OfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int m_InstanceID = ++nextId;
        string m_Name = "";
        internal bool destroyed;   // destroyed (or dropped by EngineLoop.Reset): compares equal to null
        internal bool isAsset;     // loaded or built asset (prefab, resource): not in any scene

        public virtual string name { get => m_Name; set => m_Name = value ?? ""; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null, bn = b is null;
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.NewIdentity(); return o; }
        internal void NewIdentity() { m_InstanceID = ++nextId; destroyed = false; isAsset = false; }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Instantiate(original, parent, worldPositionStays, false, default, default);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (IsSceneLessAsset(obj)) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Lifecycle.QueueDestroy(obj, Time.timeD + Math.Max(0f, t));
        }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so an asset is destroyed as readily as a
        /// scene object. Unity refuses to destroy an asset unless this argument is true and logs an
        /// error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj) return;
            Lifecycle.DestroyNow(obj);
        }
        static bool IsSceneLessAsset(Object obj) =>
            obj is GameObject g ? g.isAsset : obj is Component c ? c.m_GameObject != null && c.m_GameObject.isAsset : false;

        public static void DontDestroyOnLoad(Object target)
        {
            if (!target) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.isAsset) return;
            if (go.parentGo != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (var o in Lifecycle.FindAll(type, includeInactive)) return o;
            return null;
        }
        public static Object[] FindObjectsOfType(Type type) => FindObjectsOfType(type, false);
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var list = new List<Object>(Lifecycle.FindAll(type, includeInactive));
            var arr = (Object[])Array.CreateInstance(type != null && typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }
    }
}
