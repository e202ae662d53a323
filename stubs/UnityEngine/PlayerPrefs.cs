// Stand-in for UnityEngine.PlayerPrefs (Unity engine, not available here): keeps its values in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // File format, one value a line: kind (i, f or s), tab, key, tab, value; keys and strings
    // escape \ as \\, tab as \t, newline as \n, carriage return as \r and a
    // UTF-16 surrogate as \uXXXX (so that even a lone one survives).
    public class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

        static Dictionary<string, object> values;

        // Forgets the cached values; the next use reads the file again.
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        /// <summary>
        /// Every setter rewrites the whole file at once; Unity keeps changes in memory and writes
        /// them on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Values) {
                string kind, text;
                if (kv.Value is int i) { kind = "i"; text = i.ToString(CultureInfo.InvariantCulture); }
                else if (kv.Value is float f) { kind = "f"; text = f.ToString("R", CultureInfo.InvariantCulture); }
                else { kind = "s"; text = Escape((string)kv.Value); }
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(text).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        static Dictionary<string, object> Values
        {
            get {
                if (values == null) Load();
                return values;
            }
        }

        static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllText(path, Encoding.UTF8).Split('\n')) {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                if (parts[0] == "i" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) values[key] = i;
                else if (parts[0] == "f" && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) values[key] = f;
                else if (parts[0] == "s") values[key] = Unescape(parts[2]);
            }
        }

        static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s) {
                if (c == '\\') sb.Append("\\\\");
                else if (c == '\t') sb.Append("\\t");
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (char.IsSurrogate(c)) sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int k = 0; k < s.Length; k++) {
                char c = s[k];
                if (c != '\\' || k + 1 == s.Length) { sb.Append(c); continue; }
                char n = s[++k];
                if (n == 'u' && k + 4 < s.Length) { sb.Append((char)Convert.ToInt32(s.Substring(k + 1, 4), 16)); k += 4; }
                else sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }
}
