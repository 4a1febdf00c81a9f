// Stand-in for UnityEngine.PlayerPrefs: small named values kept in a file under
// Application.persistentDataPath (read and written at each call, so the file is the truth).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        // Each value is stored as its kind ("i", "f", "s"), a colon, and its text.
        static Dictionary<string, string> Read()
        {
            string path = FilePath;
            if (!File.Exists(path)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        static void Write(Dictionary<string, string> values)
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        static void Set(string key, string kind, string text)
        {
            Dictionary<string, string> values = Read();
            values[key] = kind + ":" + text;
            Write(values);
        }

        static string Get(string key, string kind)
        {
            string stored;
            if (!Read().TryGetValue(key, out stored) || !stored.StartsWith(kind + ":")) return null;
            return stored.Substring(kind.Length + 1);
        }

        public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string text = Get(key, "i");
            return text == null ? defaultValue : int.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string text = Get(key, "f");
            return text == null ? defaultValue : float.Parse(text, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value) { Set(key, "s", value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Dictionary<string, string> values = Read();
            if (values.Remove(key)) Write(values);
        }

        public static void DeleteAll() { Write(new Dictionary<string, string>()); }

        /// <summary>
        /// Empty body: in Unity, Save writes changed values to disk, but here each setter has
        /// already written the file.
        /// </summary>
        public static void Save() { }
    }
}
