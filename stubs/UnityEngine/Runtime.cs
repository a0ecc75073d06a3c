// Stand-in for the Unity engine: the player's runtime services (Time, Debug, Input, Screen, Application,
// PlayerPrefs, SystemInfo, quality and render settings). Nothing is drawn: the drawing calls do nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Game time advances by a fixed step a frame (EngineHost.FrameTime); realtimeSinceStartup is the
    /// unscaled sum of the steps, so runs repeat exactly.</summary>
    public static class Time
    {
        static float scale = 1;

        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0, value); }
        }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * scale;
            unscaledDeltaTime = step;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
            scale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    /// <summary>Writes to EngineHost.Output (standard output by default).</summary>
    public static class Debug
    {
        public static void Log(object message) { EngineHost.Output.WriteLine(message ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Output.WriteLine("Warning: " + (message ?? "Null")); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Output.WriteLine("Error: " + (message ?? "Null")); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { EngineHost.Output.WriteLine("Exception: " + exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    /// <summary>The project's layers: Unity's built-in ones, then each new name takes the next free user layer
    /// (8-31) the first time it is asked for, so a name always maps to the same number.</summary>
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            lock (names)
            {
                int i = names.IndexOf(layerName);
                // Unity returns -1 for a name no layer has, but here a new name claims the next
                // free slot; -1 comes only for null or once all 32 slots are taken, and an empty
                // name matches the unnamed slot 3.
                if (i < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32)
                {
                    names.Add(layerName);
                    i = names.Count - 1;
                }
                return i;
            }
        }

        public static string LayerToName(int layer) { lock (names) return layer >= 0 && layer < names.Count ? names[layer] : ""; }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Security
    {
        /// <summary>
        /// Always returns true without contacting the host, while Unity fetches the policy and
        /// returns false when that fails.
        /// </summary>
        public static bool PrefetchSocketPolicy(string ip, int atPort) { return true; }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        KeypadEnter = 271
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
    }

    /// <summary>Mouse, keys and the one touch the mouse stands for (while pressed, and in the frame it is
    /// released), fed by EngineHost.Mouse/Key. One press or release takes effect a frame, so a press and a
    /// release fed together span two frames.</summary>
    public static class Input
    {
        struct Event
        {
            internal Vector3? position;
            internal bool? down;
            internal KeyCode? key;
        }

        static readonly Queue<Event> queue = new Queue<Event>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static bool mouse, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2, which Unity reports, always read
        /// false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static int touchCount { get { return mouse || mouseUp ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount)
                throw new ArgumentException("Index out of bounds.");
            return new Touch { position = mousePosition };
        }

        internal static void Feed(Vector3? position, bool? down, KeyCode? key)
        {
            lock (queue)
                queue.Enqueue(new Event { position = position, down = down, key = key });
        }

        internal static void NextFrame()
        {
            mouseDown = mouseUp = false;
            pressed.Clear();
            lock (queue)
                while (queue.Count > 0)
                {
                    Event e = queue.Dequeue();
                    if (e.position.HasValue)
                        mousePosition = e.position.Value;
                    if (e.key.HasValue)
                    {
                        if (e.down.Value && held.Add(e.key.Value))
                            pressed.Add(e.key.Value);
                        else if (!e.down.Value)
                            held.Remove(e.key.Value);
                    }
                    else if (e.down.HasValue && e.down.Value != mouse)
                    {
                        mouse = e.down.Value;
                        mouseDown = mouse;
                        mouseUp = !mouse;
                    }
                    if (e.down.HasValue)
                        break;
                }
        }

        internal static void Reset()
        {
            lock (queue)
                queue.Clear();
            held.Clear();
            pressed.Clear();
            mouse = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280x720 whatever the window, where Unity reports the real screen or window
        /// size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        WP8Player
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        internal static string level = "";

        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Fixed values: a Windows player on every OS, always playing and always reachable over a
        /// LAN, whereas Unity reports the real platform, the edit-mode state and the network.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static bool webSecurityEnabled { get { return false; } }

        public static string loadedLevelName { get { return level; } }
        public static bool isLoadingLevel { get { return EngineHost.pendingScene != null; } }

        /// <summary>Loads the scene at the end of this frame (see EngineHost.LoadScene).</summary>
        public static void LoadLevel(string name) { EngineHost.pendingScene = name; }

        /// <summary>Ends the host's loop after this frame.</summary>
        public static void Quit() { EngineHost.QuitRequested = true; }

        public static void CancelQuit() { EngineHost.QuitRequested = false; }

        /// <summary>
        /// Only logs the address; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        /// <summary>Nothing is drawn, so there is no picture to save: the file is not written.</summary>
        public static void CaptureScreenshot(string filename) { Debug.LogWarning("Application.CaptureScreenshot: no screen to capture"); }
    }

    /// <summary>Saved as JSON in persistentDataPath/PlayerPrefs.json on Save() and when the host quits.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;

        static string File { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, JsonElement>();
                return prefs;
            }
        }

        internal static void Reload() { prefs = null; }

        static void Set(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { Prefs.Remove(key); }

        public static void Save()
        {
            if (prefs == null)
                return;
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// Returns the OS description rather than a hardware model as Unity does.
        /// </summary>
        public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        /// <summary>
        /// Fixed as "None" and 0, unlike Unity, which reports the real graphics device's name and
        /// memory.
        /// </summary>
        public static string graphicsDeviceName { get { return "None"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only stored: nothing renders, so unlike Unity, changing vSync, fog or ambient light has
        /// no effect.
        /// </summary>
        public static int vSyncCount { get; set; } = 1;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color ambientLight { get; set; }
    }

    public static class TouchScreenKeyboard
    {
        public static bool visible { get { return false; } }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }

    public static class Gizmos
    {
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
