// Stand-in for the Unity engine and player, which are not on this machine: only the members that the
// scripts call, plus Engine, the frame loop that the host (example/) runs. One frame is 1/32 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> scene = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string loading, active;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                var running = routines.ToList();
                var behaviours = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                foreach (var b in behaviours.Where(b => !b.started && b.gameObject.inScene))
                {
                    b.started = true;
                    b.Send("Start");
                }
                foreach (var b in behaviours.Where(b => b.gameObject.inScene))
                    b.Send("Update");
                foreach (var r in running)
                    if (!r.owner.gameObject.inScene || ((r.wait -= Time.deltaTime) <= 0 && !r.Next()))
                        routines.Remove(r);
                if (loading == null)
                    continue;
                foreach (var o in scene.ToList())
                    Object.Destroy(o);
                routines.Clear();
                active = loading;
                loading = null;
                scenes[active]();
            }
        }
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public float wait;

        public bool Next()
        {
            if (!steps.MoveNext())
                return false;
            wait = steps.Current is WaitForSeconds w ? w.seconds : 0;
            return true;
        }
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // Clones components shallowly, copies no child objects and ignores the rotation;
                // Unity's Instantiate clones the whole hierarchy at the given rotation.
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.Attach(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj is Component c)
                c.gameObject.components.Remove(c);
            // Removes the object from the scene at once; Unity defers destruction to the end of
            // the frame.
            if (!(obj is GameObject o) || !o.inScene)
                return;
            o.inScene = false;
            Engine.scene.Remove(o);
            o.transform.parent = null;
            foreach (var child in o.transform.children.ToList())
                Destroy(child.gameObject);
            foreach (var b in o.components.OfType<MonoBehaviour>())
            {
                b.Send("OnDisable");
                b.Send("OnDestroy");
            }
        }

        /// <summary>
        /// Returns inactive objects too, since activeSelf is never checked; Unity's
        /// FindObjectOfType skips them by default.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.scene.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> components = new List<Component>();
        internal bool inScene;

        // A prefab stays out of the scene: it gets no messages and is only cloned by Instantiate.
        public GameObject(string name = "GameObject", bool prefab = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene = !prefab)
                Engine.scene.Add(this);
        }

        /// <summary>
        /// Only records the flag: Start, Update, coroutines and Find still reach an inactive
        /// object. In Unity, deactivating an object stops these and sends OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            components.Add(c);
            if (inScene && c is MonoBehaviour b)
            {
                b.Send("Awake");
                b.Send("OnEnable");
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Includes inactive children; Unity skips them unless asked to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 _position;
        Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => _position;
            set
            {
                foreach (var c in children)
                    c.position += value - _position;
                _position = value;
            }
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public void DetachChildren() => children.ToList().ForEach(c => c.parent = null);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal void Send(string message) => GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { owner = this, steps = routine };
            if (r.Next())
                Engine.routines.Add(r);
        }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion { public static Quaternion identity; }
    public record WaitForSeconds(float seconds);
    public class AudioClip : Object { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspectorAttribute : Attribute { }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        /// <summary>
        /// Values live in memory for this process only; Unity saves them to disk.
        /// </summary>
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float deltaTime = 1 / 32f;
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    // The host holds buttonDown for the frame in which the player touches the screen.
    public static class Input
    {
        public static bool buttonDown;
        /// <summary>
        /// The button argument is ignored and every button reads the same flag, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => buttonDown;
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        // Takes effect at the end of the frame: the scene's objects go, then the builder of sceneName runs.
        public static void LoadScene(string sceneName) => Engine.loading = sceneName;
        public static Scene GetActiveScene() => new Scene(Engine.active);
    }
}
