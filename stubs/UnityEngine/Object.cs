// Stands in for UnityEngine.Object: names, ids, deferred Destroy, Instantiate, and a destroyed object equal to null.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        /// <summary>Takes effect at the end of the current (or next) frame; null or destroyed objects are ignored.</summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Host.QueueDestroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>Clones a GameObject tree (or a component's GameObject, returning the matching component) at the root of the scene.</summary>
        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return PrefabLoader.Clone(original);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) return c;
            }
            return null;
        }
    }
}
