// Stand-in for Unity's UnityEngine.Object (names, instance ids, Unity's "== null" for destroyed
// objects, Destroy, Instantiate, DontDestroyOnLoad), written from Unity's documented API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string objName = "";
        internal bool destroyed;

        /// <summary>
        /// The name stays readable after the object is destroyed in this stub, unlike Unity, which
        /// throws a MissingReferenceException when a destroyed object's members are used.
        /// </summary>
        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return instanceId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a)) return IsNull(b);
            if (IsNull(b)) return false;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return instanceId; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Runtime.ScheduleDestroy(obj, t);
        }
        [Obsolete("use Object.Destroy instead.")]
        public static void DestroyObject(Object obj) { Destroy(obj); }
        [Obsolete("use Object.Destroy instead.")]

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            // Only components of active GameObjects are searched, so asking for GameObject itself
            // gives null (or an empty array below), unlike Unity, which also finds active
            // GameObjects.
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, position, rotation);
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>Copies an asset (pixels and all) or a GameObject hierarchy.</summary>
        protected virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Objects outside a hierarchy are copied by CloneAsset, whose base version is a
                // shallow member-wise copy sharing arrays and other reference fields with the
                // original; Unity copies the object's serialized data.
                Object copy = original.CloneAsset();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            var map = new Dictionary<object, object>();
            using (Runtime.Defer())
            {
                clone = Runtime.CloneHierarchy(source, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, worldSpace);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            return original is GameObject ? clone : (Object)map[original];
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}
