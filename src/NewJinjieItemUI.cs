using UnityEngine;

/// <summary>
/// The parts of one row of the advance window's list (NewJinjietem).
/// </summary>
[System.Serializable]
public class NewJinjieItemUI
{
    public RewardItem PreItem;
    public UILabel ItemName;
    public UILabel Tips;
    public GameObject BtnOnj;
}
