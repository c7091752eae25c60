using System;
using UnityEngine;

/// <summary>
/// The touch part of an equipment cell: a click and a double click report the cell's ID and msg.
/// </summary>
public class EquipmentRecycleButton : MonoBehaviour
{
    public int ID;
    public string msg;
    public Action<int, string> onClick;
    public Action<int, string> onTwoClick;

    void OnClick()
    {
        if (onClick != null)
            onClick(ID, msg);
    }

    void OnDoubleClick()
    {
        if (onTwoClick != null)
            onTwoClick(ID, msg);
    }
}
