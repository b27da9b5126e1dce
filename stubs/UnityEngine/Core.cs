// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform) and, in Engine, the host's part: the registered scenes,
// loading, and the frame loop. Unity is not rebuilt; only what the scripts call is here. As in
// the engine, reading a destroyed object's position throws a MissingReferenceException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed && !(o is Component c && c.gameObject.destroyed);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0) Engine.timers.Add(new Engine.Timer { wait = t, action = () => Destroy(obj) });
            else if (obj) Engine.doomed.Add(obj);
        }

        // Makes a GameObject of the same name and tag at that place; components and children are not cloned.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.transform.position = position;
            return clone as T;
        }

        public static Object FindObjectOfType(Type type) =>
            Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent(type)).FirstOrDefault(c => c);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool awake;
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            awake = !Engine.building;
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before != activeInHierarchy && !Engine.building) Activate(this, value);
        }

        // Awake, OnEnable and OnDisable for the scripts whose objects change state.
        internal static void Activate(GameObject o, bool on)
        {
            if (on && !o.awake)
            {
                o.awake = true;
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) Engine.Message(b, "Awake");
            }
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.enabled) continue;
                if (!on) Engine.StopCoroutines(b);
                Engine.Message(b, on ? "OnEnable" : "OnDisable");
            }
            foreach (var child in o.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        /// <summary>
        /// Only an exact name is matched here, so a name containing "/" is never read as a
        /// hierarchy path, as Unity's GameObject.Find would read it; Engine.Find takes paths
        /// instead.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (awake && c is MonoBehaviour b && activeInHierarchy)
            {
                Engine.Message(b, "Awake");
                Engine.Message(b, "OnEnable");
            }
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var found = GetComponent<T>();
            foreach (var child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        // Calls the named method, private ones too, on each script of an active object.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Message(b, methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour b && gameObject.awake && gameObject.activeInHierarchy)
                    Engine.Message(b, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var timer = new Engine.Timer { owner = this, routine = routine };
            if (timer.Step()) Engine.timers.Add(timer);
        }

        public void StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(this, methodName, 0).Invoke(this, null));

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, wait = time, repeat = repeatRate, action = () => Engine.Message(this, methodName) });
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 local;
        /// <summary>
        /// Rotation is not modeled: forward stays (0, 0, 1) until LookAt changes it, whereas Unity
        /// derives it from the rotation.
        /// </summary>
        public Vector3 forward { get; private set; } = new Vector3(0, 0, 1);

        public Vector3 position
        {
            get => gameObject.destroyed ? throw new MissingReferenceException("The Transform of " + name + " has been destroyed.")
                : parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        // Setting the parent keeps the world position, as in the engine.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;

        /// <summary>
        /// Only direct children are searched, by exact name; a path containing "/" finds nothing,
        /// whereas Unity's Transform.Find follows it down the hierarchy.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            var direction = worldPosition - position;
            if (direction.magnitude > 0) forward = direction.normalized;
        }

        public void DetachChildren()
        {
            foreach (var child in children.ToArray()) child.parent = null;
        }
    }

    /// <summary>The host's side of the stand-in: scenes in build order, loading, and running frames.</summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static bool building;
        internal static int pending = -1;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Runs the game for that many seconds of frames, after any load that is waiting.</summary>
        public static void Run(float seconds)
        {
            Load();
            for (int i = 0; i < Math.Round(seconds / FixedStep); i++) Frame();
        }

        /// <summary>An object by its hierarchy path, e.g. "UIElementsCanvas/GameManager", active or not.</summary>
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            var t = objects.FirstOrDefault(o => o.transform.parent == null && o.name == names[0])?.transform;
            foreach (var n in names.Skip(1)) t = t?.FindChild(n);
            return t?.gameObject;
        }

        static void Load()
        {
            if (pending < 0) return;
            // Old objects are only marked destroyed; none of them gets OnDisable or OnDestroy,
            // which Unity sends when unloading a scene.
            foreach (var o in objects) o.destroyed = true;
            objects = new List<GameObject>();
            timers = new List<Timer>();
            var (name, build) = scenes[pending];
            SceneManager.active = new Scene(pending, name);
            pending = -1;
            building = true;
            build();
            building = false;
            foreach (var o in objects.ToArray())
                if (o.transform.parent == null && o.activeSelf) GameObject.Activate(o, true);
        }

        static void Frame()
        {
            var due = timers.ToArray();
            // Each frame is a fixed 0.02 seconds scaled by timeScale and runs FixedUpdate at most
            // once, whereas Unity's Update sees real frame time and FixedUpdate can run several
            // times or not at all in a frame.
            Time.deltaTime = FixedStep * Time.timeScale;
            ForEachScript(b => { if (!b.started) { b.started = true; Message(b, "Start"); } });
            if (Time.timeScale > 0) ForEachScript(b => Message(b, "FixedUpdate"));
            ForEachScript(b => Message(b, "Update"));
            Input.mouseDown = false;
            foreach (var t in due)
            {
                if (t.owner is object && (!t.owner || t.routine != null && !t.owner.gameObject.activeInHierarchy)) timers.Remove(t);
                else if ((t.wait -= Time.deltaTime) <= 0 && timers.Contains(t))
                {
                    if (t.routine != null) { if (!t.Step()) timers.Remove(t); }
                    else
                    {
                        if (t.repeat > 0) t.wait += t.repeat; else timers.Remove(t);
                        t.action();
                    }
                }
            }
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            Load();
        }

        static void ForEachScript(Action<MonoBehaviour> act)
        {
            foreach (var o in objects.ToArray())
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray())
                    if (b && b.isActiveAndEnabled) act(b);
        }

        /// <summary>
        /// Destroying sends no OnDisable or OnDestroy message, unlike Unity.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                g.transform.parent = null;
                objects.Remove(g);
                foreach (var child in g.transform.children.ToArray()) Kill(child.gameObject);
            }
            o.destroyed = true;
        }

        internal static void StopCoroutines(MonoBehaviour b) => timers.RemoveAll(t => t.owner == b && t.routine != null);

        internal static MethodInfo Method(object target, string name, int arguments)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == arguments);
                if (m != null) return m;
            }
            return null;
        }

        // A message takes a method with one parameter for its value, else one with none; a text
        // value is converted to the parameter's type (a button's "true", a number).
        internal static bool Message(MonoBehaviour b, string name, object value = null)
        {
            var m = value == null ? null : Method(b, name, 1);
            if (m == null)
            {
                m = Method(b, name, 0);
                m?.Invoke(b, null);
                return m != null;
            }
            var type = m.GetParameters()[0].ParameterType;
            if (!type.IsInstanceOfType(value)) value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            m.Invoke(b, new[] { value });
            return true;
        }

        internal class Timer
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public Action action;
            public float wait, repeat;

            public bool Step()
            {
                if (!routine.MoveNext()) return false;
                // Only WaitForSeconds sets a wait; any other yielded value, WaitForEndOfFrame
                // among them, resumes on a later frame after Update, whereas Unity resumes
                // WaitForEndOfFrame at the end of the same frame.
                wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                return true;
            }
        }
    }
}
