// Stand-in for the engine's value types and services (UnityEngine): vectors, colours, logging,
// saved values, input, screen, camera, audio and 2D colliders, with the members the scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Quaternion
    {
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> saved = new SortedDictionary<string, int>();

        public static int GetInt(string key) { return saved.TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value) { saved[key] = value; }

        public static bool HasKey(string key) { return saved.ContainsKey(key); }
    }

    public static class Application
    {
        /// <summary>
        /// Only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Input
    {
        // Set by the host as the pointer moves.
        public static Vector3 mousePosition;
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed and assignable, where Unity's are read-only and report the real
        /// display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    // A fixed projection: 100 pixels a world unit, the world origin at the screen's centre.
    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3(Screen.width / 2f + p.x * 100, Screen.height / 2f + p.y * 100, p.z + 10);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play()
        {
            // Stop is the only thing that clears this flag, whereas Unity clears it when the clip
            // ends; no sound plays here.
            isPlaying = true;
            Debug.Log(gameObject.name + " plays sound " + Array.IndexOf(GetComponents<AudioSource>(), this));
        }

        public void Stop() { isPlaying = false; }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    // Stand-in for the engine's bridge to Java on Android: an intent keeps what is put on it, and
    // the current activity's startActivity prints the intent it gets (the share sheet here).
    public class AndroidJavaObject
    {
        protected static readonly Dictionary<string, object> statics = new Dictionary<string, object>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "currentActivity", new AndroidJavaObject("android.app.Activity") },
        };

        readonly string className;
        string action, type;
        readonly List<string> extras = new List<string>();

        public AndroidJavaObject(string className) { this.className = className; }

        public T Call<T>(string methodName, params object[] args)
        {
            // The intent calls only record their arguments, and any method returns the object
            // itself cast to T, where the real bridge calls into Java.
            if (methodName == "setAction") action = (string)args[0];
            else if (methodName == "setType") type = (string)args[0];
            else if (methodName == "putExtra") extras.Add(args[0] + "=" + args[1]);
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return "Intent { action=" + action + " type=" + type + " extras={" + string.Join(", ", extras) + "} }";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) { return (T)statics[fieldName]; }
    }
}
