// Stand-in for the Unity engine, the host this game runs in (it is not rebuilt here): only the
// members the game calls, with the lifecycle run as the engine runs it. Engine.Frame is the host's
// frame call; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

    public class Object {
        internal bool destroyed;

        public virtual string name { get; set; }

        // True while the object is alive, as in the engine.
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        /// <summary>
        /// The rotation argument is ignored here, whereas Unity applies it to the copy. Only the
        /// position is set.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = original.Clone();
            copy.transform.position = position;
            return copy;
        }

        // Carried out at the end of the frame.
        public static void Destroy(Object obj) {
            Engine.toDestroy.Add(obj);
        }

        internal virtual void Die() {
            destroyed = true;
        }
    }

    public sealed class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object") {
            this.name = name;
            transform = Add(new Transform());
            all.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = Add(new T());
            if (activeInHierarchy) Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) Engine.Wake(this);
        }

        T Add<T>(T component) where T : Component {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // Copies the components and the children; the copy wakes once it is whole.
        internal GameObject Clone() {
            GameObject copy = new GameObject(name + "(Clone)") { activeSelf = false };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            foreach (Component component in components.Skip(1)) copy.Add(component.Copy());
            foreach (Transform child in transform) child.gameObject.Clone().transform.SetParent(copy.transform, false);
            copy.SetActive(activeSelf);
            return copy;
        }

        internal override void Die() {
            base.Die();
            all.Remove(this);
            components.ForEach(component => component.Die());
            transform.children.ToList().ForEach(child => child.gameObject.Die());
            transform.SetParent(null, false);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Copy() {
            Component copy = (Component)MemberwiseClone();
            copy.destroyed = false;
            return copy;
        }
    }

    public class Behaviour : Component {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
    }

    /// <summary>
    /// Position without rotation or scale: a child's position is its parent's plus its own.
    /// Angles are kept in [0, 360).
    /// </summary>
    public class Transform : Component, IEnumerable {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 angles;

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 localEulerAngles {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 eulerAngles {
            get => parent == null ? angles : new Vector3(Wrap(parent.eulerAngles.x + angles.x), Wrap(parent.eulerAngles.y + angles.y), Wrap(parent.eulerAngles.z + angles.z));
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        // The local position is kept, as with worldPositionStays false.
        public void SetParent(Transform newParent, bool worldPositionStays) {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    /// <summary>
    /// Orthographic only: the screen's centre is at the camera and half its height is
    /// orthographicSize world units.
    /// </summary>
    public class Camera : Behaviour {
        public float orthographicSize = 5;

        /// <summary>
        /// Here this is the first enabled, active Camera among all objects. Unity instead returns
        /// the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => GameObject.all.Select(gameObject => gameObject.GetComponent<Camera>()).FirstOrDefault(camera => camera && camera.enabled && camera.gameObject.activeInHierarchy);

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 centre = transform.position;
            float x = (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height;
            float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
            return new Vector3(centre.x + x, centre.y + y, centre.z + position.z);
        }
    }

    public static class Screen {
        /// <summary>
        /// The screen size is fixed here at 1080 by 1920, unlike Unity, which reports the real
        /// display.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized {
            get {
                float length = (float)Math.Sqrt(x * x + y * y + z * z);
                return length > 1e-5f ? new Vector3(x / length, y / length, z / length) : new Vector3(0, 0, 0);
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf {
        public static int Abs(int value) => Math.Abs(value);
        public static int RoundToInt(float value) => (int)Math.Round(value);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax) {
            float h = Range(hueMin, hueMax) * 6, s = Range(saturationMin, saturationMax), v = Range(valueMin, valueMax);
            // Each channel falls from v toward v(1 - s) over its part of the hue circle.
            float Channel(float n) {
                float k = (n + h) % 6;
                return v - v * s * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
            }
            return new Color(Channel(5), Channel(3), Channel(1));
        }
    }

    public class Sprite : Object {
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Animation : Behaviour {
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }
    }

    public class AudioListener : Behaviour {
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt beside the program, so that it outlives the run.
    /// </summary>
    public static class PlayerPrefs {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static readonly Dictionary<string, int> values = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) {
            values[key] = value;
            Save();
        }

        public static void DeleteAll() {
            values.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    /// <summary>
    /// The engine's log goes to standard error.
    /// </summary>
    public static class Debug {
        /// <summary>
        /// This is always true here. In Unity it is true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    // Inspector attributes: they only mark fields for the editor, which is not here.
    public class PropertyAttribute : Attribute { }
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class SpaceAttribute : PropertyAttribute { }
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    /// <summary>
    /// The host's part: each frame starts what has not started, updates every active
    /// MonoBehaviour, then carries out the frame's Destroy calls.
    /// </summary>
    public static class Engine {
        internal static readonly HashSet<Object> toDestroy = new HashSet<Object>();
        /// <summary>
        /// Each behaviour is awoken once for the whole run, so a re-activated object gets no second
        /// OnEnable. Unity calls OnEnable each time an object becomes active and enabled. No
        /// OnDisable or OnDestroy is ever sent here.
        /// </summary>
        static readonly HashSet<MonoBehaviour> awoken = new HashSet<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> live = GameObject.all.SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in live)
                if (Running(behaviour) && awoken.Contains(behaviour) && started.Add(behaviour)) Send(behaviour, "Start");
            foreach (MonoBehaviour behaviour in live)
                if (Running(behaviour) && started.Contains(behaviour)) Send(behaviour, "Update");
            foreach (Object obj in toDestroy.ToList()) obj.Die();
            toDestroy.Clear();
        }

        // A fresh scene: every object is gone at once.
        public static void Clear() {
            GameObject.all.ToList().ForEach(gameObject => gameObject.Die());
            toDestroy.Clear();
            awoken.Clear();
            started.Clear();
        }

        static bool Running(MonoBehaviour behaviour) => behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        // Awake, then OnEnable, on each MonoBehaviour that first becomes active.
        internal static void Wake(GameObject gameObject) {
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList()) {
                if (!awoken.Add(behaviour)) continue;
                Send(behaviour, "Awake");
                if (behaviour.enabled) Send(behaviour, "OnEnable");
            }
            foreach (Transform child in gameObject.transform.children.ToList())
                if (child.gameObject.activeSelf) Wake(child.gameObject);
        }

        // Messages are found by name, private or inherited; the most derived one is called.
        static void Send(MonoBehaviour behaviour, string message) {
            // Unity also calls these messages on private methods. Here the search stops at
            // MonoBehaviour, and a message whose method takes parameters is not found.
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
