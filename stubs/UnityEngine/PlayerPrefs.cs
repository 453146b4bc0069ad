// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static PlayerPrefs() { EngineHost.onReset += () => prefs = null; }

        static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        /// <summary>The values, read from the file on first use after a reset or a change of persistentDataPath.</summary>
        static Dictionary<string, object> values
        {
            get
            {
                if (prefs != null && loadedFrom == file) return prefs;
                loadedFrom = file;
                prefs = new Dictionary<string, object>();
                if (File.Exists(file))
                    using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                        foreach (var p in doc.RootElement.EnumerateObject())
                            prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }

        /// <summary>
        /// Only this call writes the file; Unity also saves on quit. The reset hook above drops any
        /// values not saved yet.
        /// </summary>
        public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
    }
}
