// Stand-in for UnityEngine.PlayerPrefs: kept in memory, loaded from / saved to the JSON file named by UNITY_PLAYERPREFS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static string path;
        static Store store;

        static Store S
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(p)) p = "playerprefs.json";
                if (p != path)
                {
                    path = p;
                    store = File.Exists(p) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(p), options) : new Store();
                }
                return store;
            }
        }

        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            S.Int.Remove(key);
            S.Float.Remove(key);
            S.String.Remove(key);
            d[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0) => S.Int.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.Float.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.String.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(S.Int, key, value);
        public static void SetFloat(string key, float value) => Set(S.Float, key, value);
        public static void SetString(string key, string value) => Set(S.String, key, value);
        public static bool HasKey(string key) => S.Int.ContainsKey(key) || S.Float.ContainsKey(key) || S.String.ContainsKey(key);

        public static void DeleteAll()
        {
            S.Int.Clear();
            S.Float.Clear();
            S.String.Clear();
        }

        /// <summary>
        /// The file is written only by this call; Unity also saves PlayerPrefs to disk by itself
        /// when the application quits.
        /// </summary>
        public static void Save()
        {
            var s = S;
            File.WriteAllText(path, JsonSerializer.Serialize(s, options));
        }
    }
}
