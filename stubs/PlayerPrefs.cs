// Stand-in for Unity's UnityEngine.PlayerPrefs: typed values kept in a JSON file at
// Host.PlayerPrefsPath (outside the repo), read at first use and written on every change, so a
// second start continues the saved game.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Every getter and setter goes through Data, which reloads the store whenever
    /// Host.PlayerPrefsPath changes. Each set first drops the key from all three maps, then
    /// rewrites the whole file.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Store _store;
        private static string _path;

        private static Store Data
        {
            get
            {
                if (_path != Host.PlayerPrefsPath)
                {
                    _path = Host.PlayerPrefsPath;
                    _store = File.Exists(_path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_path)) : new Store();
                }
                return _store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.Ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Data.Floats.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.Strings.TryGetValue(key, out var value) ? value : defaultValue;
        }

        // A key holds one type: setting it drops a value of another type.
        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Data.Floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Write();
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            _path = Host.PlayerPrefsPath;
            _store = new Store();
            Write();
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Floats.Remove(key);
            Data.Strings.Remove(key);
        }

        private static void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonSerializer.Serialize(_store));
        }

        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
    }
}
