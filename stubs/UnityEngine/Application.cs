// Plain stand-in for Unity's UnityEngine Application, Debug, Time, Resources, Screen and SystemInfo (the engine is not rebuilt).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // GAME_DATA_PATH, else a folder under the system temp dir.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // Takes effect at the end of the frame (see EngineHost).
        public static void LoadLevel(string name) => EngineHost.LoadLevel(name);
        public static void Quit() => EngineHost.QuitCalled = true;
        public static void OpenURL(string url) => EngineHost.OpenedUrl = url;
        public static void RegisterLogCallback(LogCallback handler) => EngineHost.logCallback = handler;
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, "", LogType.Log);
        public static void LogError(object message) => Write(message, "", LogType.Error);
        // Pauses the editor; there is no editor here.
        public static void Break() { }
        internal static void LogException(Exception e) => Write(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);

        static void Write(object message, string stackTrace, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (EngineHost.Errors)
                if (type == LogType.Error || type == LogType.Exception)
                    EngineHost.Errors.Add(stackTrace == "" ? text : text + "\n" + stackTrace);
            EngineHost.logCallback?.Invoke(text, stackTrace, type);
        }
    }

    // Advanced only by EngineHost.Frame; deltaTime and time are scaled by timeScale.
    public static class Time
    {
        public static float deltaTime => EngineHost.deltaTime;
        public static float time => EngineHost.time;
        public static float realtimeSinceStartup => EngineHost.realtime;
        public static float timeScale { get { return EngineHost.timeScale; } set { EngineHost.timeScale = value; } }
    }

    // Prefabs come from EngineHost.CreatePrefab; missing art comes back as a blank placeholder named after its path.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(GameObject)) return EngineHost.prefabs.TryGetValue(path, out GameObject go) ? go : null;
            if (systemTypeInstance == typeof(TextAsset)) return null;
            if (!EngineHost.placeholders.TryGetValue((path, systemTypeInstance), out Object art))
            {
                art = (Object)Activator.CreateInstance(systemTypeInstance, true);
                art.name = path;
                EngineHost.placeholders[(path, systemTypeInstance)] = art;
            }
            return art;
        }
    }

    public static class Screen
    {
        public static int width => EngineHost.screenWidth;
        public static int height => EngineHost.screenHeight;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1, SystemSetting = -2;
    }

    public static class SystemInfo
    {
        // EngineHost.DeviceId when set, else an id made once and kept in a file under persistentDataPath.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (EngineHost.DeviceId != null) return EngineHost.DeviceId;
                string file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }

        public static string operatingSystem => RuntimeInformation.OSDescription;
    }
}
