// Stand-in for UnityEngine's Application, Time, Debug and PlayerPrefs: a simulated Android device on the console.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static string s_madePath;

        /// <summary>
        /// platform, isEditor, version, identifier and systemLanguage return fixed values in this
        /// stub, whereas Unity reports those of the running player and device.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string version => "1.8.2";
        public static string identifier => "com.ZaldaLia.fantasticchefs";
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", identifier);
                p = Path.GetFullPath(p);
                if (p != s_madePath) { Directory.CreateDirectory(p); s_madePath = p; }
                return p;
            }
        }

        /// <summary>
        /// Only logs the URL; Unity opens it on the device.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        /// <summary>
        /// Only sets QuitRequested, which ends EngineLoop.Run and RunUntil; unlike Unity's Quit, no
        /// OnApplicationQuit message is sent here, and EngineLoop.ApplicationQuit is the call that
        /// sends it.
        /// </summary>
        public static void Quit() => EngineLoop.QuitRequested = true;

        internal static void RaiseLog(string text, LogType type)
        {
            var h = logMessageReceived;
            if (h == null) return;
            // The stack trace handed to subscribers is always empty, where Unity passes the
            // captured trace.
            try { h(text, "", type); } catch (Exception e) { Console.Out.WriteLine("Exception: " + e); }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; } = EngineLoop.FrameSeconds;
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; } = EngineLoop.FrameSeconds;
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }

        internal static void ResetClock()
        {
            time = unscaledTime = 0f; frameCount = 0; timeScale = 1f;
            deltaTime = unscaledDeltaTime = EngineLoop.FrameSeconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            string prefix = type switch { LogType.Error => "Error: ", LogType.Assert => "Error: Assertion failed: ", LogType.Exception => "Exception: ", LogType.Warning => "Warning: ", _ => "" };
            Console.Out.WriteLine(prefix + text);
            Application.RaiseLog(text, type);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;
        static string s_file;

        static Dictionary<string, object> Values
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_values != null && f == s_file) return s_values;
                s_file = f; s_values = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(f))
                        foreach (var p in JObject.Parse(File.ReadAllText(f)).Properties())
                            s_values[p.Name] = p.Value.Type switch { JTokenType.Integer => (object)(int)p.Value, JTokenType.Float => (float)p.Value, _ => (string)p.Value };
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + f + ": " + e.Message); }
                return s_values;
            }
        }

        internal static void Forget() { s_values = null; s_file = null; }

        static void Put(string key, object value)
        {
            var v = Values;
            if (v.TryGetValue(key, out var old) && Equals(old, value)) return;
            // Each change is written to disk at once through Save; Unity keeps changes in memory
            // until Save is called or the application quits.
            v[key] = value; Save();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Put(key, value);
        public static void SetFloat(string key, float value) => Put(key, value);
        public static void SetString(string key, string value) => Put(key, value ?? "");
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var o = new JObject();
            foreach (var kv in Values) o[kv.Key] = JToken.FromObject(kv.Value);
            var tmp = s_file + ".tmp";
            File.WriteAllText(tmp, o.ToString());
            File.Move(tmp, s_file, true);
        }
    }
}
