// Stand-in for Unity's UnityEngine: objects, components, transforms, math, time, random, input,
// resources, animator, renderer and audio. Only the members the game and its host call; it is not
// the engine. FrameLoop (FrameLoop.cs) drives it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object {
        internal bool destroyed;
        private string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        // As in Unity, a destroyed object equals null and is false as a bool.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) {
            if (!a || !b) {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static GameObject Instantiate(GameObject original) {
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.Clone(original, null, map);
            clone.name = original.name + "(Clone)";
            foreach (Object copy in map.Values) {
                if (!(copy is Component) || copy is Transform) {
                    continue;
                }
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType) {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        field.SetValue(copy, Remap(field.GetValue(copy), map));
                    }
                }
            }
            return clone;
        }

        // Serialized references into the copied hierarchy point at the copies; lists are copied.
        private static object Remap(object value, Dictionary<Object, Object> map) {
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null)) {
                return map.TryGetValue(obj, out Object copy) ? copy : obj;
            }
            if (value is Array array) {
                Array copyArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) {
                    copyArray.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copyArray;
            }
            if (value is IList list && value.GetType().IsGenericType) {
                IList copyList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) {
                    copyList.Add(Remap(item, map));
                }
                return copyList;
            }
            return value;
        }

        internal Object CloneMembers() { return (Object)MemberwiseClone(); }

        /// <summary>
        /// Destroy only queues the object, and FrameLoop acts on GameObjects alone, so a component
        /// passed here stays attached, unlike Unity, which removes it at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) { FrameLoop.pendingDestroys.Add(obj); }

        public static void DontDestroyOnLoad(Object target) {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        private bool _active = true;

        public Transform transform { get; private set; }
        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            live.Add(this);
        }

        /// <summary>
        /// Unlike Unity, switching the flag calls no OnEnable or OnDisable; children follow only
        /// through activeInHierarchy.
        /// </summary>
        public void SetActive(bool value) { _active = value; }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component) {
            component.gameObject = this;
            components.Add(component);
        }

        public T GetComponent<T>() {
            foreach (Component component in components) {
                if (component is T found) {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Unlike Unity, a name with slashes is not read as a hierarchy path; only the whole name
        /// is compared.
        /// </summary>
        public static GameObject Find(string name) {
            return live.Find(go => go.name == name && go.activeInHierarchy && !go.destroyed);
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map) {
            GameObject clone = new GameObject(original.name);
            clone._active = original._active;
            clone.transform.parent = parent;
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.eulerAngles = original.transform.eulerAngles;
            clone.transform.localScale = original.transform.localScale;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component component in original.components) {
                if (component is Transform) {
                    continue;
                }
                Component copy = (Component)component.CloneMembers();
                clone.Attach(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform) {
                Clone(child.gameObject, clone.transform, map);
            }
            return clone;
        }

        // Destroys this object with its children and components; OnDestroy runs when asked.
        internal void DestroyNow(bool sendMessages) {
            if (destroyed) {
                return;
            }
            foreach (Transform child in new List<Transform>(transform.children)) {
                child.gameObject.DestroyNow(sendMessages);
            }
            destroyed = true;
            live.Remove(this);
            foreach (Component component in components) {
                component.destroyed = true;
                if (sendMessages && component is MonoBehaviour) {
                    FrameLoop.SendMessage(component, "OnDestroy");
                }
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        /// <summary>
        /// Unlike Unity, whose default leaves out components on inactive objects, this collects
        /// from inactive children as well, so components on hidden children are still found.
        /// </summary>
        public T GetComponentInChildren<T>() {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        // This object's components first, then each child's in order.
        public T[] GetComponentsInChildren<T>() {
            var found = new List<T>();
            Collect(gameObject, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found) {
            foreach (Component component in go.components) {
                if (component is T match) {
                    found.Add(match);
                }
            }
            foreach (Transform child in go.transform) {
                Collect(child.gameObject, found);
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;
    }

    // World position is the parent's position plus the local offset; rotation and scale don't nest.
    public class Transform : Component, IEnumerable {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Vector3 position {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Transform root { get { return _parent == null ? this : _parent.root; } }

        public Transform parent {
            get { return _parent; }
            set {
                Vector3 worldPosition = position;
                if (_parent != null) {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (_parent != null) {
                    _parent.children.Add(this);
                }
                position = worldPosition;
            }
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        /// <summary>
        /// Unlike Unity's Vector3.Lerp, t is not clamped: t = 2 from (0,0,0) to (1,0,0) gives
        /// (2,0,0).
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
        public static Color black { get { return new Color(0f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        /// <summary>
        /// Unlike Unity, t is not clamped and the result's alpha is always 1, since the
        /// three-argument constructor sets it.
        /// </summary>
        public static Color Lerp(Color a, Color b, float t) {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t);
        }
        /// <summary>
        /// Unity's text also shows alpha; this form prints red, green and blue to two places, as in
        /// RGB(0.75, 1.00, 0.00).
        /// </summary>
        public override string ToString() { return $"RGB({r:0.00}, {g:0.00}, {b:0.00})"; }
    }

    public struct GradientColorKey {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    // Blends linearly between its colour keys, which are sorted by time.
    public class Gradient {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0f) };

        public Color Evaluate(float time) {
            GradientColorKey previous = colorKeys[0];
            foreach (GradientColorKey key in colorKeys) {
                if (time <= key.time) {
                    return key.time <= previous.time ? key.color : Color.Lerp(previous.color, key.color, (time - previous.time) / (key.time - previous.time));
                }
                previous = key;
            }
            return previous.color;
        }
    }

    public static class Mathf {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is above max, whereas Unity's Mathf.Clamp
        /// returns a value instead.
        /// </summary>
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random {
        private static System.Random _random = new System.Random();
        public static void InitState(int seed) { _random = new System.Random(seed); }
        // As in Unity, the int upper bound is excluded.
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
        /// <summary>
        /// Unlike Unity, whose float Range may return max, NextDouble stays below 1, so max itself
        /// never comes back.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
    }

    public enum KeyCode {
        None, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldBefore.Contains(key); }
    }

    public static class Resources {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Stand-in only: the host registers a prefab or asset under its path. A prefab is no live object.
        public static void Register(string path, Object asset) {
            assets[path] = asset;
            GameObject prefab = asset as GameObject;
            if (prefab != null) {
                foreach (Transform part in prefab.transform.GetComponentsInChildren<Transform>()) {
                    GameObject.live.Remove(part.gameObject);
                }
            }
        }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }

        // A missing audio clip loads as a blank placeholder named for its path.
        public static T Load<T>(string path) where T : Object {
            T asset = Load(path) as T;
            if (asset == null && typeof(T) == typeof(AudioClip)) {
                asset = new AudioClip { name = path } as T;
            }
            return asset;
        }
    }

    public class Sprite : Object { }

    public class Material {
        public Color color = Color.white;
    }

    public class Renderer : Component {
        private Material _material;
        public Material material { get { return _material ?? (_material = new Material()); } }
    }

    public class AnimationEvent {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    // Plays the clip named by a state; each frame calls the events passed, by method name, on the
    // object's behaviours, as Unity's animation events do.
    public class Animator : Component {
        public List<AnimationClip> clips = new List<AnimationClip>();
        private AnimationClip _clip;
        private float _time;
        private int _plays;

        public void Play(string stateName) {
            _clip = clips.Find(clip => clip.name == stateName);
            _time = 0f;
            _plays++;
        }

        internal void Step(float deltaTime) {
            if (_clip == null) {
                return;
            }
            float from = _time;
            _time += deltaTime;
            int plays = _plays;
            foreach (AnimationEvent animationEvent in _clip.events) {
                if (animationEvent.time >= from && animationEvent.time < _time) {
                    foreach (Component behaviour in gameObject.components.ToArray()) {
                        if (behaviour is MonoBehaviour) {
                            FrameLoop.SendMessage(behaviour, animationEvent.functionName);
                        }
                    }
                    if (plays != _plays) {
                        return;
                    }
                }
            }
        }
    }

    public class AudioClip : Object {
        public float length;
    }

    // Plays nothing aloud: it records the name of each clip started.
    public class AudioSource : Component {
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool _playing;
        private float _startTime;

        public bool isPlaying { get { return _playing && (loop || Time.time - _startTime < clip.length); } }

        public void Play() {
            _playing = true;
            _startTime = Time.time;
            played.Add(clip.name);
        }

        public void Stop() { _playing = false; }

        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { played.Add(oneShot.name); }
    }
}
