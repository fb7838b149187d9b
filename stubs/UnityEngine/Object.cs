// A plain stand-in for the Unity engine, not the engine: objects, components and the transform tree,
// with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, an object compares equal to null once it is destroyed.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        // Destroy takes effect at the end of the frame, or t seconds of game time later.
        public static void Destroy(Object obj, float t = 0) { Host.pending.Add((obj, Host.time + t)); }

        public static void DestroyImmediate(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyImmediate(child.gameObject);
                }
                foreach (Component component in go.components)
                {
                    component.destroyed = true;
                }
                go.transform.parent = null;
                Host.objects.Remove(go);
            }
        }

        // There is one scene only, so every object is kept.
        public static void DontDestroyOnLoad(Object obj) { }

        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            // Only a GameObject can be cloned here; a component throws an invalid cast, where
            // Unity clones its GameObject and returns the copied component.
            GameObject source = (GameObject)original;
            GameObject copy = source.copy(null, copies);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    // Only public fields are copied here; Unity also copies private fields marked
                    // SerializeField.
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object inTree && copies.ContainsKey(inTree))
                        {
                            value = copies[inTree];
                        }
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                awake();
            }
        }

        // Awake runs once, when a behaviour first becomes active in the hierarchy.
        void awake()
        {
            foreach (Component component in components.ToArray())
            {
                Host.awake(component);
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.awake();
                }
            }
        }

        // Each component is made anew, so field initialisers run; Instantiate copies the public fields.
        internal GameObject copy(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject clone = new GameObject(name);
            clone.activeSelf = parent != null && activeSelf;
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.tag = tag;
            copies[this] = clone;
            copies[transform] = clone.transform;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    copies[component] = clone.AddComponent(component.GetType());
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.copy(clone.transform, copies);
            }
            return clone;
        }

        /// <summary>
        /// An undefined tag gives false here; Unity throws.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                Host.awake(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Only active objects are searched, this one first.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.gameObject.GetComponentInParent<T>() : found;
        }

        public void SendMessage(string methodName) { Host.send(this, methodName, new object[0], true); }

        public void SendMessage(string methodName, object value) { Host.send(this, methodName, new[] { value }, true); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array here, unlike Unity, which throws.
            return Host.objects.FindAll(go => go.activeInHierarchy && go.CompareTag(tag)).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, as Unity does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }

    // No rotation: up and right are the world's. A world position follows the parent.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 up { get { return Vector3.up; } }
        public Vector3 right { get { return new Vector3(1, 0, 0); } }

        // A direct child by name, inactive ones too.
        public Transform FindChild(string name)
        {
            return children.Find(child => child.gameObject.name == name);
        }
    }
}
