// Stand-in for Unity's PlayerPrefs (UnityEngine): typed key/values in persistentDataPath/PlayerPrefs.json, written on each change, re-read when the path changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.json";
        static Dictionary<string, object> data;
        static string loadedFrom;

        /// <summary>
        /// This stub keeps the prefs in a JSON file under persistentDataPath. Unity stores them in
        /// a platform-specific place, such as the registry on Windows or a plist on macOS.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath ?? "", FileName);

        static Dictionary<string, object> Data
        {
            get
            {
                string path = FilePath;
                if (data == null || loadedFrom != path) Load(path);
                return data;
            }
        }

        static void Load(string path)
        {
            data = new Dictionary<string, object>();
            loadedFrom = path;
            if (!File.Exists(path)) return;
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(path));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    var v = p.Value;
                    if (v.ValueKind != JsonValueKind.Object || !v.TryGetProperty("type", out var t) || !v.TryGetProperty("value", out var val)) continue;
                    switch (t.GetString())
                    {
                        case "int": data[p.Name] = val.GetInt32(); break;
                    }
                }
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message); }
        }

        static void Write()
        {
            try
            {
                string path = FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using var ms = new MemoryStream();
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (var kv in data)
                    {
                        w.WriteStartObject(kv.Key);
                        switch (kv.Value)
                        {
                            case int i: w.WriteString("type", "int"); w.WriteNumber("value", i); break;
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(path, ms.ToArray());
            }
            catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not write: " + e.Message); }
        }

        /// <summary>
        /// Each SetInt and DeleteAll writes the file at once in this stub. Unity keeps changes in
        /// memory until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Data[key] = value; Write(); }
        public static int GetInt(string key, int defaultValue) => key != null && Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => key != null && Data.ContainsKey(key);
        public static void DeleteAll() { Data.Clear(); Write(); }

        internal static void ResetCache() { data = null; loadedFrom = null; }
    }
}
