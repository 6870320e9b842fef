// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and Transform: plain behaviour
// for the game's scripts, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string t) => owner.CompareTag(t);

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);

        public Renderer renderer => owner.renderer;
        public Rigidbody2D rigidbody2D => owner.rigidbody2D;
        public Collider2D collider2D => owner.collider2D;
        public Camera camera => owner.GetComponent<Camera>();
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken;       // Awake sent
        internal bool enableSent;   // OnEnable sent and no OnDisable since

        /// <summary>On an active, awake object a change sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || !Engine.Active(owner)) return;
                if (value && !enableSent) { enableSent = true; Engine.Send(this, "OnEnable"); }
                else if (!value && enableSent) { enableSent = false; Engine.Send(this, "OnDisable"); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Calls the method after t scaled seconds, even on an inactive object.</summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke() => Engine.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        /// <summary>Runs at once to the first yield; refused (null) on an inactive object, as in Unity.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Engine.FindMethod(GetType(), methodName);
            if (method == null || !Engine.Active(owner)) return null;
            return StartCoroutine(Engine.Call(this, method, null) as IEnumerator);
        }
    }

    /// <summary>
    /// Position, rotation and scale in a parent chain. World position = parent.position +
    /// parent.rotation * localPosition (scale does not carry to children).
    /// </summary>
    public sealed class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.position + parentField.rotation * localPosition;
            set => localPosition = parentField == null ? value
                : Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
        }

        public Quaternion rotation
        {
            get => parentField == null ? localRotation : parentField.rotation * localRotation;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 up => rotation * Vector3.up;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A direct child with this name, or null.</summary>
        public Transform FindChild(string childName) => children.Find(c => c.name == childName);

        /// <summary>Moves in local space: position += rotation * v.</summary>
        public void Translate(Vector3 v) => position += rotation * v;

        /// <summary>Setting it keeps the world position and rotation; null makes it a root.</summary>
        public Transform parent
        {
            get => parentField;
            set
            {
                if (ReferenceEquals(value, parentField)) return;
                for (Transform t = value; t != null; t = t.parentField)
                    if (ReferenceEquals(t, this)) return;     // no loops
                List<GameObject> before = Engine.Active(owner) ? owner.ActiveTree() : null;
                Vector3 pos = position;
                Quaternion rot = rotation;
                parentField?.children.Remove(this);
                AttachTo(value);
                position = pos;
                rotation = rot;
                bool now = Engine.Active(owner);
                if (before != null && !now) Engine.Sleep(before);
                else if (before == null && now) Engine.WakeTree(owner);
            }
        }

        internal void AttachTo(Transform p)
        {
            parentField = p;
            p?.children.Add(this);
        }
    }
}
