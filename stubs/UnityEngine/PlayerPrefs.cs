// Stand-in for UnityEngine's PlayerPrefs (engine not available here): a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store s_store;
        static string s_path;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (s_store == null || s_path != path)
                {
                    s_path = path;
                    s_store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return s_store;
            }
        }

        static void Remove(Store d, string key) { d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }

        /// <summary>
        /// Every setter and DeleteKey rewrites the JSON file at once, while Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { var d = Data; Remove(d, key); d.ints[key] = value; Save(); }
        public static void SetString(string key, string value) { var d = Data; Remove(d, key); d.strings[key] = value ?? ""; Save(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) { var d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Remove(Data, key); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));

        internal static void ResetCache() { s_store = null; s_path = null; }
    }
}
