// Stand-in for the Unity engine (namespace UnityEngine), which can't be had here: only the members
// that the game's scripts call, written for this project, plus Engine, the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public override bool Equals(object other) => other is Object obj && this == obj;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys a component, or a GameObject with its components and children, at once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity delays destruction to the end of the frame; here it takes effect immediately.
            if (obj is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
                foreach (Component component in gameObject.components.ToList()) Destroy(component);
                if (gameObject.transform.parent) gameObject.transform.parent.children.Remove(gameObject.transform);
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        /// <summary>
        /// An empty body: Unity keeps the object alive across scene loads, and this stub has no
        /// scene loading.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Only MonoBehaviours are searched here, unlike Unity, which finds any active object of
        /// type T.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => Engine.behaviours.OfType<T>().FirstOrDefault(found => !found.destroyed);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            // Unity runs Awake inside AddComponent; here it waits for the next Engine.Step, so
            // fields set right after adding are in place first.
            if (component is MonoBehaviour behaviour) Engine.behaviours.Add(behaviour);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        /// <summary>
        /// The first T on this GameObject, else on its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component => Find<T>(transform);

        static T Find<T>(Transform place) where T : Component =>
            place.gameObject.components.OfType<T>().FirstOrDefault() ?? place.children.Select(Find<T>).FirstOrDefault(found => found != null);
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // Unity keeps the world position when parent is set; this stub keeps
                // localPosition, so the world position moves with the new parent.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// World position: a child follows its parent (no rotation or scale is applied).
        /// </summary>
        public Vector3 position
        {
            get => parentTransform ? parentTransform.position + localPosition : localPosition;
            set => localPosition = parentTransform ? value - parentTransform.position : value;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds the turn straight onto the Euler angles instead of rotating by a quaternion as
            // Unity does.
            localEulerAngles += axis * angle;
            localEulerAngles = new Vector3(Wrap(localEulerAngles.x), Wrap(localEulerAngles.y), Wrap(localEulerAngles.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;

        /// <summary>
        /// Runs the routine at once up to its first yield, then once a frame after the Updates.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Yielded values are ignored, so every yield waits one frame; Unity would honour
            // instructions such as WaitForSeconds.
            if (routine.MoveNext()) Engine.coroutines.Add((this, routine));
        }
    }

    /// <summary>
    /// Stand-in only: the host's frame loop.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();

        /// <summary>
        /// One frame: Awake for each new behaviour, then Start for each, then Update for each live
        /// behaviour, then the coroutines.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            List<MonoBehaviour> fresh = behaviours.Where(behaviour => !behaviour.awake).ToList();
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in fresh) Send(behaviour, "Start");
            foreach (MonoBehaviour behaviour in behaviours.Where(behaviour => behaviour.awake).ToList()) Send(behaviour, "Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.routine.MoveNext()) coroutines.Remove(coroutine);
            }
            behaviours.RemoveAll(behaviour => behaviour.destroyed);
            objects.RemoveAll(gameObject => gameObject.destroyed);
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            if (behaviour.destroyed) return;
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.CreateDelegate<Action>(behaviour).Invoke();
        }

        /// <summary>
        /// Destroys every object, lets go of all keys and sets the clock to zero.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in objects.ToList()) Object.Destroy(gameObject);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Input.held.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Stand-in only: the host holds a key down, or lets it go.
        /// </summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Seeds .NET's System.Random, so a seed gives other numbers than Unity's own generator
        /// would.
        /// </summary>
        public static void InitState(int seed) => generator = new System.Random(seed);
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
    }

    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int x, int y) { this.x = x; this.y = y; }
        public static Vector2Int operator +(Vector2Int a, Vector2Int b) => new Vector2Int(a.x + b.x, a.y + b.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class WaitForEndOfFrame { }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public class HideInInspector : Attribute { }

    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
