// A plain stand-in for the Unity engine's objects and components, written from the scripts' calls:
// values are held and read; no physics, rendering or UI layout is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the object, its children and their components' serialized fields; references to parts
        /// of the original are pointed at the matching parts of the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            if (parent != null)
            {
                copy.transform.Link(parent);
            }
            copy.AwakeTree();
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(GameObject obj)
        {
            Engine.destroyed.Add(obj);
        }

        /// <summary>The active components of type T, in the order they were added.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only scripts are searched, in the order they were added; Unity also finds engine
            // components such as Transform or Rigidbody, and it promises no order.
            return Engine.behaviours.OfType<T>().Where(b => (b as Component).gameObject.activeInHierarchy).ToArray();
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component component in original.components)
            {
                Component made = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.Attach(made);
                copies[component] = made;
            }
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copies).transform.Link(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Fields of any type are copied, and a list or array is shared with the
                    // original rather than duplicated; Unity copies only serializable fields and
                    // gives the copy its own lists.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)) || type.Assembly == typeof(Object).Assembly)
                    {
                        object value = field.GetValue(from);
                        if (value is Object part && copies.TryGetValue(part, out Object copied))
                        {
                            value = copied;
                        }
                        field.SetValue(to, value);
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            AwakeTree();
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            AwakeTree();
        }

        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Engine.Send(behaviour, "Awake");
            }
            foreach (Transform child in transform)
            {
                child.gameObject.AwakeTree();
            }
        }

        /// <summary>Calls the method of that name on each script of this object, as the physics does.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        // As the engine does, a destroyed object's parts report a missing reference.
        public Transform transform
        {
            get
            {
                // Only transform checks this here, and it throws InvalidOperationException; in
                // Unity any member access on a destroyed component throws
                // MissingReferenceException, and the reference compares equal to null.
                if (gameObject.destroyed)
                {
                    throw new InvalidOperationException("The " + GetType().Name + " on " + gameObject.name + " has been destroyed but is still being accessed.");
                }
                return gameObject.transform;
            }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike in Unity, where world position
            // passes through the whole parent transform.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        // Rotation is held as angles in degrees, applied in Z, X, Y order.
        public Vector3 forward
        {
            get
            {
                float x = Radians(rotation.x), y = Radians(rotation.y);
                return new Vector3(MathF.Cos(x) * MathF.Sin(y), -MathF.Sin(x), MathF.Cos(x) * MathF.Cos(y));
            }
        }

        internal Vector3 right
        {
            get
            {
                float x = Radians(rotation.x), y = Radians(rotation.y), z = Radians(rotation.z);
                return new Vector3(MathF.Cos(z) * MathF.Cos(y) + MathF.Sin(z) * MathF.Sin(x) * MathF.Sin(y), MathF.Sin(z) * MathF.Cos(x),
                    -MathF.Cos(z) * MathF.Sin(y) + MathF.Sin(z) * MathF.Sin(x) * MathF.Cos(y));
            }
        }

        public Vector3 up
        {
            get
            {
                float x = Radians(rotation.x), y = Radians(rotation.y), z = Radians(rotation.z);
                return new Vector3(-MathF.Sin(z) * MathF.Cos(y) + MathF.Cos(z) * MathF.Sin(x) * MathF.Sin(y), MathF.Cos(z) * MathF.Cos(x),
                    MathF.Sin(z) * MathF.Sin(y) + MathF.Cos(z) * MathF.Sin(x) * MathF.Cos(y));
            }
        }

        static float Radians(float degrees)
        {
            return degrees * MathF.PI / 180;
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = new Quaternion(rotation.x + x, rotation.y + y, rotation.z + z);
        }

        public Transform Find(string name)
        {
            // Matches direct children by name only; Unity's Find also accepts a path such as a/b.
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Link(newParent);
            position = world;
        }

        internal void Link(Transform newParent)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The force mode is ignored and the velocity changes at once; Unity applies the change
            // at its next physics step.
            velocity = velocity + force;
        }

        /// <summary>The force is given along the body's own axes.</summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            velocity = velocity + transform.right * force.x + transform.up * force.y + transform.forward * force.z;
        }
    }

    public class WheelCollider : Component
    {
        public float motorTorque, brakeTorque, steerAngle;
        /// <summary>
        /// A plain field set by the caller here; in Unity it is read-only and comes from physics
        /// contact.
        /// </summary>
        public bool isGrounded;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object
    {
    }

    public class Collision
    {
        public readonly Vector3 relativeVelocity;
        public readonly GameObject gameObject;

        public Collision(Vector3 relativeVelocity, GameObject other)
        {
            this.relativeVelocity = relativeVelocity;
            gameObject = other;
        }
    }
}
