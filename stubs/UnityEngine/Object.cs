// Stand-in for the Unity engine's Object: identity that a destroy turns into null, copying with
// Instantiate, Destroy and FindObjectOfType. Plain behaviour for the game's scripts, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static long made;
        internal readonly long serial = ++made;   // creation order
        internal bool destroyed;
        string _name;

        public virtual string name { get => _name; set => _name = value; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null) return !Alive(b);
            if ((object)b == null) return !Alive(a);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !Alive(this);
        public override int GetHashCode() => serial.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---------------------------------------------------------------- Instantiate

        public static Object Instantiate(Object original) => Copy(original, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Copy(original, position, rotation);

        /// <summary>
        /// Copies the GameObject (or the component's GameObject) with its children and components.
        /// References into the copied tree point at the copies; the copy wakes before this returns.
        /// </summary>
        static Object Copy(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("Only GameObjects and components can be instantiated.");

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, map);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = position ?? src.transform.position;
            root.transform.localRotation = rotation ?? src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);

            if (Engine.Active(root)) Engine.WakeTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);   // runs field initializers
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, map).transform.AttachTo(go.transform);
            return go;
        }

        /// <summary>
        /// Script classes: public fields only (Unity serializes nothing else). Stand-in component
        /// types (this assembly): all their fields. The engine's own bookkeeping is not copied.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool stub = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(all))
                    if (stub || f.IsPublic) f.SetValue(dst, Remap(f.GetValue(src), map));
            }
            if (src is Behaviour b) ((Behaviour)dst).enabledField = b.enabledField;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a when a.Rank == 1:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        // ---------------------------------------------------------------- Destroy and find

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroyed after t scaled seconds.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.QueueDestroy(obj, t);
        }

        /// <summary>The first such component on an active scene object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
                if (Engine.Active(go))
                    foreach (Component c in go.components)
                        if (c is T t) return t;
            return null;
        }
    }
}
