// Stand-in for the Unity engine: Time, Input, Application, Debug, PlayerPrefs, Resources, Screen
// and SystemInfo. Time and Input follow StandInPlayer; PlayerPrefs persist in a JSON file under
// Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Unlike Unity, where GetKey stays true while a key is held and GetKeyDown only on the
        /// frame it goes down, this stub answers both from the same set of keys pressed for the
        /// current frame.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Mouse, touch and axis input are fixed here: buttons are never down, the position is
        /// zero, there are no touches and axes read zero, where Unity reads the device.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetMouseButton(int button) => false;

        public static Vector3 mousePosition => Vector3.zero;

        public static int touchCount => 0;

        public static Touch GetTouch(int index) => new Touch();

        public static float GetAxis(string axisName) => 0f;
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WindowsPlayer = 2
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// This is always WindowsPlayer here, whatever the machine, where Unity reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        public static string persistentDataPath => StandInPlayer.DataPath;

        public static void Quit() => StandInPlayer.QuitRequested = true;

        /// <summary>
        /// This only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        private static void Write(object message, LogType type, string stackTrace = "")
        {
            Console.Error.WriteLine((type == LogType.Log ? "" : type + ": ") + message);
            Application.RaiseLog(message?.ToString(), stackTrace, type);
        }

        public static void Log(object message) => Write(message, LogType.Log);

        public static void LogWarning(object message) => Write(message, LogType.Warning);

        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception) => Write(exception, LogType.Exception, exception.StackTrace);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Every set or delete writes the whole file at once, where Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => GameObject.FindAll(typeof(T), true).Cast<T>().ToArray();
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This returns the machine name, not the hashed device identifier Unity provides.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }
}
