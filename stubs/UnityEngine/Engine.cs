// Stand-in for the Unity engine: objects, components, messages, the frame loop and scene loading.
// A plain stand-in that runs the scripts; it renders and simulates nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Live(o) != null; }
        static Object Live(Object o) { return o is null || o.destroyed ? null : o; }
        /// <summary>
        /// Equals stays reference equality, so a destroyed object's Equals(null) is false while ==
        /// null is true. In Unity, Equals follows the same destroyed-counts-as-null rule as ==.
        /// </summary>
        public override bool Equals(object o) { return base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only the GameObject overload exists here. The clone gets no children, and every
        /// component field is copied shallowly, so a list or array is shared with the original.
        /// Unity clones the whole hierarchy and copies serialized fields, giving the clone its own
        /// lists and arrays.
        /// </summary>
        public static GameObject Instantiate(GameObject original) { return original.Clone(); }
        public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add(Tuple.Create(obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj) { (obj as GameObject ?? ((Component)obj).gameObject).kept = true; }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, prefab;
        bool active = true;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform = new Transform { gameObject = this };
            if (!prefab)
                Engine.Register(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (prefab || destroyed || Engine.built != null) return;
            if (value)
            {
                Engine.Wake(this);
                return;
            }
            foreach (var c in components.ToList())
                if (c.awoken) Engine.Send(c, "OnDisable");
            Engine.coroutines.RemoveAll(r => r.owner.gameObject == this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            if (c is Transform t)
            {
                transform = t;
                return c;
            }
            components.Add(c);
            if (!prefab && Engine.built == null && active)
                Engine.WakeOne(c);
            return c;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

        public Component GetComponent(Type type)
        {
            if (type.IsInstanceOfType(transform)) return transform;
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>
        /// The message goes to every component, even on an inactive object or a script that has not
        /// been awoken, and a method that no component has is silently ignored. Unity skips
        /// inactive objects and, by default, logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToList())
                if (value == null) Engine.Send(c, methodName); else Engine.Send(c, methodName, value);
        }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        /// <summary>
        /// Any tag string is accepted here, and a tag that no object has gives null. Unity throws
        /// for a tag that is not defined in the tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy); }

        // Instantiate: the clone gets copies of the components' fields, references to the original
        // object or its components point at the clone's, and it is awoken at once.
        internal GameObject Clone()
        {
            var clone = new GameObject(name + "(Clone)", false) { tag = tag, layer = layer, active = active };
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            clone.transform.localScale = transform.localScale;
            foreach (var c in components)
            {
                var copy = (Component)c.Copy();
                copy.gameObject = clone;
                copy.awoken = false;
                clone.components.Add(copy);
            }
            foreach (var copy in clone.components)
                for (var type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(copy);
                        if (ReferenceEquals(v, this)) f.SetValue(copy, clone);
                        else if (v is Component vc && vc.gameObject == this)
                            f.SetValue(copy, clone.GetComponent(vc.GetType()));
                    }
            if (active && Engine.built == null)
                Engine.Wake(clone);
            return clone;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        internal object Copy() { return MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.invokes.Add(Tuple.Create(this, methodName, Time.time + time)); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.Item1 == this && i.Item2 == methodName); }
        /// <summary>
        /// Here the coroutine starts, and keeps advancing each frame, even if the object is
        /// inactive. Unity refuses to start a coroutine on an inactive object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { Engine.coroutines.Remove(routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeTime;
        internal int resumeFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's loop, for the start program and the tests: scene builders by name, frames, reset.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool QuitRequested;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> built;
        internal static readonly List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
        internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static string activeScene = "", pendingScene;
        static float fixedTime;

        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        public static void Reset()
        {
            foreach (var o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            activeScene = "";
            pendingScene = null;
            QuitRequested = false;
            Time.timeScale = 1f;
            Time.time = fixedTime = 0f;
            PlayerPrefs.Reload();
            PlayGamesPlatform.Instance = null;
            PlayGamesPlatform.signInFails = false;
            StandInStore.approvePurchases = false;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Step();
        }

        /// <summary>
        /// One frame: pending Starts, the input (as the event system's update would), FixedUpdate,
        /// Update, due Invokes and coroutines, then destroys and a pending scene load.
        /// </summary>
        public static void Step(Action input = null)
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = Behaviours();
            foreach (var b in live)
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            input?.Invoke();
            for (; fixedTime + FrameTime <= Time.time; fixedTime += FrameTime)
                foreach (var b in live.Where(Alive)) Send(b, "FixedUpdate");
            foreach (var b in live.Where(Alive)) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.Item3 <= Time.time).ToList())
                if (invokes.Remove(i) && i.Item1) Send(i.Item1, i.Item2);
            foreach (var c in coroutines.Where(c => c.resumeFrame <= Time.frameCount && c.resumeTime <= Time.time).ToList())
                if (coroutines.Contains(c)) Advance(c);
            DestroyDue();
            if (pendingScene != null)
            {
                LoadNow();
                DestroyDue();
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
        }

        static bool Alive(MonoBehaviour b) { return b && b.gameObject.activeInHierarchy; }

        internal static void Register(GameObject o)
        {
            objects.Add(o);
            built?.Add(o);
        }

        internal static void Wake(GameObject o)
        {
            foreach (var c in o.components.ToList())
                WakeOne(c);
        }

        internal static void WakeOne(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c && c.gameObject.activeSelf) Send(c, "OnEnable");
        }

        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> messages = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

        // A message is found by name at any access level, on the script's class or a base class.
        internal static void Send(Component c, string method, params object[] args)
        {
            var key = Tuple.Create(c.GetType(), method, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo m))
                for (var type = c.GetType(); type != null && m == null; type = type.BaseType)
                    messages[key] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        // Runs a coroutine to its next yield: null or WWW wait a frame, WaitForSeconds waits in
        // scaled time, a nested IEnumerator runs inside it.
        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Console.Error.WriteLine(e); break; }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.resumeFrame = Time.frameCount + 1;
                c.resumeTime = Time.time + ((top.Current as WaitForSeconds)?.seconds ?? 0f);
                return;
            }
            coroutines.Remove(c);
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => d.Item2 <= Time.time).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Item1);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = (Component)o;
                if (c.awoken && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                return;
            }
            foreach (var child in objects.Where(x => x.transform.parent == go.transform).ToList())
                DestroyNow(child);
            foreach (var c in go.components.ToList())
            {
                if (c.awoken && go.activeInHierarchy) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
            coroutines.RemoveAll(r => r.owner.gameObject == go);
            invokes.RemoveAll(i => i.Item1.gameObject == go);
        }

        static bool Kept(GameObject o) { return o.kept || (o.transform.parent != null && Kept(o.transform.parent.gameObject)); }

        // Loads the pending scene: every object not kept is destroyed, the builder sets the new
        // scene's objects and fields, then they are awoken.
        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (var o in objects.Where(o => !Kept(o)).ToList())
                DestroyNow(o);
            activeScene = name;
            built = new List<GameObject>();
            Scenes[name]();
            var list = built;
            built = null;
            foreach (var o in list.Where(o => o.activeSelf && !o.destroyed))
                Wake(o);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
