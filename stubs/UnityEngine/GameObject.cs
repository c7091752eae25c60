// Stands in for UnityEngine.GameObject: components, activation, lookup by name or path, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly Transform ownTransform;
        bool activeFlag = true;
        // A prefab template: kept out of the scene, so it is never found, updated or woken.
        internal readonly bool isTemplate;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            isTemplate = template;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            if (!template) Host.Register(this);
        }

        public Transform transform { get { return ownTransform; } }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return activeFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (isTemplate || destroyed || !activeFlag) return false;
                Transform p = ownTransform.parent;
                return ReferenceEquals(p, null) || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs OnEnable (and a pending Awake) or OnDisable on the components whose active state changes.</summary>
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) PropagateActive(!was);
        }

        internal void PropagateActive(bool nowActive)
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (ReferenceEquals(mb, null) || mb.destroyed) continue;
                if (nowActive) mb.Activate(); else mb.Deactivate();
            }
            foreach (Transform child in ownTransform.children.ToArray())
                if (child.gameObject.activeFlag) child.gameObject.PropagateActive(nowActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            // Any Component type is created and added here, a Transform included, which then sits
            // beside the object's own; Unity refuses to add a second Transform.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && activeInHierarchy) mb.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            GetComponentsInChildren(false, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T && !c.destroyed) result.Add((T)(object)c);
            foreach (Transform child in ownTransform.children)
                child.gameObject.GetComponentsInChildren(includeInactive, result);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        /// <summary>
        /// Calls the named method (any access, zero or one parameter) on every component; inactive objects get nothing.
        /// A method that needs a value it was not given is reported and not called.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Host.FindMethod(c.GetType(), methodName, value != null);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && value == null && !ps[0].HasDefaultValue)
                {
                    Debug.LogError("SendMessage " + methodName + " of " + c.GetType().Name + " needs a value it was not given");
                    continue;
                }
                object[] args = ps.Length == 0 ? null : new object[] { value ?? ps[0].DefaultValue };
                Host.Call(c, m, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>Finds an active object by name, or by a path of names ("a/b/c", "/root/b").</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool fromRoot = name.StartsWith("/");
            string last = parts[parts.Length - 1];
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.name != last || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= (fromRoot ? 1 : 0) && ok; i--)
                {
                    t = t.parent;
                    ok = !ReferenceEquals(t, null) && t.name == parts[i];
                }
                if (ok && (!fromRoot || ReferenceEquals(t.parent, null))) return go;
            }
            return null;
        }
    }
}
