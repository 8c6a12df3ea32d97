// Stand-in for the Unity engine's services: Time, Debug, Screen, Application, PlayerPrefs (kept in a file) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Plain writable fields that Engine.Frame advances; Unity's Time.time and Time.deltaTime
        /// are read-only.
        /// </summary>
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Screen
    {
        public static float dpi = 320f;
        public static int height = 1920;
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        public static bool isEditor = false;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Path.GetTempPath(), "game-data");

        public static event Action quitting;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.SendMessageToAll("OnApplicationQuit");
            if (quitting != null)
            {
                quitting();
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Every SetString rewrites the file at once, whereas Unity writes PlayerPrefs to disk
            // on Save or on quit.
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class Resources
    {
        // A TextAsset is read from the Resources folder beside the running program; other assets are blank placeholders.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
                string[] files = Directory.GetFiles(Path.GetDirectoryName(Path.Combine(folder, path)), Path.GetFileName(path) + ".*");
                return files.Length == 0 ? null : (T)(Object)new TextAsset(File.ReadAllText(files[0]));
            }
            // Any other type gives a new blank instance named by the path, even where nothing
            // exists, whereas Unity returns null.
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }
}
