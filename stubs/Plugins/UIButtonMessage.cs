// Stands in for NGUI's UIButtonMessage: a click sends functionName to the target (itself by default).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
