// Stand-in for the Unity engine, which can't run here: Object, with Instantiate's deep copy and Unity's null test.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a && !b) || ((bool)a && ReferenceEquals(a, b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Clones made here get no Awake or OnEnable call, unlike in Unity.
        /// </summary>
        public static Object Instantiate(Object original) { return copyOf(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return copyOf(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)copyOf(original, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)copyOf(original, true, position, rotation); }

        /* active objects of the scene holding a component of type T, in creation order */
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject gives an empty array. Unity
            // returns the active game objects.
            List<T> found = new List<T>();
            foreach (GameObject go in EngineHost.sceneObjects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t) found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        /* copies the whole hierarchy with its components, re-pointing references inside it at the copies */
        private static Object copyOf(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = copyTree(source, copies);
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Value is Component c && !(c is Transform)) repoint(c, copies);
            }
            copy.name = source.name + "(Clone)";
            if (place)
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            return copies[original];
        }

        private static GameObject copyTree(GameObject source, Dictionary<Object, Object> copies)
        {
            // Every field is copied as it stands, private and non-serialized ones included, and
            // lists or arrays stay shared with the original. Unity's Instantiate copies only
            // serialized fields and gives the clone its own collections.
            GameObject copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            copies[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.MemberwiseClone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                copies[c] = cc;
            }
            copy.transform = (Transform)copies[source.transform];
            copy.transform.parentTransform = null;
            copy.transform.children = new List<Transform>();
            EngineHost.sceneObjects.Add(copy);
            foreach (Transform child in source.transform.children)
            {
                Transform childCopy = copyTree(child.gameObject, copies).transform;
                childCopy.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy);
            }
            return copy;
        }

        private static void repoint(Component c, Dictionary<Object, Object> copies)
        {
            for (System.Type type = c.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(c) is Object value && copies.TryGetValue(value, out Object copied))
                    {
                        field.SetValue(c, copied);
                    }
                }
            }
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() { return new T(); }
    }
}
