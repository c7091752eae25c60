using UnityEngine;

/// <summary>
/// The gem bar of one equipment slot (position, e.g. -4) of a character (the target id).
/// </summary>
public class EquipGemBar : MonoBehaviour
{
    public int position;
    public int targetID = -1;

    public void SetTargetID(int targetID)
    {
        this.targetID = targetID;
    }
}
