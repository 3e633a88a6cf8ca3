// Stand-in for the Unity engine: only what the game's scripts call, and Engine.RunFrame, which does
// the engine's loop. Not Unity: nothing is drawn, there is no physics, no rotation and no scene file,
// and the behaviours of an inactive object still run.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null)
            {
                return ((object)a == null || a.destroyed) && ((object)b == null || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Compares references only, so unlike Unity's Equals, a destroyed object is not equal to
        /// null here.
        /// </summary>
        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();

        internal Object Clone() => (Object)MemberwiseClone();

        // Takes effect at the end of the frame.
        public static void Destroy(Object target) => Engine.destroyQueue.Add(target);

        // Copies a GameObject with its children and components; references inside the copy point
        // at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            source.Copy(null, copies);
            foreach (Component copy in copies.Values.OfType<Component>().Where(c => !(c is Transform)))
            {
                for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && copies.TryGetValue(value, out Object to))
                        {
                            field.SetValue(copy, to);
                        }
                    }
                }
            }
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>())
            {
                Engine.Add(behaviour);
            }
            return (T)copies[original];
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => (Transform)components[0];

        public Collider collider => GetComponent<Collider>();

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Calls the method on every behaviour of this object, private ones included.
        public void SendMessage(string methodName)
        {
            // A behaviour without the method is skipped, and a message that no behaviour receives
            // goes unreported; Unity's SendMessage logs an error when nothing receives it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName);
            }
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the original's name, whereas Unity's Instantiate appends (Clone) to
            // it.
            GameObject copy = (GameObject)Clone();
            copies[this] = copy;
            copy.components = new List<Component>();
            foreach (Component component in components)
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // the copy shares any list or array with the original. Unity copies only
                // serialized fields and gives the copy its own lists.
                Component clone = (Component)component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = null;
            copy.transform.parent = parent;
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform, copies);
            }
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component component in components)
            {
                component.MarkDestroyed();
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public Collider collider => gameObject.collider;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal void MarkDestroyed()
        {
            destroyed = true;
            // OnDestroy runs even for an object that was never active, while Unity calls it only
            // on objects that have been active.
            if (this is MonoBehaviour)
            {
                Engine.Call((MonoBehaviour)this, "OnDestroy");
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    // Position and scale only; setting the parent keeps the local values.
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position instead and recomputes the local one.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        internal Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            Vector3 distance = point - position;
            return new Vector3(distance.x / scale.x, distance.y / scale.y, distance.z / scale.z);
        }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Intersects(Bounds other) => Overlaps(center.x - other.center.x, size.x, other.size.x)
            && Overlaps(center.y - other.center.y, size.y, other.size.y)
            && Overlaps(center.z - other.center.z, size.z, other.size.z);

        static bool Overlaps(float distance, float size, float otherSize) => Mathf.Abs(distance) <= (Mathf.Abs(size) + Mathf.Abs(otherSize)) / 2f;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public void Set(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public override string ToString() => $"({x:0.####}, {y:0.####}, {z:0.####})";
    }

    // Orthographic, and never rotated.
    public class Camera : Component
    {
        // The camera the scene tags as the main one.
        public static Camera mainCamera;

        public float orthographicSize = 5f;
        public float aspect = 1f;

        public Vector3 ViewportToWorldPoint(Vector3 point) => transform.position
            + new Vector3((point.x * 2f - 1f) * orthographicSize * aspect, (point.y * 2f - 1f) * orthographicSize, point.z);
    }

    public class Texture : Object
    {
    }

    public static class Mathf
    {
        public static float Abs(float value) => Math.Abs(value);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        /// <summary>
        /// A fixed relative path, the working folder, unlike Unity, where it is a folder chosen per
        /// platform and application.
        /// </summary>
        public static string persistentDataPath = ".";
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    // The engine's loop: Awake when a behaviour is added (or its scene is loaded), Start before its first Update, then
    // Update, LateUpdate and the frame's destroys.
    public static class Engine
    {
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static bool loading;

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in behaviours.ToArray().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (string method in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour behaviour in behaviours.ToArray())
                {
                    Call(behaviour, method);
                }
            }
            foreach (Object target in destroyQueue.ToArray())
            {
                if (target is GameObject gameObject && !target.destroyed)
                {
                    gameObject.MarkDestroyed();
                    gameObject.transform.parent = null;
                }
                else if (target is Component component && !target.destroyed)
                {
                    component.MarkDestroyed();
                    component.gameObject.components.Remove(component);
                }
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Runs build as the engine loads a scene: every behaviour it adds wakes once all are set up.
        public static void Load(Action build)
        {
            int first = behaviours.Count;
            loading = true;
            build();
            loading = false;
            foreach (MonoBehaviour behaviour in behaviours.Skip(first).ToArray())
            {
                Call(behaviour, "Awake");
            }
        }

        // Forgets every behaviour, as loading a new scene would, without calling OnDestroy.
        public static void Clear()
        {
            behaviours.Clear();
            destroyQueue.Clear();
        }

        internal static void Add(MonoBehaviour behaviour)
        {
            // Only Awake and, on the next frame, Start are called for a new behaviour. This stub
            // never calls OnEnable or OnDisable, which Unity calls as behaviours are enabled and
            // disabled.
            behaviour.started = false;
            behaviours.Add(behaviour);
            if (!loading)
            {
                Call(behaviour, "Awake");
            }
        }

        internal static void Call(MonoBehaviour behaviour, string method)
        {
            if (behaviour.destroyed && method != "OnDestroy")
            {
                return;
            }
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
