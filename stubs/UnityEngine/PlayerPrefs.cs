// Stands in for Unity's PlayerPrefs (a JSON file under persistentDataPath), Application, SystemInfo, Screen, Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store _store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Data
        {
            get
            {
                if (_store != null) return _store;
                _store = new Store();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try { _store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store(); }
                    catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
                }
                return _store;
            }
        }

        public static string GetString(string key, string defaultValue = "") { string v; return Data.Strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data.Strings[key] = value; }
        public static bool HasKey(string key) { return Data.Strings.ContainsKey(key); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
        }

        // Forgets what is in memory (unsaved changes too); the next read loads the file again.
        internal static void Clear() { _store = null; }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FishingGame");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The device's language, from the process's culture.
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only English and French are told apart, and every other culture gives Unknown.
                // Unity reports many more languages.
                switch (System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        // Sends OnApplicationQuit to the scene's behaviours and saves PlayerPrefs, as the player does on quit.
        public static void Quit()
        {
            // The process is not ended here. After the save, control returns to the caller,
            // whereas Unity's player shuts down.
            foreach (MonoBehaviour mb in EngineLoop.Behaviours()) if (mb.isActiveAndEnabled) Life.Send(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public enum SystemLanguage
    {
        English,
        French,
        Unknown
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Engine stand-in"; } }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 whatever the display, unlike Unity, which reports the
        /// real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message) { Console.Error.WriteLine("WARNING: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("ERROR: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("EXCEPTION: " + exception); }
    }
}
