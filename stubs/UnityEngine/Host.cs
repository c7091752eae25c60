// Stands in for the engine's player loop: the scene, the frame (Start, Update, invokes, coroutines, end-of-frame Destroy) and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What a host program or a test calls in place of the engine's own loop. Call from the main thread.</summary>
    public static class Host
    {
        /// <summary>Folder Resources.Load reads from.</summary>
        public static string ResourcesFolder;
        /// <summary>File PlayerPrefs persist to (written on every Set).</summary>
        public static string PlayerPrefsFile;
        /// <summary>Seconds of game time per frame.</summary>
        public static float DeltaTime = 0.05f;

        internal static float time;
        internal static int frameCount;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float due, rate;
            public int addedFrame;
            public bool cancelled;
        }

        /// <summary>Runs one frame and advances the time by DeltaTime.</summary>
        public static void Frame()
        {
            frameCount++;
            time += DeltaTime;
            Input.BeginFrame();
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledFlag || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                Message(mb, "Start");
            }
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy) Message(mb, "Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// <summary>Drops every object, timer, coroutine, loaded prefab and asset bundle and the in-memory PlayerPrefs (a new session).</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            time = 0;
            frameCount = 0;
            PlayerPrefs.Unload();
            PrefabLoader.ClearCache();
            AssetBundle.loaded.Clear();
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        internal static GameObject[] SceneObjects() { return scene.ToArray(); }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        /// <summary>The instance method of that name (any access, inherited too) taking zero or one parameter.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool preferOneParameter)
        {
            string key = type.FullName + ":" + name + ":" + preferOneParameter;
            MethodInfo found;
            lock (methods)
            {
                if (methods.TryGetValue(key, out found)) return found;
                MethodInfo zero = null, one = null;
                for (Type t = type; t != null && zero == null && one == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name != name || m.IsGenericMethod) continue;
                        int n = m.GetParameters().Length;
                        if (n == 0 && zero == null) zero = m;
                        if (n == 1 && one == null) one = m;
                    }
                found = preferOneParameter ? (one ?? zero) : (zero ?? one);
                methods[key] = found;
            }
            return found;
        }

        /// <summary>An exception in a called method is logged and does not stop the frame.</summary>
        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Message(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, false);
            if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : new object[1]);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield; an exception ends only this coroutine.</summary>
        static void Step(Coroutine c)
        {
            c.lastFrame = frameCount;
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
                c.waitFor = c.routine.Current;
                WaitForSeconds w = c.waitFor as WaitForSeconds;
                if (w != null) c.resumeAt = time + w.seconds;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.done = true;
            }
        }

        /// <summary>Anything yielded waits at least until the next frame.</summary>
        static bool Ready(Coroutine c)
        {
            if (c.lastFrame >= frameCount) return false;
            object w = c.waitFor;
            if (w is WaitForSeconds) return time >= c.resumeAt;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, name = name, due = time + delay, rate = rate, addedFrame = frameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == owner && e.name == name) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }

        /// <summary>Due calls run in due-time order, each at most once a frame; they keep running while the object is hidden.</summary>
        static void RunInvokes()
        {
            List<InvokeEntry> due = invokes.FindAll(e => e.addedFrame < frameCount && e.due <= time);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled) continue;
                if (e.owner.destroyed) { e.cancelled = true; continue; }
                if (e.rate < 0) e.cancelled = true;
                else
                {
                    e.due += e.rate;
                    if (e.due <= time) e.due = time + e.rate;
                }
                MethodInfo m = FindMethod(e.owner.GetType(), e.name, false);
                if (m == null || m.GetParameters().Length != 0) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
                else Call(e.owner, m, null);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (!ReferenceEquals(go, null))
            {
                if (go.activeInHierarchy) go.PropagateActive(false);
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
                return;
            }
            Component c = o as Component;
            // Destroy on a Transform is dropped here without a message, while Unity refuses it
            // with an error and leaves the object as it is.
            if (c is Transform) return;
            if (!ReferenceEquals(c, null))
            {
                EndComponent(c);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) EndComponent(c);
            go.destroyed = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
        }

        static void EndComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (!ReferenceEquals(mb, null) && !mb.destroyed)
            {
                mb.Deactivate();
                if (mb.awoken) Message(mb, "OnDestroy");
            }
            c.destroyed = true;
        }
    }

    public static class Time
    {
        public static float time { get { return Host.time; } }
        public static float deltaTime { get { return Host.DeltaTime * timeScale; } }
        /// <summary>
        /// Fixed at 1 and read-only here, where Unity lets timeScale be set to slow, speed up or
        /// pause scaled time, so deltaTime always equals Host.DeltaTime.
        /// </summary>
        public static float timeScale { get { return 1f; } }
        /// <summary>
        /// This is game time, moved on by DeltaTime at each Frame and frozen between calls, unlike
        /// Unity, where it is the real time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return Host.time; } }
    }
}
