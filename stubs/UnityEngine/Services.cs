// Stand-in for the engine's services (UnityEngine): time, input, screen, application, log,
// PlayerPrefs (kept in a file), Resources (read from Application.dataPath/Resources) and the
// device's vibration. The host sets the fields that the engine would fill in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>A fixed step, so runs repeat.</summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>The mouse button pressed in this frame, or -1.</summary>
        public static int ButtonDown = -1;

        public static bool GetMouseButtonDown(int button) => button == ButtonDown;
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
    }

    public static class Application
    {
        /// <summary>The folder holding Resources/.</summary>
        public static string dataPath = "";
        public static bool isEditor;

        public static void OpenURL(string url) => Console.WriteLine("open URL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("vibrate");
    }

    /// <summary>Keys and values, a line each, in the file at FilePath.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(Path.GetTempPath(), "playerprefs.txt");

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        public static void SetInt(string key, int value) => Write(key, value.ToString());
        public static string GetString(string key, string defaultValue = "") => Read().TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Write(key, value);

        private static Dictionary<string, string> Read() => !File.Exists(FilePath) ? new Dictionary<string, string>()
            : File.ReadAllLines(FilePath).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]);

        private static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>The text of Resources/path.* as a TextAsset, or null.</summary>
        public static Object Load(string path, Type type)
        {
            string folder = Path.Combine(Application.dataPath, "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }
}
