// Stand-in for Unity's serialized prefab/asset files: builds prefab assets and UnityEngine.Object assets from the plain JSON forms of the contract.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class AssetJson
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        // ---- public entry points ----
        public static GameObject BuildPrefab(JsonElement node, string defaultName = null)
        {
            var pending = new List<(object target, JsonElement fields)>();
            var root = BuildNode(node, null, pending, defaultName);
            foreach (var (target, fields) in pending) SetFields(target, target.GetType(), fields);
            return root;
        }

        public static Object BuildAsset(JsonElement asset)
        {
            var t = FindType(asset.GetProperty("type").GetString());
            Object obj;
            if (typeof(ScriptableObject).IsAssignableFrom(t)) obj = ScriptableObject.CreateRaw(t);
            else obj = (Object)Activator.CreateInstance(t, true);
            obj.isAsset = true;
            SetFields(obj, t, asset.GetProperty("fields"));
            if (obj is ScriptableObject so) ScriptableObject.SendCreated(so);
            return obj;
        }

        internal static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var cached)) return cached;
            var found = Array.Find(typeof(AssetJson).Assembly.GetTypes(), x => x.Name == name);
            typeCache[name] = found;
            return found;
        }

        // ---- prefab nodes ----
        static GameObject BuildNode(JsonElement n, GameObject parent, List<(object, JsonElement)> pending, string defaultName)
        {
            string name = defaultName ?? "GameObject";
            bool active = true, rect = false;
            JsonElement? pos = null, scale = null, comps = null, children = null;
            foreach (var p in n.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "name": name = p.Value.GetString(); break;
                    case "active": active = p.Value.GetBoolean(); break;
                    case "rect": rect = p.Value.GetBoolean(); break;
                    case "pos": pos = p.Value; break;
                    case "scale": scale = p.Value; break;
                    case "components": comps = p.Value; break;
                    case "children": children = p.Value; break;
                }
            }
            var go = new GameObject(name, rect, true);
            go.m_ActiveSelf = active;
            var t = go.m_Transform;
            if (pos.HasValue) t.m_LocalPosition = (Vector3)Convert(pos.Value, typeof(Vector3));
            if (scale.HasValue) t.m_LocalScale = (Vector3)Convert(scale.Value, typeof(Vector3));
            if (parent != null) { go.parentGo = parent; parent.children.Add(go); }

            if (comps.HasValue)
                foreach (var c in comps.Value.EnumerateArray()) AddComponentEntry(go, c, pending);

            if (children.HasValue)
                foreach (var ch in children.Value.EnumerateArray()) BuildNode(ch, go, pending, null);
            return go;
        }

        static void AddComponentEntry(GameObject go, JsonElement c, List<(object, JsonElement)> pending)
        {
            var comp = Lifecycle.AddComponent(go, FindType(c.GetProperty("type").GetString()), false);
            if (c.TryGetProperty("fields", out var fields)) pending.Add((comp, fields));
        }

        // ---- fields ----
        static void SetFields(object target, Type type, JsonElement fields)
        {
            foreach (var p in fields.EnumerateObject())
            {
                var f = FindField(type, p.Name);
                if (f != null) f.SetValue(target, Convert(p.Value, f.FieldType));
                else
                {
                    var prop = FindProperty(type, p.Name);
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType));
                }
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null) return f;
            }
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != typeof(object); t = t.BaseType)
            {
                var p = t.GetProperty(name, Flags);
                if (p != null && p.SetMethod != null) return p;
            }
            return null;
        }

        static object Convert(JsonElement v, Type t)
        {
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return (float)v.GetDouble();
            if (t == typeof(Vector3) || t == typeof(Color))
            {
                var f = new List<float>();
                foreach (var e in v.EnumerateArray()) f.Add(e.GetSingle());
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], f[3]);
            }
            // Object fields are read as Resources paths and loaded with Resources.Load, whereas
            // Unity's serialized assets refer to other assets by GUID and file id.
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(v.GetString(), t);
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (var e in v.EnumerateArray()) arr.SetValue(Convert(e, et), i++);
                return arr;
            }
            var inst = Activator.CreateInstance(t, true);
            SetFields(inst, t, v);
            return inst;
        }
    }
}
