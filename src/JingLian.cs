using System.Collections.Generic;
using InterMsg;
using UnityEngine;

/// <summary>
/// The artifact upgrade page: a carousel of the artifacts the server listed (16334,
/// InterItemDef.shenqi) on three buttons, the middle one large. Left and right turn it by one.
/// </summary>
public class JingLian : CustomBehavior
{
    public List<SQSJ> buttons = new List<SQSJ>();
    private int index;

    void Start()
    {
        Show(0f);
    }

    /// <summary>A tap right of centre: the right-hand artifact comes forward.</summary>
    public void Left_Click()
    {
        index++;
        Show(0.3f);
    }

    /// <summary>A tap left of centre: the left-hand artifact comes forward.</summary>
    public void Right_Click()
    {
        index--;
        Show(0.3f);
    }

    private void Show(float time)
    {
        List<int> ids = new List<int>(InterItemDef.shenqi.Keys);
        ids.Sort();
        for (int i = 0; i < buttons.Count; i++)
        {
            SQSJ button = buttons[i];
            button.gameObject.SetActive(ids.Count > 0);
            if (ids.Count == 0)
                continue;
            int n = ((index + i - buttons.Count / 2) % ids.Count + ids.Count) % ids.Count;
            button.TypeID = ids[n];
            button.mTarget = gameObject;
            InterItemDef def = EquipUtil.FindDesp(button.TypeID);
            button.mName.text = def != null ? def.mName : button.TypeID.ToString();
            button.SetTexture();
            if (i == buttons.Count / 2)
                button.ScaleUp(1f, time);
            else
                button.ScaleDown(0.7f, time);
        }
    }
}
