// Stand-in for Unity's PlayerPrefs: a text file (PlayerPrefs.txt in the working folder, or $GAME_PREFS), written through.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // File format: one "key=value" a line; '\' escapes '\', '=', newline (\n) and carriage return (\r).
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues;
        static string sPath;

        static Dictionary<string, string> Values
        {
            get
            {
                if (sValues != null) return sValues;
                string env = Environment.GetEnvironmentVariable("GAME_PREFS");
                sPath = string.IsNullOrEmpty(env) ? Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt") : env;
                sValues = new Dictionary<string, string>();
                if (File.Exists(sPath))
                    foreach (string line in File.ReadAllLines(sPath, Encoding.UTF8))
                    {
                        int eq = FindSeparator(line);
                        if (eq > 0) sValues[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                    }
                return sValues;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue)
            => Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string s) ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        /// <summary>
        /// Every change rewrites the whole file at once, while Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> p in Values)
                sb.Append(Escape(p.Key)).Append('=').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(sPath, sb.ToString(), new UTF8Encoding(false));
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("=", "\\=").Replace("\n", "\\n").Replace("\r", "\\r");
        static int FindSeparator(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '\\') i++;
                else if (line[i] == '=') return i;
            }
            return -1;
        }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
