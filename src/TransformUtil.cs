/*
 * Static helpers that set one component of a Transform's local position, rotation or scale and
 * keep the other two, or set one uniform scale.
 */
using UnityEngine;

/// <summary>
/// Sets one part of a transform's local position, rotation or scale.
/// </summary>
public class TransformUtil
{
    public static void SetEulerAnglesZ(Transform t, float z)
    {
        // The property returns a copy of the Vector3 struct, so the whole vector is read, rebuilt
        // and written back.
        Vector3 v = t.localEulerAngles;
        t.localEulerAngles = new Vector3(v.x, v.y, z);
    }

    public static void SetY(Transform t, float y)
    {
        Vector3 v = t.localPosition;
        t.localPosition = new Vector3(v.x, y, v.z);
    }

    public static void SetScaleX(Transform t, float x)
    {
        Vector3 v = t.localScale;
        t.localScale = new Vector3(x, v.y, v.z);
    }

    public static void SetEulerAnglesY(Transform t, float y)
    {
        Vector3 v = t.localEulerAngles;
        t.localEulerAngles = new Vector3(v.x, y, v.z);
    }

    public static void SetScale(Transform t, float scale)
    {
        t.localScale = new Vector3(scale, scale, scale);
    }
}
