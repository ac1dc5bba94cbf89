// Stand-in for Unity's static services: Time, Input (touches, mouse, keys), Screen, Debug,
// PlayerPrefs (in memory), Application (OpenURL and Quit recorded), Resources (the output's
// Resources folder) and the coroutine yield instructions, written from Unity's documented API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static float dt, unscaledDt, scale = 1f;
        /// <summary>
        /// Read during FixedUpdate, this still gives the frame's time. In Unity, Time.time read
        /// there returns Time.fixedTime.
        /// </summary>
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float deltaTime { get { return Runtime.inFixedUpdate ? fixedDeltaTime : dt; } }
        public static float unscaledDeltaTime { get { return unscaledDt; } }
        /// <summary>
        /// There is no smoothing here: this always equals the frame's scaled delta. Unity averages
        /// it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return dt; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get { return scale; }
            set { if (value < 0) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDt = frame;
            dt = frame * scale;
            time += dt;
        }
        internal static void Reset()
        {
            dt = unscaledDt = 0; scale = 1f; time = 0; frameCount = 0; fixedDeltaTime = 0.02f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static Touch[] next;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], nextButtons = new bool[3], down = new bool[3], up = new bool[3];
        static Vector3 nextMouse;

        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        internal static void SetTouches(Touch[] t) { next = t; }
        internal static void SetMouse(Vector3 position, int button, bool? pressed)
        {
            nextMouse = position;
            if (pressed.HasValue) nextButtons[button] = pressed.Value;
        }
        internal static void PressKey(KeyCode key) { nextKeys.Add(key); }

        internal static void BeginFrame()
        {
            current = next ?? new Touch[0];
            next = null;
            keysDown.Clear();
            keysDown.UnionWith(nextKeys);
            nextKeys.Clear();
            mousePosition = nextMouse;
            for (int i = 0; i < 3; i++)
            {
                down[i] = nextButtons[i] && !buttons[i];
                up[i] = !nextButtons[i] && buttons[i];
                buttons[i] = nextButtons[i];
            }
        }
        internal static void Reset()
        {
            current = new Touch[0]; next = null; keysDown.Clear(); nextKeys.Clear();
            for (int i = 0; i < 3; i++) buttons[i] = nextButtons[i] = down[i] = up[i] = false;
            nextMouse = mousePosition = Vector3.zero;
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Width, height and dpi keep these fixed values unless changed internally. Unity reports
        /// the real display.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 800;
        public static float dpi { get; internal set; } = 160f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        internal static void Reset() { width = 1280; height = 800; dpi = 160f; sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line logged since the last reset, for the host to read.</summary>
        public static readonly List<string> lines = new List<string>();

        static void Write(string text, LogType type)
        {
            string line = type == LogType.Log ? text : type + ": " + text;
            lines.Add(line);
            Console.WriteLine(line);
        }
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Write(message?.ToString() ?? "Null", LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, LogType.Exception); }
        // Lines and rays are drawn in the editor's Scene view only; a player draws nothing.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }


    public static class Application
    {
        /// <summary>Addresses asked for with OpenURL; nothing is opened.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        /// <summary>Set when Quit is called; the host decides what that means.</summary>
        public static bool quitRequested { get; internal set; }
        public static void OpenURL(string url) { openedUrls.Add(url); Console.WriteLine("Application.OpenURL " + url); }
        public static void Quit() { quitRequested = true; Console.WriteLine("Application.Quit"); }
        [Obsolete("Use SceneManager.GetActiveScene().name")]
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
        internal static void Reset() { openedUrls.Clear(); quitRequested = false; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] bytes) { data = bytes; }
        public byte[] bytes { get { return data; } }
        public string text { get { return new System.Text.UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
    }

    public class AsyncOperation : YieldInstruction
    {
    }

    public static class Resources
    {
        /// <summary>The folder Load reads: the output's Resources folder.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                // Only a TextAsset can be loaded here, so any type that a TextAsset can't be
                // assigned to gives null. Unity also loads prefabs, textures and other asset
                // kinds.
                if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) continue;
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        /// <summary>
        /// This returns at once and frees nothing, while Unity unloads unused assets. A coroutine
        /// that yields this operation resumes on the next frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal float until;
        internal int frame;
    }
}
