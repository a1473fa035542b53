// Stand-in for the Unity engine's value types, settings, storage, physics, audio and web types.
// A plain stand-in: it keeps values and logs what would be heard; it renders and simulates nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        /// <summary>
        /// Only the angles are kept, as given; Unity's Euler builds a rotation, and its eulerAngles
        /// read back normalized to 0–360.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
        public static bool Approximately(float a, float b) { return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
        /// <summary>
        /// Max is never returned here, since NextDouble stays below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// This is a plain field that parent does not affect, whereas Unity's position is
        /// world-space and follows the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    /// <summary>
    /// Settings come from environment variables: GAME_DATA_PATH, GAME_CLOUD_PATH, GAME_PLATFORM.
    /// </summary>
    public static class Application
    {
        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static string Home(string folder) { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "conveyor-kick", folder); }

        public static string persistentDataPath { get { return Setting("GAME_DATA_PATH", Home("data")); } }
        internal static string cloudPath { get { return Setting("GAME_CLOUD_PATH", Home("cloud")); } }
        public static RuntimePlatform platform { get { return Setting("GAME_PLATFORM", "Android") == "IPhonePlayer" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android; } }
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Kept as a JSON file in Application.persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Store Values
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Reload() { store = null; }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(store));
        }

        static void Remove(string key)
        {
            Values.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }

        public static bool HasKey(string key) { return Values.ints.ContainsKey(key) || store.floats.ContainsKey(key) || store.strings.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Remove(key); store.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); store.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); store.strings[key] = value; Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped; Unity's attribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    /// <summary>
    /// A bool turning true fires the animation events the scene lists for it, sent with SendMessage.
    /// </summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        public Dictionary<string, string[]> events = new Dictionary<string, string[]>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools.TryGetValue(name, out bool was);
            bools[name] = value;
            if (value && !was && events.TryGetValue(name, out string[] names))
                foreach (string e in names) gameObject.SendMessage(e);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip) { if (!mute) Debug.Log("Sound " + clip.name); }
        public void Stop() { Debug.Log("Sound stopped on " + name); }
    }

    /// <summary>
    /// Fetches file:// and http(s):// URLs when made; a coroutine may yield it for a frame.
    /// </summary>
    public class WWW
    {
        public string error;
        public byte[] bytes = new byte[0];

        /// <summary>
        /// The constructor blocks until the fetch ends, up to ten seconds over HTTP, whereas
        /// Unity's WWW returns at once and loads in the background.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("file://"))
                    bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                else
                    using (var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                        bytes = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Newtonsoft also sets public properties, whereas JsonUtility fills only fields it can
            // serialize.
            JsonConvert.PopulateObject(json, objectToOverwrite, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
        }
    }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        /// <summary>
        /// Throws until Active is set, whereas Unity supplies a default platform.
        /// </summary>
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Placeholder so the GameCenter namespace exists.</summary>
    public class GameCenterPlatform { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Value is not clamped to maxValue, unlike Unity's Slider, which keeps it between minValue
        /// and maxValue.
        /// </summary>
        public float value, maxValue;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
