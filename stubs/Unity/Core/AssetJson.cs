// Stand-in for Unity's serialized prefab/asset files: builds prefab assets and UnityEngine.Object assets from the plain JSON forms of the contract.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class AssetJson
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        sealed class Ctx { public GameObject root; public string source; }

        // ---- public entry points ----
        public static GameObject BuildPrefab(JsonElement node) => BuildPrefab(node, null, null);
        public static Object BuildAsset(JsonElement asset) => BuildAsset(asset, null);

        internal static GameObject BuildPrefab(JsonElement node, string defaultName, string source)
        {
            var ctx = new Ctx { source = source ?? "prefab" };
            if (node.ValueKind != JsonValueKind.Object) { Warn(ctx, "a prefab node must be a JSON object"); return null; }
            var pending = new List<(object target, JsonElement fields)>();
            ctx.root = BuildNode(node, null, pending, defaultName, ctx);
            foreach (var (target, fields) in pending) SetFields(target, target.GetType(), fields, ctx);
            return ctx.root;
        }

        internal static Object BuildAsset(JsonElement asset, string source)
        {
            var ctx = new Ctx { source = source ?? "asset" };
            if (asset.ValueKind != JsonValueKind.Object) { Warn(ctx, "an asset must be a JSON object"); return null; }
            string typeName = null, name = null; JsonElement fields = default; bool hasFields = false;
            foreach (var p in asset.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "type": typeName = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : null; break;
                    case "fields": fields = p.Value; hasFields = true; break;
                    case "name": name = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : null; break;
                    default: Warn(ctx, "unknown key '" + p.Name + "' in asset"); break;
                }
            }
            var t = FindType(typeName);
            if (t == null || !typeof(Object).IsAssignableFrom(t) || t.IsAbstract || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
            {
                Warn(ctx, "unknown or unusable asset type '" + typeName + "'");
                return null;
            }
            Object obj;
            if (typeof(ScriptableObject).IsAssignableFrom(t)) obj = ScriptableObject.CreateRaw(t);
            else
            {
                try { obj = (Object)Activator.CreateInstance(t, true); }
                catch (Exception e) { Warn(ctx, "cannot create " + t.Name + ": " + Debug.Unwrap(e).Message); return null; }
            }
            if (obj == null) return null;
            obj.isAsset = true;
            if (hasFields) SetFields(obj, t, fields, ctx);
            if (name != null) obj.name = name;
            if (obj is ScriptableObject so) ScriptableObject.SendCreated(so);
            return obj;
        }

        internal static Type PeekType(JsonElement asset)
        {
            if (asset.ValueKind != JsonValueKind.Object || !asset.TryGetProperty("type", out var t) || t.ValueKind != JsonValueKind.String) return null;
            return FindType(t.GetString());
        }

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out var cached)) return cached;
                Type found = Search(typeof(AssetJson).Assembly, name);
                if (found == null)
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (asm == typeof(AssetJson).Assembly || asm.IsDynamic) continue;
                        found = Search(asm, name);
                        if (found != null) break;
                    }
                typeCache[name] = found;
                return found;
            }
        }

        static Type Search(Assembly asm, string name)
        {
            var t = asm.GetType(name, false);
            if (t != null) return t;
            Type[] types;
            try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
            Type nested = null;
            foreach (var x in types)
            {
                if (x.IsGenericTypeDefinition) continue;
                if (x.FullName != null && x.FullName.Replace('+', '.') == name) return x;
                if (x.Name == name) { if (!x.IsNested) return x; if (nested == null) nested = x; }
            }
            return nested;
        }

        // ---- prefab nodes ----
        static GameObject BuildNode(JsonElement n, GameObject parent, List<(object, JsonElement)> pending, string defaultName, Ctx ctx)
        {
            string name = defaultName ?? "GameObject";
            bool active = true, rect = false;
            JsonElement? pos = null, euler = null, scale = null, comps = null, children = null;
            foreach (var p in n.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "name": if (p.Value.ValueKind == JsonValueKind.String) name = p.Value.GetString(); break;
                    case "active": active = p.Value.ValueKind != JsonValueKind.False; break;
                    case "rect": rect = p.Value.ValueKind == JsonValueKind.True; break;
                    case "pos": pos = p.Value; break;
                    case "euler": euler = p.Value; break;
                    case "scale": scale = p.Value; break;
                    case "components": comps = p.Value; break;
                    case "children": children = p.Value; break;
                    default: Warn(ctx, "unknown key '" + p.Name + "' in node '" + name + "'"); break;
                }
            }
            var go = new GameObject(name, rect, true);
            go.m_ActiveSelf = active;
            var t = go.m_Transform;
            if (pos.HasValue && Convert(pos.Value, typeof(Vector3), ctx, "pos", out var pv)) t.m_LocalPosition = (Vector3)pv;
            if (euler.HasValue && Convert(euler.Value, typeof(Vector3), ctx, "euler", out var ev)) t.m_LocalRotation = Quaternion.Euler((Vector3)ev);
            if (scale.HasValue && Convert(scale.Value, typeof(Vector3), ctx, "scale", out var sv)) t.m_LocalScale = (Vector3)sv;
            if (parent != null) { go.parentGo = parent; parent.children.Add(go); }

            if (comps.HasValue && comps.Value.ValueKind == JsonValueKind.Array)
                foreach (var c in comps.Value.EnumerateArray()) AddComponentEntry(go, c, pending, ctx);
            else if (comps.HasValue && comps.Value.ValueKind != JsonValueKind.Null) Warn(ctx, "'components' of '" + name + "' must be an array");

            if (children.HasValue && children.Value.ValueKind == JsonValueKind.Array)
            {
                foreach (var ch in children.Value.EnumerateArray())
                    if (ch.ValueKind == JsonValueKind.Object) BuildNode(ch, go, pending, null, ctx);
                    else Warn(ctx, "a child of '" + name + "' is not an object");
            }
            else if (children.HasValue && children.Value.ValueKind != JsonValueKind.Null) Warn(ctx, "'children' of '" + name + "' must be an array");
            return go;
        }

        static void AddComponentEntry(GameObject go, JsonElement c, List<(object, JsonElement)> pending, Ctx ctx)
        {
            if (c.ValueKind != JsonValueKind.Object) { Warn(ctx, "a component of '" + go.name + "' is not an object"); return; }
            string typeName = null; JsonElement fields = default; bool hasFields = false; bool? enabled = null;
            foreach (var p in c.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "type": typeName = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : null; break;
                    case "fields": fields = p.Value; hasFields = true; break;
                    case "enabled": enabled = p.Value.ValueKind != JsonValueKind.False; break;
                    default: Warn(ctx, "unknown key '" + p.Name + "' in a component of '" + go.name + "'"); break;
                }
            }
            var t = FindType(typeName);
            if (t == null || !typeof(Component).IsAssignableFrom(t))
            {
                Warn(ctx, "unknown component type '" + typeName + "' on '" + go.name + "'");
                return;
            }
            Component comp;
            if (t == typeof(RectTransform)) { Lifecycle.EnsureRect(go); comp = go.m_Transform; }
            else if (typeof(Transform).IsAssignableFrom(t)) comp = go.m_Transform;
            else comp = Lifecycle.AddComponent(go, t, false);
            if (comp == null) return;
            if (enabled.HasValue && comp is Behaviour b) b.m_Enabled = enabled.Value;
            if (hasFields) pending.Add((comp, fields));
        }

        // ---- fields ----
        static void SetFields(object target, Type type, JsonElement fields, Ctx ctx)
        {
            if (fields.ValueKind != JsonValueKind.Object) { Warn(ctx, "'fields' of " + type.Name + " must be an object"); return; }
            foreach (var p in fields.EnumerateObject())
            {
                var f = FindField(type, p.Name);
                try
                {
                    if (f != null)
                    {
                        if (Convert(p.Value, f.FieldType, ctx, type.Name + "." + p.Name, out var v)) f.SetValue(target, v);
                        continue;
                    }
                    var prop = FindProperty(type, p.Name);
                    if (prop != null)
                    {
                        if (Convert(p.Value, prop.PropertyType, ctx, type.Name + "." + p.Name, out var v)) prop.SetValue(target, v);
                        continue;
                    }
                }
                catch (Exception e) { Warn(ctx, "cannot set " + type.Name + "." + p.Name + ": " + Debug.Unwrap(e).Message); continue; }
                Warn(ctx, type.Name + " has no field or writable property '" + p.Name + "'");
            }
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, Flags);
                if (f != null && !f.IsStatic && !f.IsLiteral) return f;
            }
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var p in t.GetProperties(Flags))
                    if (p.Name == name && p.GetIndexParameters().Length == 0 && p.SetMethod != null && !p.SetMethod.IsStatic) return p;
            return null;
        }

        static bool Convert(JsonElement v, Type t, Ctx ctx, string where, out object result)
        {
            result = null;
            var kind = v.ValueKind;
            if (kind == JsonValueKind.Null) { result = t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null; return true; }
            t = Nullable.GetUnderlyingType(t) ?? t;
            try
            {
                if (t == typeof(string)) { result = kind == JsonValueKind.String ? v.GetString() : v.GetRawText(); return true; }
                if (t == typeof(bool))
                {
                    if (kind == JsonValueKind.True || kind == JsonValueKind.False) { result = kind == JsonValueKind.True; return true; }
                    if (kind == JsonValueKind.Number) { result = v.GetDouble() != 0; return true; }
                    if (kind == JsonValueKind.String) { result = bool.Parse(v.GetString()); return true; }
                }
                else if (t.IsEnum)
                {
                    if (kind == JsonValueKind.String)
                    {
                        var s = v.GetString();
                        if (Enum.TryParse(t, s, false, out var e) || Enum.TryParse(t, s, true, out e)) { result = e; return true; }
                    }
                    else if (kind == JsonValueKind.Number) { result = Enum.ToObject(t, v.GetInt64()); return true; }
                }
                else if (t == typeof(char))
                {
                    if (kind == JsonValueKind.String && v.GetString().Length > 0) { result = v.GetString()[0]; return true; }
                    if (kind == JsonValueKind.Number) { result = (char)v.GetInt32(); return true; }
                }
                else if (t.IsPrimitive || t == typeof(decimal))
                {
                    if (kind == JsonValueKind.Number)
                    {
                        bool integral = t != typeof(float) && t != typeof(double) && t != typeof(decimal);
                        if (integral && v.TryGetInt64(out var l)) result = System.Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                        else if (t == typeof(decimal)) result = v.GetDecimal();
                        else result = System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
                        return true;
                    }
                    if (kind == JsonValueKind.String) { result = System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture); return true; }
                    if (kind == JsonValueKind.True || kind == JsonValueKind.False) { result = System.Convert.ChangeType(kind == JsonValueKind.True ? 1 : 0, t); return true; }
                }
                else if (kind == JsonValueKind.Array && (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color) || t == typeof(Rect)))
                {
                    var f = new List<float>();
                    foreach (var e in v.EnumerateArray()) f.Add(e.GetSingle());
                    float At(int i, float d) => i < f.Count ? f[i] : d;
                    if (t == typeof(Vector2)) result = new Vector2(At(0, 0), At(1, 0));
                    else if (t == typeof(Vector3)) result = new Vector3(At(0, 0), At(1, 0), At(2, 0));
                    else if (t == typeof(Quaternion)) result = f.Count == 3 ? Quaternion.Euler(f[0], f[1], f[2]) : new Quaternion(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                    else if (t == typeof(Color)) result = new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                    else result = new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
                    return true;
                }
                else if (typeof(Object).IsAssignableFrom(t))
                {
                    if (kind == JsonValueKind.String)
                    {
                        var path = v.GetString();
                        if (string.IsNullOrEmpty(path)) return true;
                        result = Resources.Load(path, t);
                        if (result == null) Warn(ctx, where + ": no " + t.Name + " at Resources path '" + path + "'");
                        return true;
                    }
                    if (kind == JsonValueKind.Object && v.TryGetProperty("ref", out var r) && r.ValueKind == JsonValueKind.String)
                    {
                        result = Ref(r.GetString(), t, ctx, where);
                        return true;
                    }
                }
                else if (kind == JsonValueKind.Array && t.IsArray)
                {
                    var et = t.GetElementType();
                    var items = new List<object>();
                    foreach (var e in v.EnumerateArray()) { Convert(e, et, ctx, where + "[]", out var x); items.Add(x); }
                    var arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    result = arr; return true;
                }
                else if (kind == JsonValueKind.Array && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var et = t.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (var e in v.EnumerateArray()) { Convert(e, et, ctx, where + "[]", out var x); list.Add(x); }
                    result = list; return true;
                }
                else if (kind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t))
                {
                    object inst;
                    try { inst = Activator.CreateInstance(t, true); }
                    catch (MissingMethodException) { inst = RuntimeHelpers.GetUninitializedObject(t); }
                    SetFields(inst, t, v, ctx);
                    result = inst; return true;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                Warn(ctx, where + ": cannot read " + v.GetRawText() + " as " + t.Name + " (" + Debug.Unwrap(e).Message + ")");
                return false;
            }
            Warn(ctx, where + ": cannot read " + Short(v) + " as " + t.Name);
            return false;
        }

        static object Ref(string path, Type t, Ctx ctx, string where)
        {
            if (ctx.root == null) { Warn(ctx, where + ": {\"ref\"} is only allowed inside a prefab"); return null; }
            var tr = path.Length == 0 ? ctx.root.m_Transform : ctx.root.m_Transform.Find(path);
            if (tr == null) { Warn(ctx, where + ": no object at ref path '" + path + "'"); return null; }
            if (t == typeof(GameObject) || t == typeof(Object)) return tr.gameObject;
            if (t.IsInstanceOfType(tr)) return tr;
            var c = tr.gameObject.GetComponent(t);
            if (c == null) Warn(ctx, where + ": '" + path + "' has no " + t.Name);
            return c;
        }

        static string Short(JsonElement v) { var s = v.GetRawText(); return s.Length > 60 ? s.Substring(0, 60) + "..." : s; }
        static void Warn(Ctx ctx, string msg) => Debug.LogWarning("AssetJson (" + ctx.source + "): " + msg);
    }
}
