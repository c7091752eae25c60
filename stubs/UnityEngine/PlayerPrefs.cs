// Stands in for UnityEngine.PlayerPrefs: values kept in the JSON file Host.PlayerPrefsFile, written on every Set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        /// <summary>The values, read from Host.PlayerPrefsFile when that file changed or after Host.Reset.</summary>
        static Store Values
        {
            get
            {
                if (store == null || loadedFrom != Host.PlayerPrefsFile)
                {
                    loadedFrom = Host.PlayerPrefsFile;
                    store = loadedFrom != null && File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        internal static void Unload() { store = null; }

        public static bool HasKey(string key) { Store s = Values; return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return Values.ints.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Store s = Values; s.floats.Remove(key); s.strings.Remove(key); s.ints[key] = value; Save(); }

        public static float GetFloat(string key) { float v; return Values.floats.TryGetValue(key, out v) ? v : 0f; }
        public static void SetFloat(string key, float value) { Store s = Values; s.ints.Remove(key); s.strings.Remove(key); s.floats[key] = value; Save(); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Store s = Values; s.ints.Remove(key); s.floats.Remove(key); s.strings[key] = value; Save(); }

        /// <summary>
        /// Private here, while Unity's PlayerPrefs.Save is public; when Host.PlayerPrefsFile is
        /// null, nothing is written and the values stay only in memory.
        /// </summary>
        static void Save()
        {
            if (Host.PlayerPrefsFile != null) File.WriteAllText(Host.PlayerPrefsFile, JsonSerializer.Serialize(Values));
        }
    }
}
