// Stand-in for Unity's core runtime (Time, Screen, Debug, PlayerPrefs, Resources, attributes): the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    /// <summary>
    /// Kept in PlayerPrefs.txt in the folder that PLAYERPREFS_DIR names, else the current folder; written on each
    /// change, and read again when PLAYERPREFS_DIR names another folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? Directory.GetCurrentDirectory(), "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                return values;
            }
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\");

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllLines(loadedFrom, lines);
        }

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object { }

    /// <summary>
    /// Unity's Resources folder: the Resources folder next to the built game. A TextAsset is a file's text;
    /// a GameObject is a blank placeholder, whose children get the tags and layers that the lines
    /// "child path,tag,layer" of a file "name.prefab" give; a Sprite is a blank one of that name.
    /// </summary>
    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".txt", ".json", ".csv" })
                {
                    string file = Path.Combine(Root, path + ext);
                    if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
                }
                return null;
            }
            if (type == typeof(GameObject))
            {
                var go = GameObject.CreateTemplate(Path.GetFileName(path));
                string data = Path.Combine(Root, path + ".prefab");
                if (File.Exists(data))
                    foreach (string line in File.ReadAllLines(data))
                    {
                        string[] cells = line.Split(',');
                        if (cells.Length < 3) continue;
                        GameObject child = go.transform.Find(cells[0]).gameObject;
                        child.tag = cells[1];
                        child.layer = LayerMask.NameToLayer(cells[2]);
                    }
                return go;
            }
            if (type == typeof(Sprite)) return new Sprite { name = Path.GetFileName(path) };
            return null;
        }
    }
}
