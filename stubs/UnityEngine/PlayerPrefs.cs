// Plain stand-in for Unity's PlayerPrefs: keys kept in memory, saved to a file under Application.persistentDataPath (the engine is not rebuilt).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are stored with a type mark: "i:" for ints, "s:" for strings.
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        // Read on first use, and again when persistentDataPath points elsewhere (another device's data).
        static Dictionary<string, string> Prefs
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (file != loadedFrom)
                {
                    prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                    loadedFrom = file;
                }
                return prefs;
            }
        }

        static string Get(string key, string mark) =>
            Prefs.TryGetValue(key, out string v) && v.StartsWith(mark) ? v.Substring(2) : null;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key) => int.TryParse(Get(key, "i:"), out int v) ? v : 0;
        public static string GetString(string key) => Get(key, "s:") ?? "";
        public static void SetInt(string key, int value) => Prefs[key] = "i:" + value;
        public static void SetString(string key, string value) => Prefs[key] = "s:" + value;
        public static void DeleteAll() => Prefs.Clear();

        public static void Save()
        {
            string json = JsonSerializer.Serialize(Prefs);
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllText(loadedFrom, json);
        }
    }
}
