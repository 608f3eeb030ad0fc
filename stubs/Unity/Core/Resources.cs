// Stand-in for Unity's Resources (UnityEngine): reads Application.dataPath/Resources; .prefab.json, .asset.json, text files, .png and .wav; cached per file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        enum Kind { Prefab, Asset, Text, Sprite, Texture, Audio }

        static readonly string[] TextExts = { ".txt", ".csv", ".json", ".bytes", ".xml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.Ordinal);

        static Resources() { CoreSetup.Ensure(); }

        static string Root => Path.Combine(Application.dataPath ?? "", "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            if (path == null) return null;
            string rel = Normalize(path);
            int slash = rel.LastIndexOf('/');
            string dir = ResolveDir(slash < 0 ? "" : rel.Substring(0, slash));
            if (dir == null) return null;
            string baseName = slash < 0 ? rel : rel.Substring(slash + 1);
            foreach (var kind in KindsFor(type))
                foreach (var ext in Exts(kind))
                {
                    var file = FindFile(dir, baseName + ext);
                    if (file == null) continue;
                    var obj = Fit(LoadFile(file, kind, type), type);
                    if (obj != null) return obj;
                }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var result = new List<Object>();
            string dir = ResolveDir(Normalize(path ?? ""));
            if (dir == null)
            {
                var single = Load(path, type);
                if (single != null) result.Add(single);
                return result.ToArray();
            }
            var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            var kinds = KindsFor(type);
            foreach (var file in files)
            {
                var kind = KindOf(file);
                if (kind == null || !kinds.Contains(kind.Value)) continue;
                var obj = Fit(LoadFile(file, kind.Value, type), type);
                if (obj != null) result.Add(obj);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest { m_Asset = Load(path, type) };
            EngineLoop.CompleteNextFrame(req);
            return req;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is null) return;
            if (assetToUnload is GameObject || assetToUnload is Component)
            {
                Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
                return;
            }
            foreach (var k in new List<string>(cache.Keys)) if (ReferenceEquals(cache[k], assetToUnload)) cache.Remove(k);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            EngineLoop.CompleteNextFrame(op);
            return op;
        }

        // ---- helpers ----
        static string Normalize(string p) => p.Replace('\\', '/').Trim().Trim('/');

        static Object Fit(Object obj, Type type)
        {
            if (obj == null) return null;
            if (type.IsInstanceOfType(obj)) return obj;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static List<Kind> KindsFor(Type t)
        {
            var l = new List<Kind>();
            if (t == typeof(Object)) { l.Add(Kind.Prefab); l.Add(Kind.Asset); l.Add(Kind.Text); l.Add(Kind.Texture); l.Add(Kind.Audio); return l; }
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) l.Add(Kind.Prefab);
            else if (typeof(TextAsset).IsAssignableFrom(t)) l.Add(Kind.Text);
            else if (t == typeof(Sprite)) l.Add(Kind.Sprite);
            else if (typeof(Texture).IsAssignableFrom(t) && t.IsAssignableFrom(typeof(Texture2D))) l.Add(Kind.Texture);
            else if (t == typeof(AudioClip)) l.Add(Kind.Audio);
            if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) l.Add(Kind.Asset);
            return l;
        }

        static IEnumerable<string> Exts(Kind k)
        {
            switch (k)
            {
                case Kind.Prefab: return new[] { ".prefab.json" };
                case Kind.Asset: return new[] { ".asset.json" };
                case Kind.Text: return TextExts;
                case Kind.Sprite: case Kind.Texture: return new[] { ".png" };
                default: return new[] { ".wav" };
            }
        }

        static Kind? KindOf(string file)
        {
            string f = file.ToLowerInvariant();
            if (f.EndsWith(".prefab.json")) return Kind.Prefab;
            if (f.EndsWith(".asset.json")) return Kind.Asset;
            if (f.EndsWith(".png")) return Kind.Texture;
            if (f.EndsWith(".wav")) return Kind.Audio;
            foreach (var e in TextExts) if (f.EndsWith(e)) return Kind.Text;
            return null;
        }

        static string ResolveDir(string rel)
        {
            string dir = Root;
            if (!Directory.Exists(dir)) return null;
            if (rel.Length == 0) return dir;
            foreach (var part in rel.Split('/'))
            {
                if (part.Length == 0) continue;
                var exact = Path.Combine(dir, part);
                if (Directory.Exists(exact)) { dir = exact; continue; }
                string match = null;
                foreach (var d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { match = d; break; }
                if (match == null) return null;
                dir = match;
            }
            return dir;
        }

        static string FindFile(string dir, string fileName)
        {
            var exact = Path.Combine(dir, fileName);
            if (File.Exists(exact)) return exact;
            foreach (var f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        static string BaseName(string file)
        {
            string n = Path.GetFileName(file);
            foreach (var ext in new[] { ".prefab.json", ".asset.json" })
                if (n.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) return n.Substring(0, n.Length - ext.Length);
            return Path.GetFileNameWithoutExtension(n);
        }

        static Object LoadFile(string file, Kind kind, Type requested)
        {
            string key = kind + "|" + file;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object obj = null;
            string name = BaseName(file);
            try
            {
                switch (kind)
                {
                    case Kind.Prefab:
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                        obj = AssetJson.BuildPrefab(doc.RootElement, name, file);
                        break;
                    }
                    case Kind.Asset:
                    {
                        using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                        var t = AssetJson.PeekType(doc.RootElement);
                        if (t == null || !requested.IsAssignableFrom(t)) return null;
                        obj = AssetJson.BuildAsset(doc.RootElement, file);
                        if (obj != null) obj.name = name;
                        break;
                    }
                    case Kind.Text:
                        obj = new TextAsset(File.ReadAllBytes(file)) { name = name };
                        break;
                    case Kind.Texture:
                    {
                        var bytes = File.ReadAllBytes(file);
                        var tex = new Texture2D { name = name };
                        if (!Texture2D.ReadPngSize(bytes, out tex.m_Width, out tex.m_Height)) Debug.LogWarning("Not a PNG file: " + file);
                        obj = tex;
                        break;
                    }
                    case Kind.Sprite:
                    {
                        var tex = LoadFile(file, Kind.Texture, typeof(Texture2D)) as Texture2D;
                        if (tex == null) return null;
                        obj = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        obj.name = name;
                        break;
                    }
                    case Kind.Audio:
                        obj = AudioClip.FromWav(name, File.ReadAllBytes(file));
                        break;
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                Debug.LogWarning("Resources: could not read " + file + ": " + e.Message);
                return null;
            }
            if (obj == null) return null;
            obj.isAsset = true;
            cache[key] = obj;
            return obj;
        }
    }
}
