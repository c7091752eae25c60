using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's link and task text parser on the "Game" object.
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;

    void Awake()
    {
        mInstance = this;
        ZalvaNo.MsgDispatch.AddListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }

    /// <summary>An NPC's decomposition window opens the decomposition page with the window's talk.</summary>
    void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> talk = (Dictionary<object, object>)param;
        if ((int)talk["windowid"] == (int)NPC_WINDOW_ID.NPC_WINDOW_DECOMPOSITION && (int)talk["talkid"] == 0)
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("分解", null, talk));
    }
}
