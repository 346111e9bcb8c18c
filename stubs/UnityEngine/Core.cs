// Stand-in for Unity's player services (not Unity itself): Application (scenes by name or build
// index, platform, Quit), Time, Screen, Input fed by the host, PlayerPrefs kept in a JSON file whose
// path is the GAME_PLAYERPREFS environment variable, Debug printing lines, and the few editor-only
// helpers the scripts touch (Gizmos, GUIUtility), which do nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Stands in for Unity's runtime classes on a headless host: scene loads and quitting become
    /// requests to Engine, time advances in fixed steps, and input and preferences come from the
    /// host and a file.
    /// </summary>
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) { Engine.RequestLoad(name); }
        public static void LoadLevel(int index) { Engine.RequestLoad(Engine.SceneName(index)); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Time
    {
        public static float time { get { return Engine.Now; } }
        /// <summary>0 stops the clock: no FixedUpdate or physics, deltaTime 0, timed waits and Invokes hold.</summary>
        public static float timeScale = 1f;
        /// <summary>
        /// Unlike Unity, where deltaTime is the measured frame time, each frame here counts as one
        /// 0.02 s step: 0.02 at timeScale 1, 0 when paused.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool held, down, touch;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host call: hold the mouse, or the first touch when asTouch, at screen pixel x, y.</summary>
        public static void Hold(float x, float y, bool asTouch)
        {
            down = !held;
            held = true;
            touch = asTouch;
            mousePosition = new Vector3(x, y, 0);
        }
        public static void Release() { held = down = false; }
        internal static void EndFrame() { down = false; }

        public static bool GetMouseButton(int button) { return button == 0 && held && !touch; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down && !touch; }
        public static int touchCount { get { return held && touch ? 1 : 0; } }
        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = mousePosition, phase = down ? TouchPhase.Began : TouchPhase.Stationary };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string Path { get { return Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") ?? "playerprefs.json"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != Path)
                {
                    loadedFrom = Path;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        /// <summary>
        /// Unlike Unity, which keeps changes in memory until Save or quit, each set rewrites the
        /// file.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(loadedFrom ?? Path, JsonSerializer.Serialize(Values)); }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host and tests may replace it.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink(message?.ToString() ?? "Null"); }
        public static void LogError(object message) { Sink("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GUIUtility
    {
        public static int hotControl { get; set; }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Enemy" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }
}
