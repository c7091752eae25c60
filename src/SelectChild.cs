/*
 * Sends Select to the direct child matching go and UnSelect to every other active child; inactive
 * children receive nothing.
 */
using UnityEngine;

public class SelectChild : MonoBehaviour
{
    public void Select(GameObject go)
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject == go)
            {
                child.gameObject.SendMessage("Select");
            }
            else if (child.gameObject.activeSelf)
            {
                child.gameObject.SendMessage("UnSelect");
            }
        }
    }
}
