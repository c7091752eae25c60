// Stands in for the device: screen, input (a pointer the host taps; no touch), application info, the Android bridge (calls are printed), editor attributes.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public struct Touch
    {
        public Vector2 position { get; }
    }

    /// <summary>The pointer: the host taps it at a screen point, and within the next frame the left button goes down and up.</summary>
    public static class Input
    {
        static Vector3 position;
        static bool tapPending, tapping;

        /// <summary>Host: taps the left button at a screen point during the next frame.</summary>
        public static void Tap(Vector3 screenPoint) { position = screenPoint; tapPending = true; }

        internal static void BeginFrame() { tapping = tapPending; tapPending = false; }

        internal static void EndFrame() { tapping = false; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && tapping; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && tapping; }
        public static bool GetMouseButton(int button) { return button == 0 && tapping; }
        public static Vector3 mousePosition { get { return position; } }
        /// <summary>There are no touches, so any index is out of range.</summary>
        public static Touch GetTouch(int index) { throw new IndexOutOfRangeException("Index out of bounds."); }
    }

    public enum NetworkReachability { ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string productName { get { return "Game"; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
    }

    /// <summary>There is no Java side: each call is printed and returns the default value.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string className;
        internal AndroidJavaObject(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) { Debug.Log("Android " + className + "." + methodName + "(" + string.Join(", ", args) + ")"); }
        public T CallStatic<T>(string methodName, params object[] args) { CallStatic(methodName, args); return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
