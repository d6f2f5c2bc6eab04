// A stand-in for Unity's engine, written from the scripts' calls: objects, components and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// False for null and for a destroyed object, as `if (!Physics2D.OverlapCircle(...))` expects.
        /// </summary>
        public static implicit operator bool(Object target)
        {
            return target != null && !target.destroyed;
        }

        /// <summary>
        /// An active copy of the prefab (name, tag, layer, components) in the loaded scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Only this object is copied here: the original's children are not, and each component
            // is a shallow field copy whose references still point at the original's objects,
            // while Unity copies the whole hierarchy and remaps those references.
            GameObject copy = new GameObject(original.name);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.transform.position = position;
            foreach (Component component in original.components)
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy;
        }

        /// <summary>
        /// Removes a game object with its children; their Update and coroutines stop.
        /// </summary>
        public static void Destroy(Object target)
        {
            // Only a game object is removed, and at once; a component passed here is left alone,
            // while Unity destroys components too and waits until the end of the frame.
            GameObject gameObject = target as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.parent = null;
                Engine.Remove(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool prefab;
        internal bool kept;
        private bool active = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            transform.gameObject = this;
            if (!prefab)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag is set; Unity also sends OnEnable and OnDisable.
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (!prefab)
            {
                Engine.Register(component);
            }
        }

        /// <summary>
        /// The first object, in order of creation, that is active in the hierarchy and has the tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Engine.StartCoroutine(this, methodName);
        }
    }

    /// <summary>
    /// A world position; moving a transform moves its children with it.
    /// </summary>
    public class Transform : Component
    {
        private Vector3 world;
        private Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get { return world; }
            set
            {
                Vector3 shift = value - world;
                world = value;
                foreach (Transform child in children)
                {
                    child.position += shift;
                }
            }
        }

        /// <summary>
        /// Setting it keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return up; }
            set
            {
                if (up != null)
                {
                    up.children.Remove(this);
                }
                up = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }
}
