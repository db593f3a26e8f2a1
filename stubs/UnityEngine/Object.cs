// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// components live on game objects, get their messages by name from Engine, and compare equal to
// null once destroyed, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : base.Equals(o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only game objects are accepted: a component passed here fails the cast and throws
        /// InvalidCastException, where Unity would remove just that component. As in Unity, the
        /// object goes at the end of the frame, after updates and coroutines.
        /// </summary>
        public static void Destroy(Object o) { Engine.Destroy((GameObject)o); }
        /// <summary>
        /// A component passed here throws InvalidCastException, where Unity keeps that component's
        /// game object.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { ((GameObject)o).kept = true; }
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
        public static GameObject Instantiate(GameObject original, Transform parent = null) { return Engine.Copy(original, parent, null); }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Engine.Copy(original, null, t => { t.position = position; t.rotation = rotation; });
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, prefab, awake;
        bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            awake = !Engine.building;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Live.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Switching an object off sends no OnDisable here, unlike Unity. Only a change from
        /// inactive to active in the hierarchy wakes it.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Wake(this);
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (awake && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string path)
        {
            return Engine.Live.FirstOrDefault(g => g.activeInHierarchy && ("/" + g.transform.Path()).EndsWith("/" + path));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() != null) return t.GetComponent<T>();
            return default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field: setting it sends no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, where Unity returns a Coroutine that can be yielded or stopped.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class ScriptableObject : Object { }

    /// <summary>Runs the scene: messages, frames, coroutines, deferred destroys and scene loads.
    /// The host (the example, the tests) registers scene builders and drives the frames.</summary>
    public static class Engine
    {
        internal static List<GameObject> Live = new List<GameObject>();
        static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        static readonly Dictionary<IEnumerator, double> resumeAt = new Dictionary<IEnumerator, double>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pendingScene;
        internal static double time;
        internal static float deltaTime;
        internal static KeyCode? key;
        internal static bool building;
        public static bool Quit;
        public static string Scene = "";
        public static readonly List<string> Output = new List<string>();

        public static void Print(string line) { Output.Add(line); Console.WriteLine(line); }
        public static void Register(string scene, Action build) { builders[scene] = build; }

        /// <summary>Destroys every object (OnDestroy) and forgets time, prefs, input and output.</summary>
        public static void Reset()
        {
            foreach (GameObject g in Live.Where(g => g.transform.parent == null).ToList()) Kill(g);
            routines.Clear(); resumeAt.Clear(); doomed.Clear(); Output.Clear();
            PlayerPrefs.DeleteAll();
            pendingScene = null; time = 0; key = null; Quit = false; Scene = "";
        }

        /// <summary>Marks a hierarchy as a prefab: kept out of the scene, never woken or found.</summary>
        public static void Prefab(GameObject g)
        {
            g.prefab = true;
            Live.Remove(g);
            foreach (Transform child in g.transform.children) Prefab(child.gameObject);
        }

        public static void LoadScene(string scene) { pendingScene = scene; }

        public static void Key(KeyCode code) { key = code; Frame(); key = null; }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 30); i < n && !Quit; i++) Frame();
        }

        public static void Frame()
        {
            deltaTime = 1f / 30;
            time += deltaTime;
            List<Component> all = Live.SelectMany(g => g.components.ToList()).ToList();
            foreach (Component c in all.Where(c => !c.started && Running(c)))
            {
                c.started = true;
                Send(c, "Start");
            }
            foreach (Component c in all.Where(c => c.started && Running(c))) Send(c, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToList())
                if (r.Key == null) routines.Remove(r);
                else if (resumeAt[r.Value] <= time + 1e-6) Step(r.Key, r.Value);
            foreach (GameObject g in doomed.ToList()) Kill(g);
            doomed.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject g in Live.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
                Scene = scene;
                Print("scene: " + scene);
                List<GameObject> before = Live.ToList();
                building = true;
                try { builders[scene](); } finally { building = false; }
                List<GameObject> built = Live.Except(before).ToList();
                foreach (GameObject g in built) g.awake = true;
                foreach (GameObject g in built)
                    foreach (Component c in g.components.ToList()) if (!c.awoken && g.activeInHierarchy) Wake(c);
            }
        }

        static bool Running(Component c)
        {
            return !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            Step(owner, routine);
        }

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); more = false; }
            if (!more) { routines.RemoveAll(r => r.Value == routine); resumeAt.Remove(routine); return; }
            // Any yielded value other than WaitForSeconds, a nested IEnumerator included, just
            // waits one frame here. Unity runs a yielded IEnumerator and waits for it to finish.
            resumeAt[routine] = time + (routine.Current is WaitForSeconds w ? w.seconds : 0.001);
        }

        internal static void Wake(GameObject g)
        {
            if (!g.awake || g.prefab) return;
            foreach (Component c in g.components.ToList()) Wake(c);
            foreach (Transform child in g.transform.children.ToList()) if (child.gameObject.activeInHierarchy) Wake(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        internal static void Destroy(GameObject g)
        {
            if (g != null && !doomed.Contains(g)) doomed.Add(g);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            // Here no OnDisable comes before OnDestroy, unlike Unity.
            foreach (Component c in g.components) if (c.awoken) Send(c, "OnDestroy");
            MarkDestroyed(g);
            g.transform.parent?.children.Remove(g.transform);
            Live.Remove(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static void Send(Component c, string message)
        {
            string id = c.GetType().FullName + "." + message;
            if (!methods.TryGetValue(id, out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[id] = m;
            }
            try { m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
        }

        /// <summary>Copies a hierarchy, each component field by field, with references inside the copy
        /// pointing into the copy, and wakes the copy before returning it.</summary>
        internal static GameObject Copy(GameObject original, Transform parent, Action<Transform> place)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, parent, map);
            copy.name = original.name + "(Clone)";
            place?.Invoke(copy.transform);
            // Every instance field is copied, private and [NonSerialized] ones too, and Lists and
            // plain class instances stay shared with the original. Unity's Instantiate copies only
            // serialized data and duplicates those.
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform))
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            Wake(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.awake = false;
            copy.layer = original.layer;
            copy.SetActive(original.activeSelf);
            Transform from = original.transform, to = copy.transform;
            to.SetParent(parent, false);
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            map[original] = copy;
            map[from] = to;
            foreach (Component c in original.components.Where(c => !(c is Transform))) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in from.children) Clone(child.gameObject, to, map);
            copy.awake = true;
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Events.UnityEventBase e) return e.Copy();
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
