// Stands in for UnityEngine.Component and Behaviour: a part of a GameObject, named after it, with an enabled flag.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return ReferenceEquals(owner, null) ? null : owner.transform; } }

        public override string name
        {
            // A component not yet attached keeps a name of its own here; in Unity every component
            // belongs to a GameObject and reads and writes that object's name.
            get { return ReferenceEquals(owner, null) ? base.name : owner.name; }
            set { if (ReferenceEquals(owner, null)) base.name = value; else owner.name = value; }
        }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { owner.GetComponentsInChildren(includeInactive, result); }

        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        /// <summary>A disabled behaviour gets no Update; a MonoBehaviour also gets OnDisable / OnEnable.</summary>
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (ReferenceEquals(mb, null) || ReferenceEquals(gameObject, null) || !gameObject.activeInHierarchy) return;
                if (value) mb.Activate(); else mb.Disable();
            }
        }
    }
}
