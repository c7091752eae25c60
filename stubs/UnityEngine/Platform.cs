// Stands in for the device: screen, input (no pointer or touch), application info, the Android bridge (calls are printed), editor attributes.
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

    /// <summary>No pointer device: no button is ever down.</summary>
    public static class Input
    {
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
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
