// Stand-in for UnityEngine (Unity 5.4 API): PlayerPrefs, kept in a file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static string s_loadedFrom;
        private static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();

        // The values of the current persistent folder (reloaded when EngineDriver.PersistentDataPath changes).
        private static Dictionary<string, object> Values
        {
            get
            {
                string file = FilePath();
                if (s_loadedFrom != file)
                {
                    s_loadedFrom = file;
                    s_values.Clear();
                    if (file != null && File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length != 3)
                            {
                                continue;
                            }
                            string key = Unescape(parts[1]);
                            string text = Unescape(parts[2]);
                            switch (parts[0])
                            {
                                case "i":
                                    s_values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                                    break;
                                case "f":
                                    s_values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                                    break;
                                default:
                                    s_values[key] = text;
                                    break;
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        private static string FilePath()
        {
            string folder = Application.persistentDataPath;
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char n = s[i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once here; Unity keeps changes in memory until
            // Save is called or the application quits.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        // Writes every value to a temporary file, then moves it over the old one.
        public static void Save()
        {
            Dictionary<string, object> values = Values;
            string file = FilePath();
            if (file == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            string temp = file + ".tmp";
            File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
            File.Move(temp, file, true);
        }
    }
}
