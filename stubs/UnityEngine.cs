// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems and SceneManagement parts):
// game objects and components, the frames, scenes, saved preferences and resources, as far as the
// game calls them. It draws and plays nothing; the Player builds the scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object with its children and components; links inside the copy point into the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = original.Copy(map);
            foreach (var o in map.Values)
                for (var type = o.GetType(); type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(o) is Object linked && map.TryGetValue(linked, out var inCopy)) field.SetValue(o, inCopy);
            copy.name = original.name + "(Clone)";
            Engine.roots.Add(copy);
            Engine.Awake(Engine.Active(copy));
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. In Unity, SetActive calls OnEnable or OnDisable at once and
        /// wakes a behaviour on first activation; here Awake waits for the next Engine.Frame, and
        /// no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent when the object is active; this stub defers it
            // to the next Engine.Frame or Instantiate.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Calls the method of that name, public or not, on each behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A name that no behaviour has does nothing here, while Unity's SendMessage by default
            // logs an error when nothing receives it.
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                behaviour.Call(methodName, value == null ? new object[0] : new[] { value });
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.components = components.Select(c => map[c] = c.Clone()).Cast<Component>().ToList();
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(map).transform).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        internal object Clone() => MemberwiseClone();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Only the parent's offset counts here; Unity also applies the parent's rotation and
            // scale.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Only direct children whose name matches in full are found here; Unity's Transform.Find
        /// also takes a path such as a/b.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
        public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool awoken, started;

        internal object Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName, args.Length);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // Unity counts the delay in game time; here it is rounded to frames at a fixed 60 a
            // second, so 0.5 s becomes 30 frames and 0.001 s becomes 0.
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.frame + Engine.Frames(time), rate = Engine.Frames(repeatRate) });
        }
        public void CancelInvoke(string methodName) { Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName); }
        public void StartCoroutine(string methodName) { Engine.Step(new Engine.Timer { owner = this, routine = (IEnumerator)Call(methodName) }); }
        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>
    /// The frames and the scenes: what the Unity player does between the scripts.
    /// </summary>
    public static class Engine
    {
        public class Timer { public int due, rate; public MonoBehaviour owner; public string method; public IEnumerator routine; }

        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        public static int frame;
        public static string scene;
        internal static string next;
        internal static Action endOfFrame;

        internal static int Frames(float seconds) => (int)Math.Round(seconds * 60);

        internal static void Step(Timer timer)
        {
            timers.Remove(timer);
            if (!timer.routine.MoveNext()) return;
            timer.due = frame + (timer.routine.Current is WaitForSeconds wait ? Frames(wait.seconds) : 1);
            timers.Add(timer);
        }

        /// <summary>
        /// The scene's active objects, parents before their children.
        /// </summary>
        public static IEnumerable<GameObject> Objects() => roots.ToList().SelectMany(Active);
        internal static IEnumerable<GameObject> Active(GameObject o) =>
            o.activeSelf ? o.transform.children.ToList().SelectMany(c => Active(c.gameObject)).Prepend(o) : Enumerable.Empty<GameObject>();

        public static void Load(string name)
        {
            roots.Clear();
            timers.Clear();
            next = null;
            scene = name;
            scenes[name]();
        }

        /// <summary>
        /// Awake runs when a behaviour's object first becomes active.
        /// </summary>
        internal static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (var b in objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                b.Call("Awake");
            }
        }

        public static void Frame()
        {
            // What a Start makes or shows starts in the same frame.
            List<MonoBehaviour> behaviours, starting;
            do
            {
                var objects = Objects().ToList();
                Awake(objects);
                behaviours = objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
                starting = behaviours.Where(b => b.enabled && !b.started).ToList();
                foreach (var b in starting) { b.started = true; b.Call("Start"); }
            } while (starting.Count > 0);
            foreach (var b in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy)) b.Call("Update");
            endOfFrame?.Invoke();
            endOfFrame = null;
            frame++;
            foreach (var timer in timers.Where(t => t.due <= frame).ToList())
            {
                if (timer.routine != null) { Step(timer); continue; }
                timer.owner.Call(timer.method);
                if (timer.rate > 0) timer.due += timer.rate; else timers.Remove(timer);
            }
            if (next != null) { Load(next); Frame(); }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Vector2 { public float x, y; }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        public static Color white => new Color(1, 1, 1);
        /// <summary>
        /// Prints plain numbers such as RGBA(1, 1, 1, 1), where Unity prints three decimals.
        /// </summary>
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Ray { }
    public struct RaycastHit2D { }
    public class SerializeField : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { public string menuName; }
    public class ScriptableObject : Object { }
    public class TextAsset : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class Rigidbody2D : Component { public bool isKinematic; }
    public class Collider : Behaviour { }
    public class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true once set, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        /// <summary>A one-shot sound leaves isPlaying as it is, as in Unity; nothing is heard here.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener { public static float volume = 1; }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ZombieGame");
        /// <summary>
        /// This only logs the URL, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("open URL " + url); }

        /// <summary>A renderer's stand-in: at the end of the frame the screenshot is a blank file of that name.</summary>
        public static void CaptureScreenshot(string filename)
        {
            Engine.endOfFrame += () =>
            {
                Directory.CreateDirectory(persistentDataPath);
                File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
                Debug.Log("screenshot saved " + filename);
            };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
        public static string GetString(string key, string defaultValue) => Prefs.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }
    }

    /// <summary>
    /// Prefabs that the Player registers by name, and objects read from Resources/PATH.json beside
    /// the program, fields by name (a GameObject field names a prefab).
    /// </summary>
    public static class Resources
    {
        public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Converters = { new PrefabByName() } };

        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab as T;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), options) : null;
        }

        class PrefabByName : JsonConverter<GameObject>
        {
            public override GameObject Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions o) => prefabs[reader.GetString()];
            public override void Write(Utf8JsonWriter writer, GameObject value, JsonSerializerOptions o) { writer.WriteStringValue(value.name); }
        }
    }

    /// <summary>
    /// Unity's Android bridge, a device's stand-in: each call is logged with its arguments, and what
    /// it gives back is named after the call.
    /// </summary>
    public class AndroidJavaObject
    {
        readonly string name;
        public AndroidJavaObject(string className) { name = className; }
        public override string ToString() => name;

        public void Call(string methodName, params object[] args) { Call<AndroidJavaObject>(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            var call = name + "." + methodName + "(" + string.Join(", ", args) + ")";
            Debug.Log("Android: " + call);
            return Result<T>(call);
        }
        public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Result<T>(name + "." + fieldName);
        static T Result<T>(string text) => (T)(typeof(T) == typeof(string) ? text : (object)new AndroidJavaObject(text));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.next = sceneName; }
    }
}
