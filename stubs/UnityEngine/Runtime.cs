// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application,
// PlayerPrefs (kept in a file in the data folder) and Debug (printed to the console).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 acceleration { get; private set; }

        /// <summary>The host's one call: the touches and the accelerometer for the frames to come.</summary>
        public static void Feed(Vector3 acceleration, params Touch[] touches)
        {
            Input.acceleration = acceleration;
            Input.touches = touches;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable, and 1080 by 1920 until set, unlike Unity, where Screen.width and height are
        /// read-only and come from the display.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        /// <summary>The environment variable that points the data folder elsewhere.</summary>
        public const string DataPathVariable = "GAME_DATA_PATH";

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".keep-up-football");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Fixed at true and LinuxEditor in this stub, while Unity reports the editor or player and
        /// the platform actually running.
        /// </summary>
        public static bool isEditor => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
        public static int targetFrameRate { get; set; } = -1;

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only six cultures map to a language here and every other culture gives Unknown,
                // whereas Unity recognizes many more languages.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>Prints the address; nothing is opened here.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key) => Data.ints.TryGetValue(key, out var v) ? v : 0;
        public static float GetFloat(string key) => Data.floats.TryGetValue(key, out var v) ? v : 0;
        public static string GetString(string key) => Data.strings.TryGetValue(key, out var v) ? v : "";
        /// <summary>
        /// Each set writes the whole store to the JSON file at once, while Unity keeps changes in
        /// memory until PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }
}
