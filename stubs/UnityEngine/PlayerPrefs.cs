// Stands in for UnityEngine.PlayerPrefs: typed values kept in memory, written to Settings.PrefsFile on Save().
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;

        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value ?? "";

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();

        // One line per key: type<TAB>key<TAB>value, with \\ \t \n \r escaped.
        public static void Save()
        {
            // Values exist only in memory until this writes them, and nothing is written when
            // Settings.PrefsFile is empty, whereas Unity keeps them in the platform's own
            // preference store rather than a tab-separated text file.
            if (string.IsNullOrEmpty(Settings.PrefsFile)) return;
            var sb = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(Settings.PrefsFile));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Settings.PrefsFile, sb.ToString());
        }

        internal static void Load(string file)
        {
            Values.Clear();
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), value = Unescape(parts[2]);
                Values[key] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                    : parts[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
