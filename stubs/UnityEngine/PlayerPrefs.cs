// Stand-in for UnityEngine.PlayerPrefs: kept in playerprefs.json under the data folder (GAME_DATA).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> [type, value]: "i" int, "s" string
        static Dictionary<string, string[]> values;
        static string FilePath => Path.Combine(Hosting.Engine.DataRoot, "playerprefs.json");

        static Dictionary<string, string[]> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string[]>();
                return values;
            }
        }
        internal static void Reload() => values = null;

        static string Get(string key, string type) => Values.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;
        /// <summary>
        /// Each set writes the whole file straight away here, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        static void Set(string key, string type, string value) { Values[key] = new[] { type, value }; Save(); }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, "i") is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Set(key, "i", value.ToString(CultureInfo.InvariantCulture));
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, "s") ?? defaultValue;
        public static void SetString(string key, string value) => Set(key, "s", value);
        public static void Save()
        {
            Directory.CreateDirectory(Hosting.Engine.DataRoot);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
