// Stand-in for the Unity engine: Time, Application, Debug, Input, Screen, PlayerPrefs, Resources, GUI,
// AsyncOperation and the yield instructions. Plain: in-memory, driven by the host.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's static engine classes with state kept in memory for Host to drive and
    /// reset: each frame is a fixed time step, and keys, clicks and scene loads take effect only
    /// through Host.
    /// </summary>
    public static class Time
    {
        /// <summary>Each frame is 1/60 s of game time, times timeScale.</summary>
        public static float timeScale = 1f;
        public static float deltaTime { get { return timeScale / 60f; } }
        /// <summary>
        /// Unity's fixedDeltaTime is a settable step, 0.02 s by default, that timeScale does not
        /// change; this one follows timeScale and the 1/60 s frame.
        /// </summary>
        public static float fixedDeltaTime { get { return timeScale / 60f; } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Reset() { timeScale = 1f; time = 0; frameCount = 0; }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android, WindowsEditor, OSXEditor, LinuxEditor }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }
        /// <summary>Set by the host; a desktop player unless it says otherwise.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) { Host.pendingLoad = name; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation(name);
            Host.asyncLoads.Add(op);
            return op;
        }
    }

    public class AsyncOperation
    {
        readonly string scene;
        internal AsyncOperation(string scene) { this.scene = scene; }
        /// <summary>Rises by a quarter each frame; at 1 the scene loads at the end of that frame.</summary>
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        internal void Advance()
        {
            if (isDone) return;
            // Rises 0.25 per frame, so the fourth frame after LoadLevelAsync sets isDone and
            // queues the load. Unity's progress follows the real loading instead.
            progress = Math.Min(1f, progress + 0.25f);
            if (progress >= 1f) { isDone = true; Host.asyncLoads.Remove(this); Host.pendingLoad = scene; }
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        static void Write(string s)
        {
            Host.log.Add(s);
            if (Host.echo) Console.WriteLine("[log] " + s);
        }
    }

    public enum KeyCode { None, Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, Mouse0, Mouse1 }

    /// <summary>Keys and the mouse as the host sets them for the next frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        internal static void Press(KeyCode k) { pressNext.Add(k); }
        internal static void Release(KeyCode k) { releaseNext.Add(k); }
        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (KeyCode k in pressNext) if (held.Add(k)) down.Add(k);
            foreach (KeyCode k in releaseNext) if (held.Remove(k)) up.Add(k);
            pressNext.Clear(); releaseNext.Clear();
        }
        internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : def; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : def; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        /// <summary>
        /// Does nothing, unlike Unity, which writes the values to disk. Here they stay in memory
        /// and are cleared by Host.Reset.
        /// </summary>
        public static void Save() { }
    }

    /// <summary>Assets by path; the host registers them.</summary>
    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null && !go.isAsset) throw new ArgumentException("register a prefab made with Host.Prefab: " + path);
            assets[path] = asset;
        }
        public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
        internal static void Clear() { assets.Clear(); }
    }

    public static class GUILayout
    {
        public static void Label(string text) { Host.gui.Add(text); }
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static void DrawTexture(Rect r, Texture t) { }
        /// <summary>Draws the button (its text goes on the screen list); true when the host clicked it this frame.</summary>
        public static bool Button(Rect r, string text) { Host.gui.Add("[" + text + "]"); return Host.clickedGui.Contains(text); }
    }
}
