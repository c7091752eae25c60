// Stands in for UnityEngine.MonoBehaviour: lifecycle messages, coroutines and Invoke, run by Host.Frame.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Done at once: a coroutine that yields it resumes on the next frame.</summary>
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;   // set only when started by name
        internal object waitFor;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        /// <summary>Awake on first activation, then OnEnable when enabled; Start is left to the next frame.</summary>
        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Message(this, "Awake");
                if (destroyed) return;
            }
            if (enabledFlag && !onEnableCalled)
            {
                onEnableCalled = true;
                Host.Message(this, "OnEnable");
            }
        }

        internal void Disable()
        {
            if (!onEnableCalled) return;
            onEnableCalled = false;
            Host.Message(this, "OnDisable");
        }

        /// <summary>The object went inactive: OnDisable, and its coroutines stop.</summary>
        internal void Deactivate()
        {
            Disable();
            StopAllCoroutines();
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Starts the IEnumerator method of that name (zero or one parameter); StopCoroutine(name) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Host.FindMethod(GetType(), methodName, value != null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return Host.StartCoroutine(this, (IEnumerator)m.Invoke(this, args), methodName);
        }

        /// <summary>Stops only the coroutines started by this name.</summary>
        public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }

        public void StopAllCoroutines() { Host.StopCoroutines(this, null); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
    }
}
