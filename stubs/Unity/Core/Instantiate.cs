// Stand-in for Unity's Object.Instantiate (UnityEngine): deep copy of a hierarchy with serialized fields copied and references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var srcGo = original as GameObject ?? ((Component)original).m_GameObject;
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                var clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                    if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, sc.GetType(), map, 0);

                GameObject p = parent ? parent.m_GameObject : null;
                if (p != null && p.isAsset) { Debug.LogError("Cannot instantiate into a Prefab Asset; the copy is placed at the scene root."); p = null; }
                var t = clone.m_Transform;
                var st = srcGo.m_Transform;
                if (p != null) { clone.parentGo = p; p.children.Add(clone); }
                else Lifecycle.RegisterRoot(clone);
                if (hasPose) { t.position = pos; t.rotation = rot; }
                else if ((p != null && worldStays) || (p == null && srcGo.parentGo != null))
                {
                    var ws = st.lossyScale;
                    t.position = st.position; t.rotation = st.rotation;
                    var ps = p != null ? p.m_Transform.lossyScale : Vector3.one;
                    t.m_LocalScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
                }
                if (clone.IsLive)
                {
                    Lifecycle.RegisterTree(clone);
                    Lifecycle.Activate(clone);
                }
                return original is GameObject ? clone : map[original];
            }
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.CreateRaw(so.GetType());
                if (copy == null) return null;
                CopyFields(so, copy, so.GetType(), null, 0);
                copy.name = so.name + "(Clone)";
                ScriptableObject.SendCreated(copy);
                return copy;
            }
            var other = original.ShallowCopy();
            other.name = original.name + "(Clone)";
            return other;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.m_Transform is RectTransform, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag; go.layer = src.layer;
            go.m_Transform.CopyValuesFrom(src.m_Transform);
            map[src] = go; map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.components.ToArray())
            {
                if (c.destroyed || c is Transform) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (Exception e) { Debug.LogException(Debug.Unwrap(e)); continue; }
                FillSerializedDefaults(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.AttachRaw(nc);
                map[c] = nc;
            }
            foreach (var ch in src.children.ToArray())
            {
                if (ch.destroyed) continue;
                var cc = CloneTree(ch, map);
                cc.parentGo = go; go.children.Add(cc);
            }
            return go;
        }

        static bool StopType(Type t) =>
            t == null || t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var arr)) return arr;
            var list = new List<FieldInfo>();
            for (var t = type; !StopType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                    if (!f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        /// <summary>Unity's serializer never leaves a serialized array, list, UnityEvent or [Serializable] class field null.</summary>
        internal static void FillSerializedDefaults(object c)
        {
            for (var t = c.GetType(); !StopType(t); t = t.BaseType)
                foreach (var f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsInitOnly || f.DeclaringType != t || f.GetValue(c) != null || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    var ft = f.FieldType;
                    if (ft.IsArray && CanSerialize(ft)) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if ((typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(ft) || (CanSerialize(ft) && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string))) && !ft.IsAbstract && !ft.IsValueType && !ft.IsPrimitive)
                        f.SetValue(c, Activator.CreateInstance(ft, true));
                }
        }

        internal static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            // UnityEvent fields count as not serializable here, so Instantiate does not copy them
            // and the copy keeps the empty event that FillSerializedDefaults gives it. Unity
            // serializes UnityEvents and copies their persistent listeners to the clone.
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)) return false;
            // Nested collections such as int[][] pass this check, and List<int[]> passes the List
            // check below. Unity's serializer does not serialize a collection of collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef || t.ContainsGenericParameters) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(type))
            {
                try { f.SetValue(dst, CloneValue(f.GetValue(src), map, depth)); }
                catch (Exception e) { Debug.LogWarning("Instantiate: could not copy " + type.Name + "." + f.Name + ": " + Debug.Unwrap(e).Message); }
            }
        }

        static bool IsPlainStruct(Type t) => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect);

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return map != null && map.TryGetValue(uo, out var m) ? m : uo;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal || IsPlainStruct(t)) return v;
            if (depth > 10) return t.IsValueType ? v : null;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(CloneValue(x, map, depth + 1));
                return r;
            }
            if (t.IsValueType) { CopyFields(v, v, t, map, depth + 1); return v; }
            if (!CanSerialize(t)) return v;
            object copy;
            try { copy = Activator.CreateInstance(t, true); }
            catch { copy = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }
    }
}
