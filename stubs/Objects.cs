// Stand-in for the engine's (UnityEngine) objects and components: game objects and their
// hierarchy, Instantiate and Destroy, transforms, box colliders, rigidbodies, renderers, cameras
// and audio. Nothing is drawn; the host (example/) makes the scenes' objects and prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// A destroyed object counts as null and as false, as in the engine.
        /// </summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => ReferenceEquals(this, o);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Copies a game object with its children and components; a field that points inside the
        /// original points at the copy, and each copy gets its own material. The copy is live and
        /// its scripts get Awake at once.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copies = new Dictionary<Object, Object>();
            foreach (var transform in source.GetComponentsInChildren<Transform>())
            {
                copies[transform.gameObject] = (Object)transform.gameObject.MemberwiseClone();
                foreach (var component in transform.gameObject.components)
                    copies[component] = (Object)component.MemberwiseClone();
            }
            foreach (var copy in copies.Values)
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(copy, Remap(field.GetValue(copy), copies));
            var clone = (GameObject)copies[source];
            clone.prefab = false;
            clone.name = source.name + "(Clone)";
            clone.transform.parentTransform = null;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var copy in copies.Values.OfType<GameObject>())
                Engine.objects.Add(copy);
            foreach (var script in clone.GetComponentsInChildren<MonoBehaviour>())
                Engine.Call(script, "Awake");
            return clone;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            switch (value)
            {
                case Material material:
                    return new Material { color = material.color };
                case Object o:
                    return copies.TryGetValue(o, out var copy) ? copy : o;
                case System.Array array when typeof(Object).IsAssignableFrom(array.GetType().GetElementType()):
                    var newArray = (System.Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(Remap(array.GetValue(i), copies), i);
                    return newArray;
                case IList list when list.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        newList.Add(Remap(item, copies));
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Destroys the object at the end of the frame, or once delay seconds have passed; a game
        /// object goes with its children, a component alone.
        /// </summary>
        public static void Destroy(Object obj, float delay = 0)
        {
            if (obj)
                Engine.destroys.Add((obj, Time.time + delay));
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";

        /// <summary>
        /// Set by the host on a prefab's root: the prefab and its children stay out of the running
        /// scene (no callbacks, no physics, not found).
        /// </summary>
        public bool prefab;

        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal bool live => !destroyed && !transform.root.gameObject.prefab;

        public GameObject gameObject => this;
        public Collider collider => GetComponent<Collider>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();
        public Camera camera => GetComponent<Camera>();

        /// <summary>
        /// A script added to a live object outside the host's scene building gets Awake at once.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (live && !Engine.building)
                Engine.Call(component, "Awake");
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponentsInChildren<T>() where T : Component =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// Calls the method on each script of this object; an error is printed where none has it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            if (!Engine.Send(this, methodName, value))
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Engine.live.FirstOrDefault(g => g.name == name);

        public static GameObject FindWithTag(string tag) => Engine.live.FirstOrDefault(g => g.tag == tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Transform transform => gameObject.transform;
        public Collider collider => gameObject.collider;
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Renderer renderer => gameObject.renderer;
        public Camera camera => gameObject.camera;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public Component GetComponent(string type) => gameObject.GetComponent(type);

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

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

        public Transform root => parentTransform is null ? this : parentTransform.root;

        internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null)
                {
                    localPosition = value;
                    return;
                }
                var s = parentTransform.lossyScale;
                localPosition = Vector3.Scale(Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), new Vector3(1 / s.x, 1 / s.y, 1 / s.z));
            }
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public void Rotate(float x, float y, float z)
        {
            localRotation = localRotation * Quaternion.Euler(x, y, z);
        }

        /// <summary>
        /// Turns the forward axis toward the point, keeping the world's up.
        /// </summary>
        public void LookAt(Vector3 point)
        {
            var f = (point - position).normalized;
            rotation = Quaternion.Euler((float)Math.Asin(-f.y) * Mathf.Rad2Deg, (float)Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0);
        }

        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;

        /// <summary>
        /// Axis-aligned world bounds; rotation is left out.
        /// </summary>
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))));
            }
        }
    }

    /// <summary>
    /// Mass 1: forces added in a step change the velocity in the physics step, then drag slows it.
    /// </summary>
    public class Rigidbody : Component
    {
        public float drag;
        public Vector3 velocity;
        /// <summary>
        /// A kinematic body is not moved by the physics step.
        /// </summary>
        public bool isKinematic;
        internal Vector3 force;

        public void AddRelativeForce(Vector3 relativeForce)
        {
            force = force + transform.rotation * relativeForce;
        }

        public void Sleep()
        {
            velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Pushes its rigidbody along its own axes in every physics step.
    /// </summary>
    public class ConstantForce : Component
    {
        public Vector3 relativeForce;
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("sound: " + clip.name);
        }
    }

    /// <summary>
    /// A top-down orthographic view, one world unit a pixel: screen point (x, y) sees world
    /// (x - width/2, y - height/2) from the camera's x and z, looking straight down.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.camera;

        public Ray ScreenPointToRay(Vector3 point)
        {
            var c = transform.position;
            return new Ray(new Vector3(c.x + point.x - Screen.width / 2f, c.y, c.z + point.y - Screen.height / 2f), new Vector3(0, -1, 0));
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var c = transform.position;
            return new Vector3(point.x - c.x + Screen.width / 2f, point.z - c.z + Screen.height / 2f, c.y - point.y);
        }
    }
}
