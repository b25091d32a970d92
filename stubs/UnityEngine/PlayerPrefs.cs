// Stand-in for Unity's PlayerPrefs: ints, floats and strings kept in a JSON file whose path the host
// sets (in memory until one is set). Every change is written at once.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        private static string filePath;

        /// <summary>
        /// Stand-in only: keeps the preferences in this file, reading what it already holds.
        /// </summary>
        public static void SetFile(string path)
        {
            filePath = path;
            values = path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                : new Dictionary<string, JsonElement>();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        public static void Save()
        {
            if (filePath != null)
            {
                File.WriteAllText(filePath, JsonSerializer.Serialize(values));
            }
        }

        private static void Set<T>(string key, T value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
    }
}
