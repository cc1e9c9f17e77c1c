// Stand-in for Unity's runtime services: Time (simulated, a fixed step per frame), Input (set by the
// host for a frame), Screen, Application (platform Android; persistentDataPath from
// STANDIN_DATA_PATH and systemLanguage from STANDIN_LANGUAGE), Debug (to the engine log),
// PlayerPrefs (kept in a file), Resources (text assets from the Resources folder beside the program,
// prefabs from the host), SceneManager (through the host) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static double timeAsDouble { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static float unscaledTime { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Reset() { timeScale = 1; deltaTime = 0; unscaledDeltaTime = 0; timeAsDouble = 0; unscaledTime = 0; frameCount = 0; }
        /// <summary>
        /// Each frame moves by exactly the step the host gives, so timing is repeatable; Unity
        /// measures the real frame time and caps deltaTime at Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step; unscaledTime += step;
            deltaTime = step * timeScale; timeAsDouble += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, Menu = 319, Mouse0 = 323 }

    public static class Input
    {
        static readonly bool[] down = new bool[3], held = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
        public static bool GetMouseButtonDown(int b) { return down[b]; }
        public static bool GetMouseButton(int b) { return held[b]; }
        public static bool GetMouseButtonUp(int b) { return up[b]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>Host side: the pointer goes down, is held or goes up in the next frame.</summary>
        public static void PressMouse(Vector3 position) { mousePosition = position; down[0] = true; held[0] = true; }
        public static void MoveMouse(Vector3 position) { mousePosition = position; }
        public static void ReleaseMouse(Vector3 position) { mousePosition = position; held[0] = false; up[0] = true; }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void EndFrame() { Array.Clear(down, 0, 3); Array.Clear(up, 0, 3); keysDown.Clear(); }
        internal static void Clear() { EndFrame(); Array.Clear(held, 0, 3); mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are a fixed portrait screen held in assignable fields; Unity reports the real
        /// display, and its width, height and dpi cannot be set.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 420f;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic = 19, Indonesian, Italian, Japanese, Korean, Latvian,
        Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai,
        Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever machine runs the program; Unity reports the platform it is
        /// actually running on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static string version = "1.0";
        public static string identifier = "com.example.wordgame";
        /// <summary>The folder for saved data: STANDIN_DATA_PATH, else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("STANDIN_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "wordgame");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/'); } }
        /// <summary>STANDIN_LANGUAGE names a SystemLanguage (English when unset).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                return Enum.TryParse(Environment.GetEnvironmentVariable("STANDIN_LANGUAGE"), true, out lang) ? lang : SystemLanguage.English;
            }
        }
        /// <summary>
        /// Quit only logs and raises the engine's quit flag, and OpenURL only logs; Unity ends the
        /// player and opens the address in the system browser.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.AddLog(prefix + text);
        }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogError(object message, Object context) { Write("error: ", message); }
        public static void LogException(Exception e) { Engine.LogException(e); }
        public static void Assert(bool condition) { if (!condition) Write("assert: ", "Assertion failed"); }
    }

    /// <summary>Kept in persistentDataPath/playerprefs.json, written on every change, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, JsonElement>();
                    if (File.Exists(FilePath))
                        values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? values;
                }
                return values;
            }
        }
        internal static void Reload() { values = null; }
        /// <summary>
        /// Every Set rewrites the whole file at once; Unity keeps changes in memory until Save or a
        /// normal quit.
        /// </summary>
        static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(byte[] data) { this.data = data; }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
    }

    public static class Resources
    {
        /// <summary>Host side: makes the prefabs (and other assets) that the code loads by path.</summary>
        public static Func<string, Type, Object> Provider;
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() { cache.Clear(); }
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            Object result = null;
            // Only Object and TextAsset requests read the folder, and the first file whose name
            // without extension matches becomes a TextAsset, whatever it holds; Unity would load
            // an image or prefab there as its own asset type.
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
                if (file != null) result = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (result == null && Provider != null) result = Provider(path, type);
            if (result != null) cache[key] = result;
            return result;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// These are fixed values, unlike Unity, which reports the device in use.
        /// </summary>
        public static string deviceModel = "Stand-in Android Device";
        public static string operatingSystem = "Android OS 10 / API-29";
        public static int systemMemorySize = 4096;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the host builds the scene, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Debug.Log("LoadScene " + sceneName); Engine.RequestScene(sceneName); }
    }
}
