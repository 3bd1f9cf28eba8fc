// Stand-in for the Unity engine: value types, assets, settings, preferences and resources, with
// only the members the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }
        /// <summary>
        /// The angles are kept as given, with no rotation maths. Unity reads eulerAngles back
        /// normalised to the range 0 to 360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    // Components are kept as given, unclamped, as in Unity.
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
        public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Font : Object { public Font(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string name, string text) { this.name = name; this.text = text; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; false for anything that is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            // Only PNG data is read, and only the size is taken, not the pixels. Unity's LoadImage
            // also accepts JPG, which gives false here.
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) { return false; }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public override string ToString() { return width + "x" + height; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool paused;

        public void Play() { paused = false; Engine.Write("music " + Name(clip)); }
        public void Stop() { Engine.Write("music stop"); }
        public void Pause() { paused = true; Engine.Write("music pause"); }
        public void UnPause() { if (paused) { paused = false; Engine.Write("music resume"); } }

        public void PlayOneShot(AudioClip sound)
        {
            if (sound == null) { Engine.Error("PlayOneShot was called with a null AudioClip."); return; }
            Engine.Write("sound " + sound.name);
        }

        static string Name(Object o) { return o == null ? "none" : o.name; }
    }

    public class Collider2D : Behaviour { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This is one fixed camera that is never null. Unity's Camera.main finds the enabled
        /// camera tagged MainCamera and can give null.
        /// </summary>
        public static Camera main { get; } = new Camera();

        // The canvas and the world share one space here.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    /// <summary>
    /// The class is empty here, so none of Unity's Random members, such as Range, exist.
    /// </summary>
    public static class Random { }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    public enum SystemLanguage { English, Japanese, ChineseSimplified, ChineseTraditional, Korean, French, German, Spanish, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { Android, IPhonePlayer }

    /// <summary>
    /// Settings from the environment: SYSTEM_LANGUAGE (a SystemLanguage name, English when unset),
    /// INTERNET (none for offline) and RUNTIME_PLATFORM (Android when unset, or IPhonePlayer).
    /// Tests may set them.
    /// </summary>
    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static RuntimePlatform platform { get; set; }

        static Application() { ReadSettings(); }

        internal static void ReadSettings()
        {
            SystemLanguage language;
            systemLanguage = Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), true, out language)
                ? language : SystemLanguage.English;
            internetReachability = Environment.GetEnvironmentVariable("INTERNET") == "none"
                ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            RuntimePlatform runtime;
            platform = Enum.TryParse(Environment.GetEnvironmentVariable("RUNTIME_PLATFORM"), true, out runtime)
                ? runtime : RuntimePlatform.Android;
        }

        public static void OpenURL(string url) { Engine.Write("url " + url); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Engine.Write("pref " + key + " = " + value);
        }

        public static void DeleteAll()
        {
            ints.Clear();
            Engine.Write("prefs deleted");
        }

        internal static void Clear() { ints.Clear(); }
    }

    /// <summary>
    /// Loads from the Resources folder beside the build: a .txt file is a TextAsset, any other file
    /// a Sprite or an AudioClip named after it; null when there is none, as in Unity.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        static Object Load(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) { return null; }
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
            if (file == null) { return null; }
            if (Path.GetExtension(file) == ".txt") { return new TextAsset(stem, File.ReadAllText(file)); }
            // Apart from .txt, the extension decides nothing: another file becomes an AudioClip
            // when that type is asked for and a Sprite otherwise, so Load<TextAsset> on an image
            // gives null. Unity returns each asset as its own imported type.
            if (type == typeof(AudioClip)) { return new AudioClip(stem); }
            return new Sprite(stem);
        }
    }
}
