// Stand-in for the Unity engine: PlayerPrefs kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> strings;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Data
        {
            get
            {
                var path = FilePath;
                if (strings == null || loadedFrom != path)
                {
                    strings = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : null;
                    strings = strings ?? new Dictionary<string, string>();
                    loadedFrom = path;
                }
                return strings;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// Every change is written to disk at once, unlike Unity, which keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Data[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Data.Remove(key)) Save();
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }
    }
}
