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

        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.Ordinal);

        static Resources() { CoreSetup.Ensure(); }

        static string Root => Path.Combine(Application.dataPath, "Resources");

        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            string rel = Normalize(path);
            int slash = rel.LastIndexOf('/');
            string dir = ResolveDir(slash < 0 ? "" : rel.Substring(0, slash));
            if (dir == null) return null;
            string baseName = slash < 0 ? rel : rel.Substring(slash + 1);
            var kind = KindFor(systemTypeInstance);
            var file = FindFile(dir, baseName + Ext(kind));
            return file == null ? null : LoadFile(file, kind);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            string dir = ResolveDir(Normalize(path));
            if (dir == null) return result.ToArray();
            var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            var kind = KindFor(typeof(T));
            foreach (var file in files)
                if (file.EndsWith(Ext(kind)) && LoadFile(file, kind) is T asset) result.Add(asset);
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var req = new ResourceRequest { m_Asset = Load(path, typeof(T)) };
            EngineLoop.CompleteNextFrame(req);
            return req;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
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

        static Kind KindFor(Type t)
        {
            if (t == typeof(GameObject)) return Kind.Prefab;
            if (t == typeof(TextAsset)) return Kind.Text;
            if (t == typeof(Sprite)) return Kind.Sprite;
            if (t == typeof(AudioClip)) return Kind.Audio;
            // Any other type, including Object itself and Texture2D, is looked up only as a
            // .asset.json file in this stub. Unity's Load with Object returns whatever asset sits
            // at the path, and it loads textures from image files.
            return Kind.Asset;
        }

        static string Ext(Kind k)
        {
            switch (k)
            {
                case Kind.Prefab: return ".prefab.json";
                case Kind.Asset: return ".asset.json";
                // Text assets come only from .csv files in this stub, sprites only from .png and
                // audio only from .wav. Unity also imports other text, image and audio formats.
                case Kind.Text: return ".csv";
                case Kind.Sprite: return ".png";
                default: return ".wav";
            }
        }

        static string ResolveDir(string rel)
        {
            string dir = Root;
            foreach (var part in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                dir = Path.Combine(dir, part);
                if (!Directory.Exists(dir)) return null;
            }
            return dir;
        }

        static string FindFile(string dir, string fileName)
        {
            var exact = Path.Combine(dir, fileName);
            return File.Exists(exact) ? exact : null;
        }

        static string BaseName(string file)
        {
            string n = Path.GetFileName(file);
            foreach (var ext in new[] { ".prefab.json", ".asset.json" })
                if (n.EndsWith(ext)) return n.Substring(0, n.Length - ext.Length);
            return Path.GetFileNameWithoutExtension(n);
        }

        static Object LoadFile(string file, Kind kind)
        {
            string key = kind + "|" + file;
            if (cache.TryGetValue(key, out var hit)) return hit;
            Object obj = null;
            string name = BaseName(file);
            switch (kind)
            {
                case Kind.Prefab:
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(file));
                    obj = AssetJson.BuildPrefab(doc.RootElement, name);
                    break;
                }
                case Kind.Asset:
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(file));
                    obj = AssetJson.BuildAsset(doc.RootElement);
                    obj.name = name;
                    break;
                }
                case Kind.Text:
                    obj = new TextAsset(File.ReadAllBytes(file)) { name = name };
                    break;
                case Kind.Texture:
                {
                    var tex = new Texture2D { name = name };
                    Texture2D.ReadPngSize(File.ReadAllBytes(file), out tex.m_Width, out tex.m_Height);
                    obj = tex;
                    break;
                }
                case Kind.Sprite:
                {
                    var tex = (Texture2D)LoadFile(file, Kind.Texture);
                    obj = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    obj.name = name;
                    break;
                }
                case Kind.Audio:
                    obj = AudioClip.FromWav(name, File.ReadAllBytes(file));
                    break;
            }
            obj.isAsset = true;
            cache[key] = obj;
            return obj;
        }
    }
}
