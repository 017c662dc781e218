// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a JSON file (PlayerPrefs.FilePath),
// written on every Set/Delete/Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Values live in a dictionary read from the JSON file at FilePath on first use, and read again
    /// after FilePath changes. Numbers that fit an int come back as ints and others as floats. Each
    /// Set or DeleteAll rewrites the whole file.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        static Dictionary<string, object> prefs;
        static string readFrom;

        // FilePath が変わったら読み直す
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && readFrom == FilePath) return prefs;
                readFrom = FilePath;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                        prefs[p.Key] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString()
                            : p.Value.TryGetInt32(out var i) ? i : (object)p.Value.GetSingle();
                return prefs;
            }
        }

        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) { return Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }

        public static void Save()
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs, new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }
}
