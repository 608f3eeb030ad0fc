// Stand-in for Unity's AssetBundle and AssetBundleManifest (UnityEngine): a bundle is a plain JSON file
// {"assets": {"name": <prefab node> | {"type": ..., "fields": ...}}, "manifest": {"bundle": ["dependency", ...]}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        const string ManifestName = "AssetBundleManifest";
        static readonly Dictionary<string, AssetBundle> loaded = new Dictionary<string, AssetBundle>(StringComparer.OrdinalIgnoreCase);

        static AssetBundle() { EngineLoop.Resetting += () => loaded.Clear(); }

        readonly List<KeyValuePair<string, JsonElement>> entries = new List<KeyValuePair<string, JsonElement>>();
        readonly Dictionary<string, Object> built = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        AssetBundleManifest manifest;
        bool unloaded;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            // Bundles are kept apart by file name alone, case-insensitively; Unity spots the clash
            // from the bundle's contents, so two copies under different file names both load here.
            string bundleName = Path.GetFileName(path);
            if (loaded.ContainsKey(bundleName))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { name = bundleName };
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                var root = doc.RootElement;
                if (root.TryGetProperty("assets", out var assets))
                    foreach (var p in assets.EnumerateObject())
                        bundle.entries.Add(new KeyValuePair<string, JsonElement>(p.Name, p.Value.Clone()));
                if (root.TryGetProperty("manifest", out var man))
                {
                    var m = new AssetBundleManifest { name = ManifestName };
                    foreach (var p in man.EnumerateObject())
                    {
                        var deps = new List<string>();
                        foreach (var d in p.Value.EnumerateArray()) deps.Add(d.GetString());
                        m.deps[p.Name] = deps;
                    }
                    bundle.manifest = m;
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is IOException)
            {
                Debug.LogError("Failed to read AssetBundle '" + path + "': " + e.Message);
                return null;
            }
            loaded[bundleName] = bundle;
            return bundle;
        }

        Object Get(string assetName)
        {
            if (unloaded) { Debug.LogError("AssetBundle '" + name + "' has been unloaded."); return null; }
            if (manifest != null && string.Equals(assetName, ManifestName, StringComparison.OrdinalIgnoreCase)) return manifest;
            if (built.TryGetValue(assetName, out var obj)) return obj;
            foreach (var e in entries)
            {
                if (!string.Equals(e.Key, assetName, StringComparison.OrdinalIgnoreCase)) continue;
                obj = e.Value.TryGetProperty("type", out _) ? AssetJson.BuildAsset(e.Value) : AssetJson.BuildPrefab(e.Value);
                if (obj != null && string.IsNullOrEmpty(obj.name)) obj.name = e.Key;
                built[e.Key] = obj;
                return obj;
            }
            return null;
        }

        public Object LoadAsset(string name, Type type)
        {
            var obj = Get(name);
            if (obj == null || type == null || type.IsInstanceOfType(obj)) return obj;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;

        public Object[] LoadAllAssets()
        {
            var all = new List<Object>();
            if (unloaded) return all.ToArray();
            foreach (var e in entries) { var o = Get(e.Key); if (o != null) all.Add(o); }
            if (manifest != null) all.Add(manifest);
            return all.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloaded) return;
            unloaded = true;
            if (loaded.TryGetValue(name, out var b) && ReferenceEquals(b, this)) loaded.Remove(name);
            if (unloadAllLoadedObjects)
                foreach (var o in built.Values) if (o != null) DestroyImmediate(o, true);
            built.Clear();
        }
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, List<string>> deps = new Dictionary<string, List<string>>();

        public string[] GetAllDependencies(string assetBundleName)
        {
            var result = new List<string>();
            var stack = new Stack<string>();
            stack.Push(assetBundleName);
            while (stack.Count > 0)
            {
                if (!deps.TryGetValue(stack.Pop(), out var direct)) continue;
                foreach (var d in direct)
                    if (d != assetBundleName && !result.Contains(d)) { result.Add(d); stack.Push(d); }
            }
            return result.ToArray();
        }
    }
}
