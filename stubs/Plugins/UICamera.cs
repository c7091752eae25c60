// Stands in for NGUI's UICamera: the UI's camera and the last touched world position (set by the host).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static Vector3 lastWorldPosition;

    private static UICamera mFirst;

    public static Camera mainCamera
    {
        get
        {
            Camera cam = mFirst != null ? mFirst.GetComponent<Camera>() : null;
            return cam != null ? cam : Camera.main;
        }
    }

    void Awake()
    {
        if (mFirst == null) mFirst = this;
    }
}
