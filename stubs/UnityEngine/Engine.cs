// Stands in for Unity's engine services, headless: Time, Input, Screen, Application (levels, data path, quit),
// PlayerPrefs (a JSON file in persistentDataPath), Debug, Resources, immediate-mode GUI, WWW, SystemInfo.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Time
    {
        static double _time, _realtime;
        public static float time { get { return (float)_time; } }
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; }
        public static float realtimeSinceStartup { get { return (float)_realtime; } }
        public static float timeScale { get; set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float seconds)
        {
            frameCount++;
            deltaTime = seconds * timeScale;
            _time += deltaTime;
            _realtime += seconds;
        }
        internal static void Reset()
        {
            _time = _realtime = 0;
            deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
        static Time() { Reset(); }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { Backspace = 8, Return = 13, Escape = 27, Space = 32, G = 103 }

    /// <summary>Fed by Host. Down states last one frame.</summary>
    public class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains("k" + key); }
        /// <summary>
        /// An unknown button name gives false here, as in GetButtonDown, unlike Unity, which throws
        /// ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return held.Contains("b" + buttonName); }
        public static bool GetButtonDown(string buttonName) { return down.Contains("b" + buttonName); }

        internal static void Set(string id, bool on)
        {
            if (on == held.Contains(id)) return;
            if (on) { held.Add(id); down.Add(id); }
            else held.Remove(id);
        }
        internal static void EndFrame()
        {
            down.Clear();
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary }).ToList();
        }
        internal static void Clear()
        {
            EndFrame();
            held.Clear();
            touchList.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public sealed class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static float dpi { get; internal set; }
        public static bool fullScreen { get; set; }
        /// <summary>
        /// The new size applies at once here, unlike Unity, where a resolution switch happens when
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
        internal static void Reset() { SetResolution(1280, 720, true); dpi = 320f; }
        static Screen() { Reset(); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public sealed class Application
    {
        /// <summary>Host.platform: a device platform (Android) unless the host says otherwise.</summary>
        public static RuntimePlatform platform { get { return Host.platform; } }
        public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }
        /// <summary>The folder Host.Reset gave, else $PERSISTENT_DATA_PATH, else ./PersistentData (created).</summary>
        public static string persistentDataPath { get { return Host.DataPath(); } }
        public static string loadedLevelName { get; internal set; }   // obsolete (Unity 5.3+: SceneManager)
        public static int loadedLevel { get; internal set; }          // obsolete
        public static int targetFrameRate { get; set; }
        /// <summary>Loads at the end of the frame (see Host.RegisterScene).</summary>
        public static void LoadLevel(string name) { Host.pendingLevel = name; }   // obsolete
        /// <summary>Progress climbs over a few frames, then the level loads and the operation is done.</summary>
        public static AsyncOperation LoadLevelAsync(string levelName)   // obsolete
        {
            Host.asyncLevel = levelName;
            return Host.asyncLoad = new AsyncOperation();
        }
        /// <summary>Saves PlayerPrefs, sends OnApplicationQuit and sets Host.quitRequested.</summary>
        public static void Quit()
        {
            // Runs even when isEditor is true, unlike Unity, which ignores Quit in the Editor.
            PlayerPrefs.Save();
            Host.Broadcast("OnApplicationQuit", null);
            Host.quitRequested = true;
        }
        internal static void Reset()
        {
            loadedLevelName = "";
            loadedLevel = 0;
            targetFrameRate = -1;
        }
        static Application() { Reset(); }
    }

    /// <summary>Kept in PlayerPrefs.json in persistentDataPath: read on first use, written on every change.</summary>
    public sealed class PlayerPrefs
    {
        static Dictionary<string, string[]> prefs;   // key: [type i/f/s, invariant text]
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string[]> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
                return prefs;
            }
        }
        internal static void Unload() { prefs = null; }
        static string Get(string key, string type)
        {
            string[] v;
            return Prefs.TryGetValue(key, out v) && v[0] == type ? v[1] : null;
        }
        static void Put(string key, string type, string value) { Prefs[key] = new[] { type, value }; Save(); }

        public static void SetInt(string key, int value) { Put(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Put(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Put(key, "s", value); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() { if (prefs != null) File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs)); }
    }

    /// <summary>One line each to the console and to Host.log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }
        /// <summary>
        /// Logs only the exception's type and message, without the stack trace Unity logs.
        /// </summary>
        public static void LogException(Exception exception) { Write("Exception: " + exception.GetType().Name + ": " + exception.Message); }
        /// <summary>
        /// Does nothing, unlike Unity, where Break pauses the Editor.
        /// </summary>
        public static void Break() { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        static void Write(string line)
        {
            lock (Host.log) Host.log.Add(line);
            Console.WriteLine(line);
        }
    }

    /// <summary>What Host.RegisterAsset registered at the path, else null.</summary>
    public sealed class Resources
    {
        public static Object Load(string path) { Object asset; return Host.assets.TryGetValue(path, out asset) ? asset : null; }
        /// <summary>
        /// Unloads nothing and returns an operation already done, unlike Unity, which unloads
        /// unused assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f, isDone = true }; }
    }

    /// <summary>A Button returns true once, in OnGUI, for the text Host.ClickButton named; nothing is drawn.</summary>
    public class GUI
    {
        public static bool Button(Rect position, string text) { return Host.Clicked(text); }
        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Gives the text back unchanged, as nothing can be typed here, while Unity returns the
        /// text as the user edited it.
        /// </summary>
        public static string TextArea(Rect position, string text) { return text; }
    }
    public sealed class GUILayoutOption { }
    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static bool Button(string text, params GUILayoutOption[] options) { return Host.Clicked(text); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }

    /// <summary>Reads file:// URIs and local paths, and http(s) with HttpClient.</summary>
    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> task;
        public WWW(string url)
        {
            Uri uri;
            bool absolute = Uri.TryCreate(url, UriKind.Absolute, out uri);
            if (absolute && (uri.Scheme == "http" || uri.Scheme == "https")) task = http.GetByteArrayAsync(uri);
            else
                try { task = Task.FromResult(File.ReadAllBytes(absolute && uri.IsFile ? uri.LocalPath : url)); }
                catch (Exception e) { task = Task.FromException<byte[]>(e); }
        }
        public bool isDone { get { return task.IsCompleted; } }
        public byte[] bytes { get { return task.Status == TaskStatus.RanToCompletion ? task.Result : new byte[0]; } }
        public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; } }
        /// <summary>
        /// Any bytes that loaded become a bundle here, unlike Unity, which gives null when the data
        /// is not a valid AssetBundle.
        /// </summary>
        public AssetBundle assetBundle { get { return task.Status == TaskStatus.RanToCompletion ? new AssetBundle(task.Result) : null; } }
    }
    /// <summary>Built from raw bytes: its main asset is a TextAsset holding them.</summary>
    public class AssetBundle : Object
    {
        internal AssetBundle(byte[] bytes) { mainAsset = new TextAsset(bytes); }
        public Object mainAsset { get; private set; }
    }
    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; private set; }
    }

    public sealed class SystemInfo
    {
        public static string deviceModel { get { return "Headless"; } }
        /// <summary>
        /// The same fixed value on every run, unlike Unity, where it identifies the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
        public static string operatingSystem { get { return "Android OS (headless)"; } }
    }
    // iOS-only legacy API (Unity 3/4; removed in Unity 5)
    public enum iPhoneGeneration { Unknown = 0 }
    public sealed class iPhoneSettings { public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

// Namespaces imported by src but from which nothing is referenced.
// An empty namespace is not kept in an assembly, so each holds one internal marker type.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
