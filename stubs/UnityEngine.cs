// A plain stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, doing what Unity does for them. Engine.RunFrame plays Unity's player loop for the host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI { }

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        public string name;

        internal virtual bool alive => true;

        // As in Unity, an object that has left the scene compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || !a.alive ? b is null || !b.alive : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Effect prefabs are blank placeholders, so a blank copy at the position is all there is to copy.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // With no delay the GameObject is removed at once here, whereas Unity destroys it
            // after the current frame's Update; anything other than a GameObject fails the cast
            // here, while Unity would also destroy a component.
            if (t > 0) Engine.timed[(GameObject)obj] = Time.time + t;
            else ((GameObject)obj).Remove();
        }

        /// <summary>
        /// Empty here; Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object") { this.name = name; }

        internal override bool alive => !destroyed;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                if (activeSelf) Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
                if (component is T found) return found;
            return null;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            // Deactivating calls no OnDisable here, unlike Unity, and the object's coroutines are
            // dropped only at the next RunFrame.
            activeSelf = value;
            if (value)
                foreach (Component component in components.ToArray())
                    if (component is MonoBehaviour behaviour) Enable(behaviour);
        }

        // Awake the first time the behaviour is active, then OnEnable each time.
        void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Engine.Call(behaviour, "Awake");
            }
            if (activeSelf && !destroyed) Engine.Call(behaviour, "OnEnable");
        }

        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            foreach (Component component in components)
                if (component is MonoBehaviour behaviour && behaviour.awoken) Engine.Call(behaviour, "OnDestroy");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool alive => gameObject.alive;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal bool running => awoken && gameObject.activeSelf && !gameObject.destroyed;

        // Runs to the first yield at once; the frame loop resumes it from then on.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// Unity's player loop, for the host and the tests: Start, Update, coroutines, then timed Destroy.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly Dictionary<GameObject, float> timed = new Dictionary<GameObject, float>();

        // The lifecycle methods are private in the scripts, so they are found by name, as Unity does.
        internal static void Call(MonoBehaviour behaviour, string method) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.running && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
                if (behaviour.running) Call(behaviour, "Update");
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines.ToArray())
            {
                if (routine.Key.running && routine.Value.Current is WaitForSeconds wait && wait.until > Time.time) continue;
                if (!routine.Key.running || !routine.Value.MoveNext()) routines.Remove(routine);
            }
            foreach (KeyValuePair<GameObject, float> pair in new List<KeyValuePair<GameObject, float>>(timed))
                if (pair.Value <= Time.time)
                {
                    timed.Remove(pair.Key);
                    pair.Key.Remove();
                }
        }

        /// <summary>Runs frames until no coroutine and no timed Destroy is left.</summary>
        public static void RunUntilIdle()
        {
            do RunFrame(); while (routines.Count > 0 || timed.Count > 0);
        }
    }

    public class Transform
    {
        public Vector3 localPosition;
        Vector3 eulerAngles;
        Transform parent;

        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        // Keeps the world position, as Unity's SetParent does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent = newParent;
            position = world;
        }

        public void Rotate(Vector3 eulers) => eulerAngles = eulerAngles + eulers;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class WaitForFixedUpdate { }

    public class WaitForEndOfFrame { }

    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed step, unlike Unity's measured frame time; Time.time advances by it only in
        /// RunFrame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        // No art ships: every resource is a blank placeholder named by its path.
        public static Object Load(string path) => new GameObject(path);
    }

    public class ParticleSystem : Component
    {
        public float gravityModifier;

        public void Play() { }
        public void Stop() { }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        // The device would sound it; here it is printed.
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }
}
