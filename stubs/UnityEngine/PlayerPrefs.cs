// Stand-in for UnityEngine's PlayerPrefs: int and string values kept in one file (PlayerPrefs.txt) under
// Application.persistentDataPath, read again when that folder changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string _file;
        static bool _dirty;

        static Dictionary<string, object> Values
        {
            get
            {
                // The file path is worked out again on every access, so when
                // Application.DataPath() changes, pending changes are written to the old file and
                // the new one is loaded, whereas Unity keeps one store for the whole application.
                string file = Path.Combine(Application.DataPath(), "PlayerPrefs.txt");
                if (_values != null && file == _file) return _values;
                Flush();
                _file = file;
                _values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        // key <tab> i|s <tab> value, with \\ \t \n \r escaped
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Unescape(p[2]);
                        _values[Unescape(p[0])] = p[1] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value; _dirty = true; }
        public static void SetString(string key, string value) { Values[key] = value ?? ""; _dirty = true; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) _dirty = true; }
        public static void Save() { Flush(); }

        // Written on Save and also at the end of each frame when something changed.
        internal static void Flush()
        {
            if (!_dirty || _values == null) return;
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in _values)
                sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value is int ? "i" : "s").Append('\t')
                  .Append(Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))).Append('\n');
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, sb.ToString(), new UTF8Encoding(false));
            _dirty = false;
        }
        internal static void Forget() { _values = null; _file = null; _dirty = false; }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
