// Stand-in for the Unity engine, written from the game's scripts: only the members they call, a few
// that let a run read a result, and the host's part (Object.Frame runs one frame; a contact is raised
// with SendMessage). There is no rendering, physics or sound: Unity loads scenes and does those.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngineInternal {}

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal static List<GameObject> scene = new();
        internal static bool loading;
        static List<(Object o, float t)> dying = new();
        internal static List<(MonoBehaviour c, string m, float t)> invokes = new();

        // Takes effect at the end of the frame in which it is due.
        public static void Destroy(Object obj, float t = 0) { if (obj != null) dying.Add((obj, Time.time + t)); }

        // The copy is active, named name(Clone), with a member-wise copy of each component.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            // The clone is always active and its components get Awake only when the next frame
            // starts, unlike Unity, which keeps the original's active state and runs Awake inside
            // Instantiate.
            copy.comps = original.comps.Select(c => { var n = (Component)c.MemberwiseClone(); n.gameObject = copy; return n; }).ToList();
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => scene.Where(g => g.activeSelf).SelectMany(g => g.comps).OfType<T>().ToArray();

        // The host's part: one frame of dt seconds. A scene load asked for in the last frame clears the
        // scene first; a component met for the first time gets Awake, then Start; then every component
        // gets FixedUpdate and Update; then due Invokes run and due destroys take effect.
        public static void Frame(float dt)
        {
            if (loading) { scene.Clear(); dying.Clear(); invokes.Clear(); loading = false; }
            Time.deltaTime = dt;
            Time.time += dt;
            var all = FindObjectsOfType<MonoBehaviour>();
            var fresh = all.Where(c => !c.started).ToList();
            foreach (var c in fresh) { c.started = true; Call(c, "Awake"); }
            foreach (var c in fresh) Call(c, "Start");
            // FixedUpdate runs once a frame here, unlike Unity, which runs it on a fixed timestep,
            // zero or several times a frame.
            foreach (var c in all) Call(c, "FixedUpdate");
            foreach (var c in all) Call(c, "Update");
            foreach (var i in invokes.Where(i => i.t <= Time.time).ToList()) { invokes.Remove(i); Call(i.c, i.m); }
            foreach (var d in dying.Where(d => d.t <= Time.time).ToList())
            {
                dying.Remove(d);
                if (d.o is GameObject g) scene.Remove(g);
                else if (d.o is Component c) c.gameObject.comps.Remove(c);
            }
        }

        // Calls a message by name, whatever its visibility, with the value if it takes one.
        internal static void Call(object c, string m, params object[] a)
        {
            var f = c.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, f.GetParameters().Length > 0 ? a : null, null);
        }
    }

    // An inactive object is a prefab: Find*, the frame and messages pass it by.
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal List<Component> comps = new();

        public GameObject(string name = "")
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>
        /// Awake waits for the next frame here, unlike Unity, which runs it inside AddComponent.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() { var c = new T { gameObject = this }; comps.Add(c); return c; }
        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public bool CompareTag(string t) => tag == t;
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);
        public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) => scene.Where(g => g.activeSelf && g.tag == t).ToArray();

        public void SendMessage(string methodName, object value)
        {
            // When no component has the method, nothing happens here, unlike Unity, which logs an
            // error by default.
            if (activeSelf) foreach (var c in GetComponents<MonoBehaviour>()) Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        // Turns forward (z) toward the point, with no roll.
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.magnitude > 0)
                rotation = Quaternion.AngleAxis(MathF.Atan2(d.x, d.z) * 180 / MathF.PI, Vector3.up)
                    * Quaternion.AngleAxis(-MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI, new Vector3(1, 0, 0));
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            rotation = relativeTo == Space.World ? q * rotation : rotation * q;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // Lands exactly on the target when it is within one step.
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var s = MathF.Sin(angle * MathF.PI / 360) / axis.magnitude;
            return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = MathF.Cos(angle * MathF.PI / 360) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
        {
            x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
        };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public enum Space { World, Self }
    public enum ScreenOrientation { Portrait, LandscapeLeft }
    public static class Screen { public static ScreenOrientation orientation; }
    public static class Mathf { public static float Abs(float f) => Math.Abs(f); }
    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time;
    }

    public static class Random
    {
        static readonly System.Random rng = new();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public class Sprite : Object {}
    public class AudioClip : Object {}

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true for good here, unlike Unity, where it turns false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Rigidbody : Component
    {
        public Vector3 force { get; private set; }
        /// <summary>
        /// The position is ignored here, so no torque follows, unlike Unity, where an off-centre
        /// force also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => this.force += force;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    // Its bounds are centred on the object.
    public class Collider : Component
    {
        public bool isTrigger;
        public Bounds bounds => new Bounds { center = transform.position };
    }

    public class MeshCollider : Collider {}
    public class WheelCollider : Collider {}
    public struct Bounds { public Vector3 center; }
    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int loadedIndex { get; private set; }

        // The scene's objects are cleared when the next frame starts.
        public static void LoadScene(int sceneBuildIndex)
        {
            loadedIndex = sceneBuildIndex;
            Object.loading = true;
        }
    }
}
