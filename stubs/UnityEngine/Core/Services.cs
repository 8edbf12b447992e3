// Stand-in for Unity's engine services: Time (advanced by EngineHost's loop), Debug (to standard output), UnityException, Application (OpenURL printed as "> open URL"), PlayerPrefs (a JSON file under persistentDataPath), Resources (assets the host registered) and ScreenCapture.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time, s_FixedTime, s_Realtime;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)s_Time; } }
        public static float fixedTime { get { return (float)s_FixedTime; } }
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Any value is accepted here, while Unity rejects a timeScale below 0 or above 100 with an
        /// error.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
    }

    public class Debug
    {
        /// <summary>
        /// A null message prints an empty line here, while Unity prints "Null".
        /// </summary>
        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { EngineHost.LoggedErrors.Add(message + ""); Write("Error: " + message); }
        public static void LogException(Exception exception) { EngineHost.LoggedExceptions.Add(exception); Write("Exception: " + exception); }
        static void Write(object message) { if (EngineHost.LogToConsole) Console.WriteLine(message); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public class Application
    {
        static string s_PersistentDataPath;

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    s_PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "unity-persistent-data");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Environment.GetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        /// <summary>
        /// These are fixed values, while Unity reports false in edit mode and gives the real
        /// platform.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // Settable so a test can take the network away.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The URL is only recorded and printed and nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.LastOpenedUrl = url; EngineHost.Print("> open " + url); }
        public static void Quit() { EngineHost.QuitRequested = true; }

        internal static void Reset() { s_PersistentDataPath = null; internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (s_Prefs == null)
                    s_Prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }) : new Dictionary<string, object>();
                return s_Prefs;
            }
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each Set, DeleteKey and DeleteAll writes the file at once, while Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }

        internal static void Forget() { s_Prefs = null; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> s_Blanks = new Dictionary<(string, Type), Object>();

        // For the host: what Load answers for this path.
        public static void Register(string path, Object asset) { s_Assets[path] = asset; }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Assets.TryGetValue(path, out var a))
            {
                if (systemTypeInstance.IsInstanceOfType(a)) return a;
                if (a is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
                return null;
            }
            // Unity returns null for any path with no asset. Here only these types do, and any
            // other concrete type gets a blank asset, cached per path and type.
            if (systemTypeInstance.IsAbstract || systemTypeInstance == typeof(Object) || typeof(GameObject) == systemTypeInstance || typeof(Component).IsAssignableFrom(systemTypeInstance)
                || typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) || typeof(TextAsset).IsAssignableFrom(systemTypeInstance))
                return null;
            if (!s_Blanks.TryGetValue((path, systemTypeInstance), out var blank))
            {
                blank = Blank(systemTypeInstance);
                blank.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Blanks[(path, systemTypeInstance)] = blank;
            }
            return blank;
        }

        // A blank piece of art: built with its shortest constructor and default arguments.
        static Object Blank(Type type)
        {
            var ctors = type.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            Array.Sort(ctors, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
            var ps = ctors[0].GetParameters();
            var args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++) args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            return (Object)ctors[0].Invoke(args);
        }

        internal static void Clear() { s_Assets.Clear(); s_Blanks.Clear(); }
    }

    public class ScreenCapture
    {
        /// <summary>
        /// An empty file is written at once and superSize is ignored, while Unity writes a PNG of
        /// the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), new byte[0]);
        }
    }
}
