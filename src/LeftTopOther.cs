/*
 * Popup where the player picks an attack mode; LeftTopController.ShowModePanel opens it as
 * "othermodelpanel". One map turns a clicked button's object name into a mode, and the other turns
 * a mode into the button under which the mTips marker sits. AFUIInit places the panel, builds the
 * mode-to-button map and marks the current mode. A click sends the mode to the server, moves the
 * marker and closes the popup.
 */
using System.Collections.Generic;

using UnityEngine;

public class LeftTopOther : ZalvaNo.AFUI
{
    public Transform AllButton;
    public Transform CampButton;
    public Transform Evilutton;
    public Transform Guildutton;
    public Transform PeaceButton;
    public Transform TeamButton;

    public Transform mTips;

    /// <summary>
    /// Keys must match the child object names exactly, since ButtonClick indexes with go.name and
    /// throws on a name that is not listed. "0.PeaceButton" selects Attack mode.
    /// </summary>
    private Dictionary<string, int> buttonNameDic = new Dictionary<string, int>()
    {
        //名称为子对象的名称
        { "5.AllButton", (int)AttackMode.Massacre },
        { "0.PeaceButton", (int)AttackMode.Attack },
        { "4.TeamButton", (int)AttackMode.Team },
        { "3.GuildButton", (int)AttackMode.Guild },
        { "1.EvilButton", (int)AttackMode.Evil },
        { "2.CampButton", (int)AttackMode.Camp }
    };

    private Dictionary<int, Transform> buttonTransformDic = new Dictionary<int, Transform>();

    public override void AFUIInit(object param)
    {
        this.transform.localPosition = new Vector3(305f, -118f, -40f);
        this.transform.localScale = Vector3.one;
        // Uses Add, so running AFUIInit twice on the same instance throws ArgumentException for
        // duplicate keys.
        InitButtonTransformDic();
        RefreshTip();
    }

    public void ButtonClick(GameObject go)
    {
        // The marker is moved from the chosen mode before the server confirms the change.
        int mode = buttonNameDic[go.name];
        Global.mInterClient.ChangeAttackMode(mode);
        SetTip(mode);
        Close();
    }

    public void Close()
    {
        AFUIManager.GetInstance().Close("othermodelpanel");
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }

    private void InitButtonTransformDic()
    {
        buttonTransformDic.Add((int)AttackMode.Massacre, AllButton);
        buttonTransformDic.Add((int)AttackMode.Attack, PeaceButton);
        buttonTransformDic.Add((int)AttackMode.Team, TeamButton);
        buttonTransformDic.Add((int)AttackMode.Guild, Guildutton);
        buttonTransformDic.Add((int)AttackMode.Evil, Evilutton);
        buttonTransformDic.Add((int)AttackMode.Camp, CampButton);
    }

    private void RefreshTip()
    {
        SetTip(Global.mInterClient.mMainCharacter.mAttackMode);
    }

    /// <summary>
    /// A mode with no button leaves the marker where it is. Otherwise the marker is reparented
    /// under that button, then given the fixed local offset (-17, -29).
    /// </summary>
    private void SetTip(int attackModel)
    {
        if (!buttonTransformDic.ContainsKey(attackModel))
        {
            return;
        }
        //存在则修改tip父节点，并重置本地坐标
        mTips.transform.parent = buttonTransformDic[attackModel];
        mTips.transform.localPosition = new Vector3(-17, -29f, 0f);
    }
}
