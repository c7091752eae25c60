/*
 * Sets up the game's network client when this object wakes, and routes the main character's server
 * messages to the HUD controllers. Awake records the object in Global, creates the InterClient,
 * registers eight handlers by message id and only then connects; OnDestroy removes the same eight.
 * Each handler refreshes the HUD parts whose controller exists. Two local messages turn a player
 * name into a friend request or a team invitation.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;
using ZalvaNo;

/// <summary>
/// On the "Game" object: creates the network client, connects it to Global.serverIP:serverPort,
/// and brings the main character's messages to the HUD.
/// </summary>
public class GameMsgReceive : MonoBehaviour
{
    public static float GameScale = 1f;
    /// <summary>The little map's camera; the settings keep it at twice the game camera's size.</summary>
    public GameObject littleMapCamera;

    void Awake()
    {
        Global.mGameReceive = gameObject;
        // The client has to exist before Connect and before any handler runs, because OnHpMp,
        // OnAddFriend and OnInviteJoinTeam all go through Global.mInterClient.
        Global.mInterClient = new InterClient();
        MsgDispatch.AddListener(12291, OnMainCharacter);
        MsgDispatch.AddListener(16137, OnAbility);
        MsgDispatch.AddListener(16144, OnMoney);
        MsgDispatch.AddListener(16145, OnHpMp);
        MsgDispatch.AddListener(SysMsg.MMSGID_MAIN_UPDATE_LEVELUP, OnLevelUp);
        MsgDispatch.AddListener(16301, OnEnableWindow);
        MsgDispatch.AddListener(LocalMsgType.ADDFRIEND, OnAddFriend);
        MsgDispatch.AddListener(LocalMsgType.INVITEJOINTEAM, OnInviteJoinTeam);
        // Connect comes last because it starts the receive thread, so every handler is in place
        // before the first message. A failed connection throws out of Awake.
        Global.mInterClient.Connect(Global.serverIP, Global.serverPort);
    }

    void OnDestroy()
    {
        // Each id must be removed with the same method Awake added for it. A pair left out keeps a
        // handler registered that points at this destroyed object.
        MsgDispatch.RemoveListener(12291, OnMainCharacter);
        MsgDispatch.RemoveListener(16137, OnAbility);
        MsgDispatch.RemoveListener(16144, OnMoney);
        MsgDispatch.RemoveListener(16145, OnHpMp);
        MsgDispatch.RemoveListener(SysMsg.MMSGID_MAIN_UPDATE_LEVELUP, OnLevelUp);
        MsgDispatch.RemoveListener(16301, OnEnableWindow);
        MsgDispatch.RemoveListener(LocalMsgType.ADDFRIEND, OnAddFriend);
        MsgDispatch.RemoveListener(LocalMsgType.INVITEJOINTEAM, OnInviteJoinTeam);
    }

    void OnMainCharacter(object param)
    {
        // A controller whose Instance is null is skipped. LocalTipManager is called without that
        // check.
        if (DownController.Instance != null)
            DownController.Instance.UpdateHpMp();
        if (LeftTopController.Instance != null)
            LeftTopController.Instance.start();
        // The login time is stored as UTC ticks, which count 100-nanosecond units from the start
        // of year 1.
        Global.LoginTime = System.DateTime.Now.ToUniversalTime().Ticks;
        LocalTipManager.Instance.Init();
        LocalTipManager.Instance.RefreshAll();
        if (HDTSController.Instance != null)
            HDTSController.Instance.InitStart();
    }

    void OnEnableWindow(object param)
    {
        LocalTipManager.Instance.RefreshAll();
    }

    void OnAbility(object param)
    {
        if (DownController.Instance != null)
            DownController.Instance.UpdateHpMp();
        if (LeftTopController.Instance != null)
            LeftTopController.Instance.UpdatePower();
    }

    void OnHpMp(object param)
    {
        // param is a dictionary whose "id" holds a boxed uint. Only a change to the main character
        // redraws the bars; HP and MP changes of anyone else are ignored.
        if (DownController.Instance != null && (uint)((Dictionary<object, object>)param)["id"] == Global.mInterClient.mMainCharacter.mID)
            DownController.Instance.UpdateHpMp();
    }

    void OnAddFriend(object name)
    {
        // The local message's payload is the name string, which goes out as a 14592 request.
        Global.mInterClient.AddFriend((string)name);
    }

    void OnInviteJoinTeam(object name)
    {
        Global.mInterClient.InviteJoinTeam((string)name);
    }

    void OnMoney(object param)
    {
        if (LeftTopController.Instance != null)
            LeftTopController.Instance.UpdateYuanbaoJinbi();
    }

    void OnLevelUp(object param)
    {
        if (LeftTopController.Instance != null)
            LeftTopController.Instance.UpdateLevelAndName();
    }
}
