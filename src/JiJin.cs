/*
 * Shows three purchase slots driven by NPC-talk messages for window 33. Awake registers the
 * listener and sends a first "foundation" request. A talkid 0 reply fills each slot's two amounts,
 * their multiple, its E or D state and a token, which that slot's GouMai button later sends back
 * through IconTalk. A talkid 1 reply names a token, and BuyDown switches the matching slot from
 * its E object to its D object.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalvaNo;

public class JiJin : MonoBehaviour
{

    /// <summary>
    /// Index i of E, D and BTMsg belongs to slot i, so each needs at least three items, and mLab
    /// needs nine labels, three per slot.
    /// </summary>
    public List<GameObject> E = new List<GameObject>();
    public List<GameObject> D = new List<GameObject>();
    public List<UILabel> mLab = new List<UILabel>();
    public List<string> BTMsg = new List<string>();
    void Awake()
    {
        MsgDispatch.AddListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
        Global.mInterClient.IconTalk("foundation", "", "100");
    }
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }
    /// <summary>
    /// All three keys are cast before the window check, so every NPCTALK payload reaching here
    /// needs windowid and talkid as ints and msg as a string.
    /// </summary>
    void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;

        int windowType = (int)data["windowid"];
        int SubWindowType = (int)data["talkid"];
        string msg = (string)data["msg"];

        if (windowType != 33)
            return;
        Debug.Log(msg);
        switch (SubWindowType)
        {
            
            case 0://购买状态
                SetDate(msg);
                break;
            case 1://购买返回值
                BuyDown(msg);
                break;
        }
    }

    void SetDate(object msg) {
        // Only text before the first '?' is used. It holds three '#'-separated slots, each
        // "state_a_b_token", e.g. "E_100_550_x". A slot with fewer than four '_' parts is left as
        // it was, and a state other than E or D changes neither object.
        string reply = (msg as string).Split(new char[] { '?' })[0];
        string[] deals = reply.Split(new char[] { '#' });
        if (deals.Length > 2)
        {
            string [] ss = deals[0].Split(new char[] {'_'});
            if (ss.Length > 3)
            {
                switch (ss[0])
	            {
                    case "E":
                        E[0].SetActive(true);
                        D[0].SetActive(false);
                        break;
                    case "D":
                        E[0].SetActive(false);
                        D[0].SetActive(true);
                        break;
	            }

                mLab[0].text = ss[1];
                mLab[1].text = ss[2];
                int a,b;
                int.TryParse(ss[1],out a);
                int.TryParse(ss[2],out b);
                // The multiple is b/a to one decimal, so 100 and 550 show "5.5倍" and 100 and 600 "6倍".
                mLab[2].text = (b / (float)a).ToString("0.#") +"倍";
                BTMsg[0] = ss[3];
            }

            string[] ss1 = deals[1].Split(new char[] { '_' });
            if (ss1.Length > 3)
            {
                switch (ss1[0])
                {
                    case "E":
                        E[1].SetActive(true);
                        D[1].SetActive(false);
                        break;
                    case "D":
                        E[1].SetActive(false);
                        D[1].SetActive(true);
                        break;
                }

                mLab[3].text = ss1[1];
                mLab[4].text = ss1[2];
                int a, b;
                int.TryParse(ss1[1], out a);
                int.TryParse(ss1[2], out b);
                mLab[5].text = (b / (float)a).ToString("0.#") + "倍";
                BTMsg[1] = ss1[3];
            }

            string[] ss2 = deals[2].Split(new char[] { '_' });
            if (ss2.Length > 3)
            {
                switch (ss2[0])
                {
                    case "E":
                        E[2].SetActive(true);
                        D[2].SetActive(false);
                        break;
                    case "D":
                        E[2].SetActive(false);
                        D[2].SetActive(true);
                        break;
                }

                mLab[6].text = ss2[1];
                mLab[7].text = ss2[2];
                int a, b;
                int.TryParse(ss2[1], out a);
                int.TryParse(ss2[2], out b);
                mLab[8].text = (b / (float)a).ToString("0.#") + "倍";
                BTMsg[2] = ss2[3];
            }
        }
    }

    /// <summary>
    /// Switches the first slot whose stored token equals the reply text before '?'; a reply
    /// matching no slot changes nothing.
    /// </summary>
    void BuyDown(object msg)
    {
        string reply = (msg as string).Split(new char[] { '?' })[0];
        for (int i = 0; i < BTMsg.Count; i++)
        {
            if (BTMsg[i] == reply)
            {
                E[i].SetActive(false);
                D[i].SetActive(true);
                break;
            }
        }
    }

    //购买按钮
    public void GouMai1()
    {
        Global.mInterClient.IconTalk("foundation", "", BTMsg[0]);
    }
    public void GouMai2()
    {
        Global.mInterClient.IconTalk("foundation", "", BTMsg[1]);
    }
    public void GouMai3()
    {
        Global.mInterClient.IconTalk("foundation", "", BTMsg[2]);
    }
    public void PlaySound() { 
        Global.OpenCloseSound();
    }
}
