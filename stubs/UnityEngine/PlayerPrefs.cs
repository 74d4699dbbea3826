// Stand-in for Unity's UnityEngine.PlayerPrefs, kept in a text file so a later run sees saved values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Holds values in memory and reads the file on first access; only Save writes the file, one
    /// tab-separated line per key (kind, escaped key, escaped value), so unlike Unity nothing is
    /// stored at quit without a call.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>File read on first access and written by Save (env PLAYERPREFS_FILE, else playerprefs.txt).</summary>
        public static string FilePath { get; set; } = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";

        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static bool loaded;

        static Dictionary<string, object> Values
        {
            get { if (!loaded) Load(); return values; }
        }

        /// <summary>Replaces what is in memory with the file's contents (none if there is no file).</summary>
        public static void Load()
        {
            loaded = true;
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
                if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
                else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
                else values[key] = v;
            }
        }

        internal static void ResetMemory()
        {
            values.Clear();
            loaded = true;
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                lines.Add(kind + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(v));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
    }
}
