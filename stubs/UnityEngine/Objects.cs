// Stand-in of the Unity engine: objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>A destroyed object counts as null.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Copies a GameObject with its components and children, then wakes the copy.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied in this stub, and anything else throws an
            // InvalidCastException; Unity also clones a component passed here, along with its
            // whole object.
            GameObject copy = ((GameObject)original).Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Refresh(copy);
            return copy;
        }

        /// <summary>Keeps the whole root object through scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            // Only a component is accepted in this stub, and a GameObject throws an
            // InvalidCastException; Unity takes either and keeps the root object.
            Engine.kept.Add(((Component)target).transform.root.gameObject);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, template;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        /// <summary>The object's own flag; it runs only while every parent is active too.</summary>
        public bool active { get => self; set => SetActive(value); }
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            self = value;
            Engine.Refresh(this);
        }

        public void SetActiveRecursively(bool value)
        {
            foreach (Transform t in transform.Subtree())
                t.gameObject.self = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the method on every behaviour of this object; with no receiver, an error line.</summary>
        public void SendMessage(string method, params object[] args)
        {
            bool received = false;
            foreach (Behaviour b in components.OfType<Behaviour>().ToList())
                received |= Engine.Call(b, method, args);
            if (!received)
                Console.Error.WriteLine("SendMessage " + method + " has no receiver on " + name);
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { self = self };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.eulerAngles = transform.eulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
                copy.components.Add(c.Clone(copy));
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string method) => gameObject.SendMessage(method);
        public void SendMessage(string method, object value) => gameObject.SendMessage(method, value);

        internal virtual Component Clone(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal bool awoken, live, started;

        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                Engine.Refresh(gameObject);
            }
        }

        internal override Component Clone(GameObject owner)
        {
            Behaviour b = (Behaviour)base.Clone(owner);
            b.awoken = b.live = b.started = false;
            return b;
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Position is the parent's position plus localPosition; parents neither rotate nor scale.</summary>
    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => up;
            set
            {
                // Setting the parent here keeps localPosition, so the world position moves with
                // the new parent; Unity's parent setter keeps the world position and recomputes
                // the local one.
                up?.children.Remove(this);
                up = value;
                value?.children.Add(this);
            }
        }

        public Transform root => up is null ? this : up.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }

        public Quaternion rotation
        {
            get => new Quaternion { euler = eulerAngles };
            set => eulerAngles = value.euler;
        }

        /// <summary>Adds to the angles, kept in 0..360.</summary>
        public void Rotate(Vector3 angles)
        {
            Vector3 e = eulerAngles + angles;
            eulerAngles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));
        }

        static float Wrap(float angle) => ((angle % 360f) + 360f) % 360f;

        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));
    }
}
