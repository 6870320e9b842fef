// Stand-in for the Unity engine's GameObject: a named, tagged holder of components with activation
// and tag look-ups. Plain behaviour for the game's scripts, not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool prefab;                      // kept out of the scene (Engine.MakePrefab)

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy =>
            activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string t) => tag == t;

        public Renderer renderer => GetComponent<Renderer>();
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public Collider2D collider2D => GetComponent<Collider2D>();

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>On an active scene object the new component wakes at once (Awake, OnEnable).</summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (Engine.Active(this)) Engine.WakeComponent(c);
            return c;
        }

        /// <summary>The first component that is a T (base classes match), in component order.</summary>
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>Host side: every component that is a T, in component order.</summary>
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// Activating wakes this object and each descendant that becomes active (parents first);
        /// deactivating sends OnDisable to those that leave and stops their coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            List<GameObject> leaving = !value && Engine.Active(this) ? ActiveTree() : null;
            activeSelfField = value;
            if (value && Engine.Active(this)) Engine.WakeTree(this);
            if (leaving != null) Engine.Sleep(leaving);
        }

        /// <summary>This object and its descendants that are active in hierarchy, parents first.</summary>
        internal List<GameObject> ActiveTree()
        {
            var list = new List<GameObject>();
            void Walk(GameObject go)
            {
                list.Add(go);
                foreach (Transform child in go.transform.children)
                    if (child.gameObject.activeSelfField) Walk(child.gameObject);
            }
            if (activeInHierarchy) Walk(this);
            return list;
        }

        /// <summary>Active scene objects only (prefabs are not seen).</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && Engine.Active(go)) found.Add(go);
            return found.ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }
    }
}
