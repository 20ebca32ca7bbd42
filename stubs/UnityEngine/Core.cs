// Stand-in for the Unity engine's static services: Time, Input, KeyCode, Debug, Application, PlayerPrefs,
// JsonUtility, Resources, Screen, Cursor, Random, Mathf, the inspector attributes and SceneManager.
// Not the engine: only the members that src/ and player/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;

        public static float timeScale = 1f;
        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }

        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            // Unlike Unity, where deltaTime is the measured length of the last frame, here every
            // frame advances by exactly one sixtieth of a second scaled by timeScale.
            deltaTime = Engine.FrameTime * timeScale;
            s_Time += deltaTime;
        }

        internal static void Reset()
        {
            s_Time = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>The host presses one key for one frame.</summary>
    public static class Input
    {
        internal static KeyCode s_Key;

        public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && s_Key == key; }
        public static bool anyKeyDown { get { return s_Key != KeyCode.None; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogError(object message)
        {
            Engine.ErrorCount++;
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Engine.ErrorCount++;
            Console.WriteLine("Exception: " + exception);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Unity makes persistentDataPath a read-only property that on Linux points under
        /// ~/.config/unity3d; this stub has a settable field under ~/.local/share/game instead.
        /// </summary>
        public static string persistentDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");

        public static void Quit() { Engine.QuitRequested = true; }
    }

    /// <summary>Ints and floats; Save writes them to a file in persistentDataPath, read back on first use.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> s_Values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_Values == null)
                {
                    s_Values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return s_Values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? (int)Values[key].GetDouble() : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? (float)Values[key].GetDouble() : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        internal static void Clear() { s_Values = null; }
    }

    /// <summary>Hands on to System.Text.Json with public fields; text that is not JSON throws ArgumentException.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity's JsonUtility, which reads and writes only public or SerializeField fields
        /// and never properties, these options take public fields and public properties and skip
        /// private fields.
        /// </summary>
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, s_Options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        private static readonly Resolution[] s_Resolutions =
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }
        public static Resolution[] resolutions { get { return (Resolution[])s_Resolutions.Clone(); } }

        /// <summary>
        /// Unity applies a resolution change when the current frame ends; this stub applies it at
        /// once.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset() { SetResolution(1920, 1080, true); }

        static Screen() { Reset(); }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>
        /// Unlike Unity, no visible cursor changes and the hotspot and mode are ignored; only the
        /// texture is recorded for the host to read.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Engine.CursorTexture = texture;
        }
    }

    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) { s_Random = new System.Random(seed); }
        public static float value { get { return (float)s_Random.NextDouble(); } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.magnitude > 1f);
                return v;
            }
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The scene loads at the end of the frame; the host registers the builders in build order.</summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
