// Stand-in for the Unity engine's value types, services and placeholder assets (UnityEngine, .UI, .EventSystems, .SceneManagement).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        // Approximate, as in Unity.
        public static bool operator ==(Vector3 a, Vector3 b) { Vector3 d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public Vector2 normalized
        {
            get { float m = (float)Math.Sqrt(x * x + y * y); return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(0, 0); }
        }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Holds no components at all, while Unity's identity is the quaternion (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool down, up;
        /// <summary>
        /// The button argument is ignored, so every button reports the same press, unlike Unity,
        /// which tracks each button on its own.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return down; }
        public static bool GetMouseButtonUp(int button) { return up; }
        // Host side: a press or release that the next frame delivers.
        public static void Press(Vector3 screen) { mousePosition = screen; down = true; }
        public static void Release() { up = true; }
    }

    // An orthographic camera on a 720x1280 screen.
    public class Camera
    {
        public static Camera main = new Camera();
        public Vector3 position;
        public float orthographicSize = 5;
        public const float width = 720, height = 1280;
        float Scale { get { return 2 * orthographicSize / height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The result's z is always 0 here, while Unity places the point at the given depth in
            // front of the camera.
            return new Vector3(position.x + (p.x - width / 2) * Scale, position.y + (p.y - height / 2) * Scale, 0);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            return new Vector3((p.x - position.x) / Scale + width / 2, (p.y - position.y) / Scale + height / 2, 0);
        }
        public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * width, p.y * height, p.z); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory for the process, while Unity writes PlayerPrefs to persistent
        /// storage.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Reads text assets from the Resources folder copied beside the build.
    public static class Resources
    {
        /// <summary>
        /// The type argument is ignored and any existing file comes back as a TextAsset; the path
        /// must name the file as stored, while Unity's path leaves the extension off.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedUrls = new List<string>();
        public static bool quit;
        /// <summary>
        /// The URL is only logged and recorded, and Quit only sets a flag; Unity opens the URL and
        /// ends the player.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
            openedUrls.Add(url);
        }
        public static void Quit() { quit = true; }
        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedUrls.Clear();
            quit = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // A real HTTP GET, or a POST of a form's fields, so http_proxy applies; done when constructed.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text;
        public WWW(string url) : this(url, null) { }
        /// <summary>
        /// The request blocks until it ends and any failure leaves text empty, while Unity's WWW
        /// runs in the background and reports failures through its error property.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            try
            {
                text = form == null ? client.GetStringAsync(url).Result
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
                text = "";
            }
        }
        public Texture2D texture { get { return new Texture2D(); } }
        // The answer is a managed string; there is nothing else to release.
        public void Dispose() { }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { fields[fieldName] = value; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj, bool prettyPrint)
        {
            // Public properties are written too, while Unity's JsonUtility serializes fields only.
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    // Placeholder assets and media: they keep their state and render nothing.
    public class Texture2D : Object
    {
        public int width = 80, height = 80;
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = "blank" }; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public string sortingLayerName = "Default";
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public int plays;
        public void Play() { plays++; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public int plays;
        public void Play() { plays++; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    // A load takes effect at the end of the frame.
    public class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.requested = sceneName; }
    }
}
