// Plain stand-in for the Unity engine's platform side (time, input, screen, log, application,
// player preferences, resources, sign-in): not the engine. What the game asks of the outside world
// is told to the host on standard output, one tagged line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float step;

        public static float timeScale = 1;

        public static float deltaTime => step * timeScale;

        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Screen
    {
        public static int width => 1920;

        public static int height => 1080;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Tell("log", message?.ToString());

        public static void LogError(object message) => Host.Tell("error", message?.ToString());
    }

    public static class Application
    {
        /// <summary>
        /// The folder named by PERSISTENT_DATA_PATH, else one under the user's home.
        /// </summary>
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string path && path != ""
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");

        public static void OpenURL(string url) => Host.Tell("url", url);

        public static void Quit()
        {
            Host.QuitRequested = true;
            Host.Tell("app", "Quit");
        }
    }

    /// <summary>
    /// Keys live in memory and are written to a file under Application.persistentDataPath by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('\t')).ToDictionary(p => Uri.UnescapeDataString(p[0]), p => Uri.UnescapeDataString(p[1]))
            : new Dictionary<string, string>();

        internal static void Forget() => values = null;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value.ToString();

        public static void SetString(string key, string value) => Values[key] = value;

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;
    }

    /// <summary>
    /// Sign-in service stand-in: there is no account here, so authentication always fails.
    /// </summary>
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }

    public sealed class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Host.Tell("sign-in", "Authenticate: no account here, false");
            callback(false);
        }
    }
}
