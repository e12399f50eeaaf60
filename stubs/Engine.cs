// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and the player loop.
// Not Unity: no rendering or sound. Written from how this project's scripts call it; rotations and
// scales are not composed through parents. Engine is the host's handle, not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public override string ToString() => name;

        // Unity's null rule: a destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        /// <summary>
        /// Only a GameObject can be cloned here; a component original fails the cast. Unity also
        /// accepts a component, copying its GameObject and returning the matching component of the
        /// copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original, parent);
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Engine.Attach(this, transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating sends nothing here, unlike Unity, which calls OnDisable on the object's
            // enabled behaviours.
            if (value) Engine.Activate(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = Engine.Attach(this, new T());
            Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void SendMessage(string method, params object[] args)
        {
            foreach (var c in components.ToArray()) if (c is MonoBehaviour) Engine.Send(c, method, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void OnActivate() { }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            // Disabling sends nothing in this stub, while Unity calls OnDisable on the behaviour.
            set { if (m_Enabled == value) return; m_Enabled = value; if (value) Engine.Activate(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void OnActivate()
        {
            if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
        }

        public void Invoke(string methodName, float time) => Engine.Schedule(this, time, () => Engine.Send(this, methodName), methodName);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);

        /// <summary>
        /// Returns nothing here, unlike Unity, which returns a Coroutine handle that StopCoroutine
        /// can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            if (Engine.Resume(r)) Engine.routines.Add(r);
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;

        /// <summary>Setting it keeps the local values, as SetParent(parent, false) does.</summary>
        public Transform parent
        {
            get => m_Parent;
            set { m_Parent?.children.Remove(this); m_Parent = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            // Only the parent's position is added, so a rotated or scaled parent does not move or
            // stretch its children as it would in Unity.
            get => m_Parent == null ? localPosition : m_Parent.position + localPosition;
            set => localPosition = m_Parent == null ? value : value - m_Parent.position;
        }
        /// <summary>
        /// Gives the local angles, unlike Unity, where eulerAngles is the world rotation including
        /// all parents.
        /// </summary>
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition, sizeDelta;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseUp;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseUp && button == 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The host saves and ends here.</summary>
        public static event Action quitting;
        public static void Quit() { Debug.Log("Application.Quit"); quitting?.Invoke(); }
        internal static void ClearQuitting() => quitting = null;
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Handheld.Vibrate");
    }

    /// <summary>The host's handle on the player loop: scenes, frames of a fixed 0.02 s, input, focus.</summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        internal class Timer { public Component owner; public double due; public Action act; public string name; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double wake; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double time;
        internal static string activeScene, pendingScene;
        static bool building;

        public static void Register(string scene, Action build) => scenes[scene] = build;

        /// <summary>Destroys all not kept by DontDestroyOnLoad and builds the scene; Awake runs after the builder.</summary>
        public static void LoadScene(string scene)
        {
            pendingScene = null;
            foreach (var g in objects.ToArray()) if (!g.kept && g.transform.parent == null) Kill(g);
            activeScene = scene;
            int first = objects.Count;
            building = true;
            try { scenes[scene](); } finally { building = false; }
            foreach (var g in objects.Skip(first).ToArray()) if (g.transform.parent == null) Activate(g);
            Sweep();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Step); n > 0; n--) Frame();
        }

        public static void PressKey(KeyCode key) => Input.keys.Add(key);
        public static void ReleaseMouse() => Input.mouseUp = true;
        public static void Focus(bool focus) => Call("OnApplicationFocus", focus);

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Step;
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            // FixedUpdate runs exactly once per frame here, even when timeScale is 0; Unity runs
            // it zero or more times per frame, and not at all while time is stopped.
            Call("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            Call("Update");
            foreach (var t in invokes.Where(t => t.due <= time + 1e-6).OrderBy(t => t.due).ToList())
                if (invokes.Remove(t)) t.act();
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (r.wake <= time + 1e-6 && !Resume(r)) routines.Remove(r);
            Input.keys.Clear();
            Input.mouseUp = false;
            EndFrame();
        }

        /// <summary>The end of a frame: due destroys, then a pending scene load. The host calls it after input it sends between frames.</summary>
        public static void EndFrame()
        {
            Sweep();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        static void Sweep()
        {
            foreach (var d in doomed.Where(d => d.due <= time + 1e-6).ToList()) { doomed.Remove(d); Kill(d.obj); }
        }

        /// <summary>Destroys everything, kept objects too, and clears timers and time for the next test.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            invokes.Clear(); routines.Clear(); doomed.Clear(); Physics2D.touching.Clear();
            time = 0; Time.timeScale = 1f; Time.frameCount = 0; pendingScene = null;
            AudioListener.volume = 1f;
            Application.ClearQuitting();
        }

        internal static T Attach<T>(GameObject g, T c) where T : Component
        {
            c.gameObject = g;
            g.components.Add(c);
            return c;
        }

        internal static void Activate(Component c)
        {
            if (!building && c.gameObject.activeInHierarchy) c.OnActivate();
        }

        internal static void Activate(GameObject g)
        {
            if (building || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) c.OnActivate();
            foreach (Transform child in g.transform) Activate(child.gameObject);
        }

        internal static void Send(Component c, string method, params object[] args)
        {
            var key = (c.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method);
                methods[key] = m;
            }
            if (m != null && !c.destroyed) m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        /// <summary>Sends a message to every awake, enabled behaviour of an active object, Start first.</summary>
        static void Call(string method, params object[] args)
        {
            foreach (var g in objects.ToArray())
                foreach (var c in g.components.ToArray())
                {
                    if (!(c is MonoBehaviour b) || !b.awoken || !b.enabled || b.destroyed || !g.activeInHierarchy) continue;
                    if (!b.started) { b.started = true; Send(b, "Start"); }
                    if (b.enabled && !b.destroyed && g.activeInHierarchy) Send(b, method, args);
                }
        }

        internal static void Schedule(Component owner, float delay, Action act, string name) =>
            invokes.Add(new Timer { owner = owner, due = time + delay, act = act, name = name });

        internal static bool Resume(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            // Any yielded value other than WaitForSeconds resumes on the next frame in this stub,
            // whereas Unity waits on a nested coroutine or other yield instructions until they
            // finish.
            r.wake = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
            return true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) doomed.Add((obj, time + t));
        }

        static void Kill(Object o)
        {
            if (o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform) Kill(child.gameObject);
                foreach (var c in g.components.ToArray()) Kill(c);
                g.transform.parent = null;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
                routines.RemoveAll(r => ReferenceEquals(r.owner, c));
            }
            // No OnDestroy or OnDisable message is sent when an object or component is destroyed
            // here, unlike Unity, which calls both on its behaviours.
            o.destroyed = true;
        }

        /// <summary>Copies the object, its components' field values and its children; no reference remapping.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = CloneTree(original, parent);
            copy.name = original.name + "(Clone)";
            Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject o, Transform parent)
        {
            var g = new GameObject(o.name, o.transform.GetType()) { tag = o.tag, layer = o.layer, active = o.active };
            g.transform.parent = parent;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localEulerAngles = o.transform.localEulerAngles;
            g.transform.localScale = o.transform.localScale;
            foreach (var c in o.components.Where(c => !(c is Transform)))
            {
                var n = Attach(g, (Component)Activator.CreateInstance(c.GetType()));
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, f.GetValue(c));
            }
            foreach (Transform child in o.transform) CloneTree(child.gameObject, g.transform);
            return g;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, with the builder the host registered.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
