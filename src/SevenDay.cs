using UnityEngine;
using System.Collections.Generic;
using ZalvaNo;

/// <summary>
/// The cumulative-recharge page ("累充豪礼"): asks for the gift tiers with IconTalk "jfdh" 100 and
/// shows one CZLB per tier of the reply (window 73, talk 100: "claimid|state_amount#items;...?").
/// The server answers a claim with the list again.
/// </summary>
public class SevenDay : MonoBehaviour
{
    public GameObject CZLBPrefab;
    public Transform Tiers;

    private List<GameObject> mTiers = new List<GameObject>();

    void Awake()
    {
        MsgDispatch.AddListener(eMsgOperate.eOP_NpcTalk, OnIconTalk);
    }

    void Start()
    {
        Global.mInterClient.IconTalk("jfdh", string.Empty, "100");
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(eMsgOperate.eOP_NpcTalk, OnIconTalk);
    }

    void OnIconTalk(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        if ((int)data["windowid"] == 73 && (int)data["talkid"] == 100)
            SetDate(((string)data["msg"]).Split('?')[0]);
    }

    void SetDate(string msg)
    {
        foreach (GameObject go in mTiers)
            Destroy(go);
        mTiers.Clear();
        string[] tiers = msg.Split(';');
        for (int i = 0; i < tiers.Length; i++)
        {
            if (string.IsNullOrEmpty(tiers[i]))
                continue;
            GameObject go = Instantiate(CZLBPrefab);
            go.name = "CZLB" + i;
            go.transform.parent = Tiers;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, -200 * mTiers.Count);
            mTiers.Add(go);
            CZLB tier = go.GetComponent<CZLB>();
            tier._UIMsgReceive = Global.uiMsgReceive;
            tier.BTMsg = tiers[i].Split('|')[0];
            tier.SetDate(tiers[i].Split('|')[1]);
        }
    }
}
