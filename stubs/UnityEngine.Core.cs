// Stand-in for the Unity engine (UnityEngine): the plain value types, time, input, screen, camera,
// application, preferences, JSON, audio and social members that the game's scripts call. Not the
// engine; what it does is logged through Engine.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 position { get { return new Vector2(x, y); } }
        public Vector2 size { get { return new Vector2(width, height); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color();
            // Only a seven-character #RRGGBB string parses here; Unity also accepts #RGB, #RGBA,
            // #RRGGBBAA and colour names such as red.
            if (htmlString == null || htmlString.Length != 7 || htmlString[0] != '#'
                || !int.TryParse(htmlString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int rgb))
                return false;
            color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1);
            return true;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Random
    {
        // Seeded anew at each launch, as in Unity; Engine.Reset seeds it with 0, so that tests repeat.
        internal static System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) { return generator.Next(minInclusive, maxExclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive); }
    }

    public static class Time
    {
        /// <summary>
        /// Always the fixed frame step of 0.05 seconds, where Unity reports each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static int touchCount { get { return Engine.touches.Length; } }
        public static Touch GetTouch(int index) { return Engine.touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return Engine.keyUp == key; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at a 1080 by 1920 portrait screen at 320 dpi, where Unity reports the device's
        /// values.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 320; } }
        // A notch takes the top 80 pixels.
        public static Rect safeArea { get { return new Rect(0, 0, 1080, 1840); } }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // Takes the first enabled camera on an active object, in creation order and
                // ignoring tags, where Unity picks an enabled camera tagged MainCamera.
                foreach (GameObject o in Engine.Objects)
                {
                    var camera = o.GetComponent<Camera>();
                    if (camera != null && camera.enabled && o.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public enum SystemLanguage { English = 1, Japanese, Korean, Unknown }

    public static class Application
    {
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Any language other than Japanese, Korean or English gives Unknown, where Unity
                // has a value for many more.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) { Engine.Log("Open URL: " + url); }

        public static void Quit()
        {
            Engine.Log("Application quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Handheld
    {
        public static void Vibrate() { Engine.Log("Vibrate"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log("Debug: " + message); }
    }

    /// <summary>
    /// Kept in memory; when the host names a file, they are loaded from it and Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        public class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string file;

        public static void UseFile(string path)
        {
            file = path;
            store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), JsonUtility.options) : new Store();
        }

        internal static void Reset()
        {
            store = new Store();
            file = null;
        }

        public static int GetInt(string key, int defaultValue) { return store.ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { store.strings.Remove(key); store.ints[key] = value; }
        public static string GetString(string key, string defaultValue) { return store.strings.TryGetValue(key, out string value) ? value : defaultValue; }
        public static void SetString(string key, string value) { store.ints.Remove(key); store.strings[key] = value; }
        public static void DeleteKey(string key) { store.ints.Remove(key); store.strings.Remove(key); }

        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(store, JsonUtility.options));
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>As Unity's serializer: a missing string reads "" and a missing array an empty one.</summary>
        public static T FromJson<T>(string json)
        {
            T result = JsonSerializer.Deserialize<T>(json, options);
            Fill(result);
            return result;
        }

        static void Fill(object item)
        {
            foreach (FieldInfo f in item.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                // Only string and array fields are filled; a missing nested object field stays
                // null, where Unity's serializer creates it.
                if (f.FieldType == typeof(string) && f.GetValue(item) == null) f.SetValue(item, "");
                if (!f.FieldType.IsArray) continue;
                var array = (Array)f.GetValue(item) ?? Array.CreateInstance(f.FieldType.GetElementType(), 0);
                f.SetValue(item, array);
                foreach (object element in array)
                    if (element != null && !(element is string)) Fill(element);
            }
        }
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        public float length;
    }

    /// <summary>Plays nothing: an audible Play logs the clip's name, which plays for its length.</summary>
    public sealed class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public bool mute;
        public AudioClip clip;
        double until = -1;

        public bool isPlaying { get { return Engine.clock < until; } }

        public void Play()
        {
            if (!enabled || clip == null) return;
            // Counts as playing for the clip's full length whatever the pitch, which Unity's
            // playback would scale.
            until = Engine.clock + clip.length;
            if (!mute) Engine.Log("Sound: " + clip.name);
        }

        public void Stop() { until = -1; }
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// Throws when no platform was activated, since Active starts null here, where Unity
        /// supplies a default platform.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}
