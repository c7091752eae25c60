using UnityEngine;

/// <summary>
/// A badge of the character's status (prefab OtherPlayerStatus/Prefab/PropertyStatItem): a click
/// asks its target for the badge's tip with Stat_Click(ButtonId).
/// </summary>
public class AttributeStatItem : MonoBehaviour
{
    public GameObject _Target;
    public UISprite ItemBg;
    public int ButtonId;

    public void OnClick()
    {
        if (_Target != null)
            _Target.SendMessage("Stat_Click", ButtonId);
    }
}
