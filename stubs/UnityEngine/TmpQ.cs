namespace UnityEngine { public struct Quaternion { public static Quaternion identity; } }
