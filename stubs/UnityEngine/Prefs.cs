// Stand-in for the game engine's PlayerPrefs: typed key/value pairs kept in a text file (one
// "type key value" line each, escaped), written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

public static class PlayerPrefs {
    static readonly object sync = new object();
    static string path = "playerprefs.txt";
    static Dictionary<string, object> values;

    // Setting it reads the values from that file (none when it does not exist).
    public static string FilePath {
        get { return path; }
        set { lock (sync) { path = value; values = null; } }
    }

    static Dictionary<string, object> All {
        get {
            if (values != null) return values;
            values = new Dictionary<string, object>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path)) {
                    string[] p = line.Split(' ');
                    if (p.Length != 3) continue;
                    string v = Uri.UnescapeDataString(p[2]);
                    values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                        : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                }
            return values;
        }
    }

    static object Get(string key) {
        lock (sync) {
            object v;
            return All.TryGetValue(key, out v) ? v : null;
        }
    }

    /// <summary>
    /// Each change is written to the file at once here, unlike Unity, which writes to disk only on
    /// Save or when the application quits.
    /// </summary>
    static void Set(string key, object value) {
        lock (sync) {
            All[key] = value;
            Save();
        }
    }

    public static int GetInt(string key, int defaultValue = 0) { object v = Get(key); return v is int ? (int)v : defaultValue; }
    public static float GetFloat(string key, float defaultValue = 0f) { object v = Get(key); return v is float ? (float)v : defaultValue; }
    public static string GetString(string key, string defaultValue = "") { return Get(key) as string ?? defaultValue; }
    public static void SetInt(string key, int value) { Set(key, value); }
    public static void SetFloat(string key, float value) { Set(key, value); }
    public static void SetString(string key, string value) { Set(key, value ?? ""); }
    public static bool HasKey(string key) { return Get(key) != null; }

    public static void DeleteKey(string key) {
        lock (sync) {
            All.Remove(key);
            Save();
        }
    }

    public static void Save() {
        lock (sync) {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in All)
                lines.Add((kv.Value is int ? "i " : kv.Value is float ? "f " : "s ") + Uri.EscapeDataString(kv.Key) + " "
                    + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(path, lines);
        }
    }
}
}
