// Stands in for UnityEngine.Transform: the hierarchy, local and world position and scale (rotation is only kept as angles).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a tree of parents and children with local position, scale and euler angles, and gets
    /// world position and scale by walking up the parents.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        internal Vector3 lp = Vector3.zero, ls = Vector3.one, le = Vector3.zero;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return le; } set { le = value; } }

        Vector3 lossyScale
        {
            get
            {
                if (ReferenceEquals(parentTransform, null)) return ls;
                Vector3 p = parentTransform.lossyScale;
                return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z);
            }
        }

        /// <summary>
        /// World position here is built only from the parents' positions and scales; unlike Unity,
        /// the parents' rotation is not applied.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(parentTransform, null)) return lp;
                Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
                return new Vector3(p.x + s.x * lp.x, p.y + s.y * lp.y, p.z + s.z * lp.z);
            }
            set { lp = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = position, s = lossyScale;
            return new Vector3(Div(world.x - p.x, s.x), Div(world.y - p.y, s.y), Div(world.z - p.z, s.z));
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        /// <summary>Reparenting keeps the world position and scale, as the engine does.</summary>
        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wp = position, ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
            parentTransform = ReferenceEquals(p, null) || p.destroyed ? null : p;
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                Vector3 s = ReferenceEquals(parentTransform, null) ? Vector3.one : parentTransform.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            if (was != gameObject.activeInHierarchy) gameObject.PropagateActive(!was);
        }

        /// <summary>The direct child with this name, or null.</summary>
        public Transform FindChild(string childName)
        {
            // Only direct children are searched, by exact name; unlike Unity's Find, a name with
            // slashes is not followed as a path.
            foreach (Transform t in children)
                if (t.name == childName) return t;
            return null;
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

        public void Rotate(float x, float y, float z) { le = new Vector3(le.x + x, le.y + y, le.z + z); }

        /// <summary>Enumerates the direct children.</summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
