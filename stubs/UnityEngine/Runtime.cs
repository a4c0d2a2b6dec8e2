// Stand-in for Unity's runtime services: Time, Debug, Resources, PlayerPrefs, Application, Input,
// Screen, GUI, Gizmos and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static float deltaTimeValue;
        public static float time { get; internal set; }
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : deltaTimeValue;
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
        internal static void Reset() { time = 0; deltaTimeValue = 0; unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>All art is missing: every asset is a blank placeholder of the asked type, named after its path.</summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue((path, systemTypeInstance), out var found)) return found;
            Object asset;
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) asset = Engine.NewPrefab(path);
            else if (systemTypeInstance == typeof(Texture)) asset = new Texture2D(1, 1);
            else if (systemTypeInstance == typeof(AudioClip)) asset = AudioClip.Create(path, 44100, 1, 44100, false);
            else asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = path;
            return assets[(path, systemTypeInstance)] = asset;
        }
        internal static void Clear() => assets.Clear();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Values live in memory only and Save writes nothing, so nothing outlasts the process,
        /// unlike Unity's PlayerPrefs.
        /// </summary>
        public static void Save() { }
        /// <summary>Host side: the saved values, for printing.</summary>
        public static IReadOnlyDictionary<string, object> All => values;
    }

    public static class Application
    {
        public const string DefaultProductName = "Virtual Pet";
        public const string DefaultIdentifier = "com.example.virtualpet";
        /// <summary>The player settings; the host may set them.</summary>
        public static string productName { get; set; } = DefaultProductName;
        public static string identifier { get; set; } = DefaultIdentifier;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Host side: the URL last opened, and whether Quit was called.</summary>
        public static string LastOpenedUrl { get; private set; }
        public static bool HasQuit { get; private set; }

        /// <summary>
        /// Unlike Unity, no browser opens and Quit does not stop the program; both only record the
        /// call and print it.
        /// </summary>
        public static void OpenURL(string url) { LastOpenedUrl = url; Console.WriteLine("[open url] " + url); }
        public static void Quit() { HasQuit = true; Console.WriteLine("[quit]"); }
        internal static void Reset() { LastOpenedUrl = null; HasQuit = false; targetFrameRate = -1; }
    }

    public enum KeyCode { None, Escape, Space, Return, Backspace, Tab, UpArrow, DownArrow, LeftArrow, RightArrow }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        /// <summary>
        /// Unlike Unity, a key stays in the set only until EndFrame clears it, so GetKey does not
        /// report a held key past that frame, and GetKeyDown answers the same as GetKey.
        /// </summary>
        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        /// <summary>Host side: the key goes down (and is held) for the next frame.</summary>
        public static void PressKey(KeyCode key) => down.Add(key);
        /// <summary>Host side: a touch for the next frame.</summary>
        public static void AddTouch(Touch touch) => touches.Add(touch);
        internal static void EndFrame() { down.Clear(); touches.Clear(); }
        internal static void Clear() => EndFrame();
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        /// <summary>
        /// Width and height can be set here; in Unity they are read-only and follow the window.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        internal static void Reset() { orientation = ScreenOrientation.Portrait; width = 1280; height = 720; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>Host side: the last texture drawn, where, and in which colour.</summary>
        public static Texture LastTexture { get; private set; }
        public static Rect LastRect { get; private set; }
        public static Color LastColor { get; private set; }
        /// <summary>
        /// Nothing is drawn; the call is only recorded.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { LastTexture = image; LastRect = position; LastColor = color; }
        internal static void Reset() { color = Color.white; LastTexture = null; LastRect = default; LastColor = default; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Empty: nothing is drawn, where Unity draws the sphere in the scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
}
