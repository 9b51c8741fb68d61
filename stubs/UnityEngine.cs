// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), written from what this project's
// scripts call; Unity itself can't run here. There is no renderer and no physics solver: Engine
// does the engine's part that calls the scripts, so that the start and the tests run them as
// Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color magenta => new Color(1, 0, 1, 1);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    /// <summary>
    /// There is no renderer: each line is written to standard output with its colour.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) => Console.WriteLine($"Gizmos.DrawLine {from} -> {to} {color}");
    }

#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Marks the object; the engine takes it out, children included, at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// There is only one scene, so nothing is unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Send(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// The object itself first, then its parents.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// The world position; moving a parent does not move its children.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Derived from the Euler angles: the z axis turned about x, then about y.
        /// </summary>
        public Vector3 forward
        {
            get
            {
                float x = eulerAngles.x * MathF.PI / 180, y = eulerAngles.y * MathF.PI / 180;
                return new Vector3(MathF.Cos(x) * MathF.Sin(y), -MathF.Sin(x), MathF.Cos(x) * MathF.Cos(y));
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>
        /// Runs the routine to its first yield; the engine resumes it each frame after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Animator : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collider collider;
    }

    /// <summary>
    /// The engine's part: the scene, and the calls that run a frame, tell of a touch, do the
    /// editor's gizmo pass and empty the scene. Static, as Unity's state is.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// Moves each Rigidbody by its velocity (no gravity, no collisions), calls Start on the
        /// scripts that have not started, then Update, none of them on what Destroy has already
        /// marked, steps the coroutines and takes out what Destroy marked.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (Rigidbody body in All<Rigidbody>())
            {
                body.transform.position += body.velocity * deltaTime;
            }
            List<MonoBehaviour> scripts = All<MonoBehaviour>().Where(s => s.enabled && s.gameObject.activeSelf && !doomed.Contains(s.gameObject)).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (MonoBehaviour script in scripts)
            {
                Send(script, "Update");
            }
            coroutines.RemoveAll(c => c.owner == null || !c.routine.MoveNext());
            foreach (GameObject gameObject in doomed.OfType<GameObject>())
            {
                TakeOut(gameObject);
            }
            doomed.Clear();
        }

        /// <summary>
        /// Two colliders touched: each object's scripts get OnCollisionEnter with the other's collider.
        /// </summary>
        public static void Collide(Collider a, Collider b)
        {
            Touch(a, b);
            Touch(b, a);
        }

        public static void DrawGizmos()
        {
            foreach (MonoBehaviour script in All<MonoBehaviour>())
            {
                Send(script, "OnDrawGizmos");
            }
        }

        /// <summary>
        /// Empties the scene for a fresh start: every object is destroyed, those kept by
        /// DontDestroyOnLoad included.
        /// </summary>
        public static void Clear()
        {
            objects.ToList().ForEach(TakeOut);
            doomed.Clear();
            coroutines.Clear();
            Time.deltaTime = 0;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

        static void Touch(Collider self, Collider other)
        {
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(script, "OnCollisionEnter", new Collision { collider = other });
            }
        }

        static void TakeOut(GameObject gameObject)
        {
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--)
            {
                TakeOut(gameObject.transform.GetChild(i).gameObject);
            }
            gameObject.transform.parent = null;
            objects.Remove(gameObject);
            foreach (Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            gameObject.destroyed = true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}
