// Stand-in for Easy Save 3 (ES3): one JSON file "SaveFile.es3" in Application.persistentDataPath, key -> {"type", "value"}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    const string FileName = "SaveFile.es3";
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

    static JsonObject Read()
    {
        string path = FilePath;
        if (!File.Exists(path)) return new JsonObject();
        try { return JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject(); }
        catch (JsonException e)
        {
            Debug.LogError("ES3: cannot read " + path + ": " + e.Message);
            return new JsonObject();
        }
    }

    static void Write(JsonObject root)
    {
        string path = FilePath;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        string tmp = path + "." + Environment.ProcessId + ".tmp";
        File.WriteAllText(tmp, root.ToJsonString(Options));
        File.Move(tmp, path, true);
    }

    public static void Save<T>(string key, T value)
    {
        Type type = value?.GetType() ?? typeof(T);
        var root = Read();
        root[key] = new JsonObject
        {
            ["type"] = type.AssemblyQualifiedName,
            ["value"] = JsonSerializer.SerializeToNode(value, type, Options)
        };
        Write(root);
    }

    public static T Load<T>(string key, T defaultValue)
    {
        return Read().TryGetPropertyValue(key, out var entry) && entry != null ? Convert<T>(entry) : defaultValue;
    }

    static T Convert<T>(JsonNode entry)
    {
        string typeName = entry["type"]?.GetValue<string>();
        Type saved = typeName != null ? Type.GetType(typeName) : null;
        Type target = saved != null && typeof(T).IsAssignableFrom(saved) ? saved : typeof(T);
        JsonNode value = entry["value"];
        if (value == null) return default;
        return (T)JsonSerializer.Deserialize(value, target, Options);
    }

    public static void DeleteKey(string key)
    {
        var root = Read();
        if (root.Remove(key)) Write(root);
    }

    public static bool KeyExists(string key) => Read().ContainsKey(key);

    public static bool FileExists() => File.Exists(FilePath);

    public static string[] GetKeys()
    {
        var keys = new List<string>();
        foreach (var p in Read()) keys.Add(p.Key);
        return keys.ToArray();
    }
}
