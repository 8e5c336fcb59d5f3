// Stand-in for the engine's PlayerPrefs (UnityEngine): kept in the JSON file named by SLOTS_PLAYERPREFS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Read from the file on first use; written by Save (and by EngineHost.Quit).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string Path => Environment.GetEnvironmentVariable("SLOTS_PLAYERPREFS") is { Length: > 0 } p ? p : "playerprefs.json";

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                var text = File.Exists(Path) ? File.ReadAllText(Path) : "";
                if (text.Trim().Length > 0)
                    foreach (var p in JsonDocument.Parse(text).RootElement.EnumerateObject())
                        data[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                return data;
            }
        }

        internal static void Unload() => data = null;

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Data[key] = value;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void Save() => File.WriteAllText(Path, JsonSerializer.Serialize(Data));
    }
}
