// Stand-in for Unity's services, assets and platform bridges (UnityEngine): PlayerPrefs in a file, logging,
// WWW over HTTP or file://, JSON, placeholder resources, audio, renderers, and an Android bridge that prints.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        /// <summary>
        /// Both draw methods have empty bodies, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Saved to a file outside the repository, so progress survives a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static readonly string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "KnockDownHit", "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string[] line in (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => l.Split('\t')))
                    {
                        values[line[0]] = line[1] == "i" ? (object)int.Parse(line[2]) : line[2];
                    }
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void SetInt(string key, int value) { Values[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(file);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.Platform; } }
        /// <summary>
        /// The URL is only printed, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
        public static void Quit() { Console.WriteLine("[Application] Quit"); Host.QuitRequested = true; }
    }

    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            Console.WriteLine("[Android] new " + className + "(" + string.Join(", ", args) + ")");
        }

        protected AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("[Android] " + className + "." + fieldName);
            return (T)(typeof(T) == typeof(string) ? (object)(className + "." + fieldName) : new AndroidJavaObject(fieldName));
        }

        /// <summary>
        /// No Java code runs: the call is printed, and the result is this object when T is
        /// AndroidJavaObject and null for other types, unlike Unity, which returns the Java
        /// method's result.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)(typeof(T) == typeof(AndroidJavaObject) ? this : null);
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[Android] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { Console.WriteLine("[Android] class " + className); }
    }

    // A GET over HTTP or file://, done when a coroutine yields it.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        bool done;
        byte[] data;
        string failure;

        public WWW(string url) { this.url = url; }

        internal void Fetch()
        {
            if (done) return;
            done = true;
            try
            {
                data = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e) { failure = e.Message; }
        }

        public string error { get { Fetch(); return failure; } }
        public byte[] bytes { get { Fetch(); return data; } }
        public string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                byte[] png = bytes;
                bool isPng = png != null && png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G';
                return isPng ? new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = url } : new Texture2D(8, 8);
            }
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true }); }
    }

    // No art ships: a resource is a blank placeholder named after its path.
    public static class Resources
    {
        /// <summary>
        /// A missing asset still gives a new object here, unlike Unity, which returns null when
        /// nothing is found at the path.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new() { return new T { name = path }; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, unlike Unity, which clears it when the clip
        /// finishes.
        /// </summary>
        public void Play() { isPlaying = true; Console.WriteLine("[Audio] " + name + " plays"); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class Animator : Behaviour { }

    public class MeshRenderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material sharedMaterial;

        // As in Unity, reading material makes the renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (instance is null || !ReferenceEquals(instance, sharedMaterial)) sharedMaterial = instance = new Material(sharedMaterial ?? new Material());
                return instance;
            }
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public int width { get; }
        public int height { get; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored in this stub, unlike Unity, which uses them to cut the
        /// sprite from the texture and place its origin.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
    }
}
