// Stands in for NGUI's UIButtonMessage: on its trigger it sends functionName to the target (itself by default).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnPress, OnRelease }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnClick()
    {
        if (trigger == Trigger.OnClick) Send();
    }

    void OnPress(bool isPressed)
    {
        if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
