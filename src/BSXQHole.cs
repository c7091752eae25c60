using UnityEngine;
using InterMsg;

/// <summary>
/// One of the four gem holes of the equipment bar chosen in the gem inlay page: its type, the gem in
/// it (a type id, 0 when empty) and the level it opens at. A click on an open hole offers the gems.
/// </summary>
public class BSXQHole : MonoBehaviour
{
    public int HoleIndex;
    public int type;
    public int gemID;
    public int level;
    public UILabel label;
    public XiangQian panel;

    public void Set(int type, int level, int gemID)
    {
        this.type = type;
        this.level = level;
        this.gemID = gemID;
        if (Global.mInterClient.mMainCharacter.mLevel < level)
        {
            label.text = level + "级开启";
        }
        else if (gemID == 0)
        {
            label.text = "可镶嵌";
        }
        else
        {
            InterItemDef def = EquipUtil.FindDesp(gemID);
            label.text = def != null ? def.mName : gemID.ToString();
        }
    }

    public void OnClick()
    {
        if (Global.mInterClient.mMainCharacter.mLevel < level)
        {
            Global.Alert(level + "级开启");
            return;
        }
        panel.OpenGems(this);
    }
}
