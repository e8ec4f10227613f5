// Stand-in for the Unity engine: PlayerPrefs, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Player preferences, kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this process's memory and are lost when it ends, unlike Unity, which
        /// keeps player preferences between runs.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { lock (values) values[key] = value; }

        public static void SetString(string key, string value) { lock (values) values[key] = value ?? string.Empty; }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Get(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key) => GetString(key, string.Empty);

        public static string GetString(string key, string defaultValue) => Get(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) { lock (values) return values.ContainsKey(key); }

        public static void DeleteKey(string key) { lock (values) values.Remove(key); }

        public static void DeleteAll() { lock (values) values.Clear(); }

        /// <summary>Nothing to write: the preferences live in memory.</summary>
        public static void Save()
        {
        }

        private static bool Get(string key, out object value)
        {
            lock (values)
            {
                return values.TryGetValue(key, out value);
            }
        }
    }
}
