// Stand-in for the Unity engine: saved settings, input, screen, application, time, logging, sound,
// sprites, colliders and the Android bridge, each in its plainest working form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in memory; saved to the file the host names, so a later start reads it back.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Imitates Unity's runtime services with values the host sets or reads. PlayerPrefs lives
        /// in memory and goes to a JSON file on Save, and input and time advance only as the host
        /// drives them. Sound, screen drawing and Android calls only keep state or write log lines.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static IEnumerable<KeyValuePair<string, object>> All { get { return values.OrderBy(p => p.Key, StringComparer.Ordinal); } }

        /// <summary>Names the file and reads what an earlier start saved there.</summary>
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path))
            {
                return;
            }
            foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject())
            {
                values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
            }
        }

        public static void Save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(values));
            }
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Fed by the host: the mouse (left button) and keys; no touches on this device.</summary>
    public static class Input
    {
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

        public static void SetMouse(bool pressed, Vector3 position)
        {
            held = pressed;
            mousePosition = position;
        }

        /// <summary>The key counts as released during the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { pending.Add(key); }

        internal static void BeginFrame()
        {
            released.UnionWith(pending);
            pending.Clear();
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            released.Clear();
        }

        internal static void Clear()
        {
            held = wasHeld = false;
            pending.Clear();
            released.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields here; Unity's Screen.width and height are read-only and report
        /// the actual display.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum SystemLanguage { English, Russian }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static SystemLanguage systemLanguage = (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ru") ? SystemLanguage.Russian : SystemLanguage.English;
        public static bool isEditor = false;
        /// <summary>The device's network state; the host switches it.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static event Action quitting;

        public static void Quit()
        {
            // Only logs and raises quitting; Unity's player would also exit.
            Debug.Log("Application.Quit");
            quitting?.Invoke();
        }

        public static void OpenURL(string url)
        {
            // Only logs the address; Unity opens it.
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class GUI
    {
        /// <summary>
        /// Draws nothing, and Button never reports a click, unlike Unity's immediate-mode GUI.
        /// </summary>
        public static void Box(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return EngineLoop.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>A screen-space overlay: screen and world points are the same.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays its clip for the clip's length in game time.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, loop;
        public float volume = 1;
        float endTime = -1;

        public bool isPlaying { get { return clip != null && endTime >= 0 && (loop || Time.time < endTime); } }
        public void Play() { endTime = Time.time + (clip != null ? clip.length : 0); }
        public void Stop() { endTime = -1; }
    }

    public class Sprite : Object
    {
        public Bounds bounds;

        public Sprite(string name, Bounds bounds)
        {
            this.name = name;
            this.bounds = bounds;
        }
    }

    public enum SpriteAlignment { Center, TopLeft, TopCenter, TopRight, LeftCenter, RightCenter, BottomLeft, BottomCenter, BottomRight, Custom }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        /// <summary>The sprite's box, scaled and placed where the object stands.</summary>
        public Bounds bounds
        {
            get
            {
                // Uses only the object's own localScale and world position. Unity's world-space
                // bounds would also account for rotation and parent scale.
                Vector3 s = transform.localScale, size = sprite.bounds.size;
                return new Bounds(transform.position + sprite.bounds.center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class TerrainData
    {
        public Vector3 size;
    }

    public class Terrain : Component
    {
        public TerrainData terrainData = new TerrainData();
    }

    public class Animator : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size;
        public Vector2 offset;

        /// <summary>Added beside a sprite, it fits the sprite: its offset is the sprite's centre from its pivot.</summary>
        internal override void Attached()
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null)
            {
                size = renderer.sprite.bounds.size;
                offset = renderer.sprite.bounds.center;
            }
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector2 a = (Vector2)transform.position + offset, b = (Vector2)other.transform.position + other.offset;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    /// <summary>The Android bridge: a stand-in activity that prints each call and answers a field read with its default.</summary>
    public class AndroidJavaObject
    {
        readonly string javaName;

        public AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        public T Get<T>(string field)
        {
            Debug.Log("[android] " + javaName + "." + field + " read");
            return default(T);
        }

        public void Call(string method, params object[] args)
        {
            Debug.Log("[android] " + javaName + "." + method + "(" + string.Join(", ", args) + ")");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) : base(className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string field)
        {
            // Only a field read as AndroidJavaObject gives an object, named after the class and
            // field, and any other type gives its default. Unity reads the Java field instead.
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default(T);
        }
    }
}
