/*
 * Drives the upgrade window for four equipment kinds. Requestor stores the menu name and sends an
 * IconTalk request with "100"; replies arrive as NPCTALK messages, and only window 82 is handled.
 * Talk ids 0 to 3 pick an equipment slot key and background, then fill the current item, the next
 * item and the material cost, and toggle the unlock or upgrade buttons; talk id 10 plays the
 * success effect. Button handlers send "1000" for the menu or resend the opening request.
 */
using ZalvaNo;
using InterMsg;
using System.Collections.Generic;
using UnityEngine;

public class NewMedal : CustomBehavior {
    public UITexture bGTexture;
    public GameObject suo;
    public Shader bGSharder;

    public RewardItem curPic;
    public UILabel nowAttr;
    public UILabel nowName;
    public UILabel nowPower;
    public RewardItem NextPic;
    public UILabel updateAttr;
    public UILabel updateName;
    public UILabel updatePower;
    /// <summary>
    /// Material counts read from the latest message; consumeMaterial keeps its old value if no
    /// matching entry is found.
    /// </summary>
    private int ownMaterial;
    private int consumeMaterial;
    private string onsumeMaterialTitle;
    public UILabel consumeMaterialLable;
    public GameObject upgradeShow;
    public GameObject maxShow;
    public GameObject attributeShow;
    public GameObject upBut;
    public GameObject notEnoughBut;
    public GameObject kaiTongBut;
    public GameObject notKaiTongBut;
    private InterItemDef interItemDef;
    private InterItemDef interItemDefNext;
    private int nextItemTypeID;
    private int currentItemTypeID;
    public GameObject fullShield;
    private string menuName;
    /// <summary>
    /// Set through Init with a boolean; when true, ParseAttribute calls StartGuide after filling
    /// the window.
    /// </summary>
    private bool HasGuide = false;
    public UILabel goumaitujing;
    public GameObject Texiao;
    public AudioSource Aduio;
    public UITexture bg;

    /// <summary>
    /// Set true by OnUpdateClick and reset each time SetMsgToServer sends a request.
    /// </summary>
    private bool PlayUpdateEffect = false;

    public override void Requestor(FullShieldWindowMsg menu) {
        menuName = menu.menu;
        SetMsgToServer(menuName);
    }

    public override void Init(object param) {
        if (param == null) {
            return;
        }
        HasGuide = (bool)param;
    }

    /// <summary>
    /// 直接对话NPC的处理
    /// </summary>
    /// <param name="name"></param>
    private void SetMsgToServer(string name) {
        // A menu name outside these four sends nothing, but the effect flag is still cleared.
        switch (name) {
            case "血符":
                Global.mInterClient.IconTalk("xuefu", "", "100");
                break;
            case "暗器":
                Global.mInterClient.IconTalk("anqi", "", "100");
                break;
            case "护盾":
                Global.mInterClient.IconTalk("hudun", "", "100");
                break;
            case "魂珠":
                Global.mInterClient.IconTalk("hunzhu", "", "100");
                break;
        }
        PlayUpdateEffect = false;
    }
    private void OnEnable() {
        MsgDispatch.AddListener((int)MsgID.NPCTALK, ReceiveTalkWindow);
    }

    private void OnDisable() {
        MsgDispatch.RemoveListener((int)MsgID.NPCTALK, ReceiveTalkWindow);
    }

    public void ReceiveTalkWindow(object param) {
        var msg = (Dictionary<object, object>)param;
        int windowId = (int)msg["windowid"];
        if (windowId != 82) {
            return;
        }

        int talkid = (int)msg["talkid"];
        var cmessage = (string)msg["msg"];
        // Each talk id maps to a negative slot key used to look up the equipped item, for example
        // talk id 1 checks slot -70 and loads the "anqi" background.
        switch (talkid) {
            case 0:
                //偏移为76
                ParseAttribute(cmessage, -76, "护盾");
                SetBg("hudun");
                break;
            case 1:
                //-70
                ParseAttribute(cmessage, -70, "暗器");
                SetBg("anqi");
                break;
            case 2:
                //-72
                ParseAttribute(cmessage, -72, "血符");
                SetBg("xuefu");
                break;
            case 3:
                //-74
                ParseAttribute(cmessage, -74, "魂珠");
                SetBg("hunzhu");
                break;
            case 10:
                SetSucessAine();
                break;
        }

        if (PlayUpdateEffect) {
        }
    }

    /// <summary>
    /// The title must be set before ParseNextAttribute builds the cost label, and the current item
    /// must be parsed first because the next item is computed from currentItemTypeID.
    /// </summary>
    private void ParseAttribute(string msg, int pos, string name) {
        SetMaterialTitle(name);
        ParseCurrentAttribute(pos, name, msg);
        ParseNextAttribute(pos, msg);
        if (HasGuide) {
            StartGuide();
        }
    }

    /// <summary>
    /// 设置当前装备属性
    /// </summary>
    /// <param name="id"></param>
    private void SetNowAttrbute(int id) {
        // The id only decides whether to fill; the lookup uses currentItemTypeID, which callers
        // set to the same value just before. With 0 the labels keep their old text.
        interItemDef = null;
        if (id != 0) {
            interItemDef = Global.mInterClient.mItemDesp2[currentItemTypeID];
            curPic.Img.mainTexture = null;
            curPic.AutoSetData(interItemDef.mTypeID, string.Empty);
            string nameColor = Global.SetNameColor(interItemDef.mQuality);
            // The quality colour prefix is closed by "[-]", the NGUI end-of-colour tag.
            nowName.text = nameColor + interItemDef.mName + "[-]";
            nowPower.text = "$" + interItemDef.mComatEffectiveness;
            string desp = Global.mInterClient.GetItemAttribute(interItemDef);
            nowAttr.text = Global.TipStringHander(desp);
        }
    }
    private void SetNextAttrbute(int id) {
        interItemDefNext = null;
        if (id != 0) {
            interItemDefNext = Global.mInterClient.mItemDesp2[nextItemTypeID];
            NextPic.Img.mainTexture = null;
            NextPic.AutoSetData(interItemDefNext.mTypeID, string.Empty);
            updateName.text = interItemDefNext.mName;
            string nameColor = Global.SetNameColor(interItemDefNext.mQuality);
            updateName.text = nameColor + interItemDefNext.mName + "[-]";
            updatePower.text = "$" + interItemDefNext.mComatEffectiveness;
            string desp = Global.mInterClient.GetItemAttribute(interItemDefNext);
            updateAttr.text = Global.TipStringHander(desp);
        }
    }

    /// <summary>
    /// With no item in the slot the window shows the locked state and takes the type id from the
    /// message, the first '_' field after "owned#"; otherwise it reads the equipped item's type.
    /// </summary>
    private void ParseCurrentAttribute(int pos, string name, string msg) {
        if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos)) {
            fullShield.SetActive(true);
            attributeShow.SetActive(false);
            suo.SetActive(true);
            string[] tempMsg = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
            string[] ownAndDetails = tempMsg[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
            ownMaterial = int.Parse(ownAndDetails[0]);
            string[] allDetails = ownAndDetails[1].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
            currentItemTypeID = int.Parse(allDetails[0]);
            SetNowAttrbute(currentItemTypeID);
        } else {
            fullShield.SetActive(false);
            attributeShow.SetActive(true);
            suo.SetActive(false);
            var item = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
            currentItemTypeID = item.mTypeID;
            SetNowAttrbute(currentItemTypeID);
        }
    }

    /// <summary>
    /// Reads "owned#details?..." where details is an underscore list; the item is at max level when
    /// details start with "maxlevel" or the current id equals the fourth entry from the end.
    /// </summary>
    private void ParseNextAttribute(int pos, string msg) {
        string[] tempMsg = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] ownAndDetails = tempMsg[0].Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        ownMaterial = int.Parse(ownAndDetails[0]);
        string[] allDetails = ownAndDetails[1].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (allDetails[0] == "maxlevel" || currentItemTypeID == int.Parse(allDetails[allDetails.Length - 4])) {
            //满级
            upgradeShow.SetActive(false);
            maxShow.SetActive(true);
            consumeMaterialLable.gameObject.SetActive(false);
            return;
        }
        upgradeShow.SetActive(true);
        // The next item is taken to be the current type id plus one.
        nextItemTypeID = currentItemTypeID + 1;
        if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos)) {
            goumaitujing.text = "[u]购买" + menuName + "碎片[/u]";
            // In the locked case the cost belongs to the entry equal to the current id, three
            // entries later; each entry before a match is parsed as an int, so they must be
            // numeric. Owned count shows red when short and green otherwise.
            for (int i = 0; i < allDetails.Length; i++) {
                if (int.Parse(allDetails[i]) == currentItemTypeID) {
                    consumeMaterial = int.Parse(allDetails[i + 3]);
                    if (consumeMaterial > ownMaterial) {
                        consumeMaterialLable.text = "[FFD800FF]" + onsumeMaterialTitle + "[-]" +
                                                   "[ff0000]" + ownMaterial + "[-]" + "/" + consumeMaterial;
                    } else {
                        consumeMaterialLable.text = "[FFD800FF]" + onsumeMaterialTitle + "[-]" +
                                             "[00ff00]" + ownMaterial + "[-]" + "/" + consumeMaterial;
                    }
                    break;
                }
            }
            // Locked state only offers the unlock buttons, so the upgrade buttons are hidden.
            if (consumeMaterial > ownMaterial) {
                kaiTongBut.SetActive(false);
                notKaiTongBut.SetActive(true);
            } else {
                kaiTongBut.SetActive(true);
                notKaiTongBut.SetActive(false);
            }
            upBut.SetActive(false);
            notEnoughBut.SetActive(false);
        } else {
            // For an equipped item the cost is looked up under the next id instead, again three
            // entries after the match.
            for (int i = 0; i < allDetails.Length; i++) {
                if (int.Parse(allDetails[i]) == nextItemTypeID) {
                    consumeMaterial = int.Parse(allDetails[i + 3]);
                    if (consumeMaterial > ownMaterial) {
                        consumeMaterialLable.text = "[FFD800FF]" + onsumeMaterialTitle + "[-]" +
                                                   "[ff0000]" + ownMaterial + "[-]" + "/" + consumeMaterial;
                    }
                    else {
                        consumeMaterialLable.text = "[FFD800FF]" + onsumeMaterialTitle + "[-]" +
                                             "[00ff00]" + ownMaterial + "[-]"  + "/" + consumeMaterial;
                    }
                    
                    break;
                }
            }
            if (consumeMaterial > ownMaterial) {
                notEnoughBut.SetActive(true);
                upBut.SetActive(false);
            } else {
                upBut.SetActive(true);
                notEnoughBut.SetActive(false);
            }

            kaiTongBut.SetActive(false);
            notKaiTongBut.SetActive(false);
        }
        SetNextAttrbute(nextItemTypeID);
    }

    private void SetMaterialTitle(string name) {
        onsumeMaterialTitle = "消耗" + name + "碎片 : ";
    }

    private void TitleNameColor(InterMsg.InterItemDef def) {
        
    }

    /// <summary>
    /// Converts HTML-like tags to NGUI markup: breaks become newlines, "&lt;font
    /// color='#ff0000'&gt;+5&lt;/font&gt;" becomes "[ff0000]5", and every '+' is removed.
    /// </summary>
    private string TipStringHander(string desp) {
        if (!string.IsNullOrEmpty(desp)) {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
            desp = desp.Replace("+", string.Empty);
        }
        return desp;
    }

    /// <summary>
    /// 设置背景图片与符号
    /// </summary>
    private void SetBg(string name) {
        // Loads the image bytes from a TextAsset under "data/b/" and builds a fresh material; the
        // previous material and its texture are destroyed first so repeated calls do not leave
        // them behind.
        string resName = "data/b/" + name + string.Empty;
        TextAsset textAsset = Resources.Load(resName, typeof(TextAsset)) as TextAsset;
        byte[] bytes = textAsset.bytes;
        if (bytes != null) {
            Texture2D temp = Global.byte2texture(bytes);
            Material newMat = new Material(bGSharder);
            newMat.mainTexture = temp;
            if (bGTexture.material != null) {
                Destroy(bGTexture.material.mainTexture);
                Destroy(bGTexture.material);
            }
            bGTexture.material = newMat;
            bGTexture.MakePixelPerfect();
        }
    }

    private void StartGuide() {
    }

    /// <summary>
    /// Clears the guide flag before resending the request so the guide is not started again on the
    /// reply.
    /// </summary>
    private void SetingClickGuide() {
        HasGuide = false;
        OnKaiTongClick();
    }

    private void ShopGuideClose_Click() {
    }

    /// <summary>
    /// First step of a three-step iTween chain: grow the lock 1.3 times over 0.5s, then
    /// AnimationNext shrinks it, then AnimationFinish runs. Callbacks are found by method name on
    /// this object, so renaming them breaks the chain.
    /// </summary>
    private void JieSuoAnimation() {
        iTween.ScaleTo(suo, iTween.Hash("scale", new Vector3(suo.transform.localScale.x * 1.3f, suo.transform.localScale.y * 1.3f, 1),
                                               "time", 0.5f,
                                               "EaseType", iTween.EaseType.easeOutElastic,
                                               "oncomplete", "AnimationNext",
                                               "oncompleteTarget", gameObject));
    }

    private void AnimationNext() {
        iTween.ScaleTo(suo, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 1),
                                               "time", 0.1f,
                                               "EaseType", iTween.EaseType.easeOutElastic,
                                               "oncomplete", "AnimationFinish",
                                               "oncompleteTarget", gameObject));
    }

    /// <summary>
    /// Sends the "1000" request, then slides the attribute panel up from y = -90 to its local
    /// origin over 0.6s.
    /// </summary>
    private void AnimationFinish() {
        switch (menuName) {
            case "血符":
                Global.mInterClient.IconTalk("xuefu", "", "1000");
                break;
            case "暗器":
                Global.mInterClient.IconTalk("anqi", "", "1000");
                break;
            case "护盾":
                Global.mInterClient.IconTalk("hudun", "", "1000");
                break;
            case "魂珠":
                Global.mInterClient.IconTalk("hunzhu", "", "1000");
                break;
        }
        attributeShow.transform.localPosition = new Vector3(0, -90, 0);
        iTween.MoveTo(attributeShow, iTween.Hash("position", Vector3.zero, "time", 0.6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack));
    }

    //升级
    public void OnUpdateClick() {
        switch (menuName) {
            case "血符":
                Global.mInterClient.IconTalk("xuefu", "", "1000");
                break;
            case "暗器":
                Global.mInterClient.IconTalk("anqi", "", "1000");
                break;
            case "护盾":
                Global.mInterClient.IconTalk("hudun", "", "1000");
                break;
            case "魂珠":
                Global.mInterClient.IconTalk("hunzhu", "", "1000");
                break;
        }
        PlayUpdateEffect = true;
    }

    public void OnJieSuoClicl() {
        JieSuoAnimation();
    }

    //开通
    public void OnKaiTongClick() {
        SetMsgToServer(menuName);
    }

    public void GoToMall() {
        Global.mInterClient.VcoinShopList(0, 0);
    }

    /// <summary>
    /// Fixes the background at 1072 by 594, offset to (71, -38).
    /// </summary>
    private void MakeBgSize() {
        bg.width = 1072;
        bg.height = 594;
        bg.transform.localPosition = new Vector3(71, -38, 0);
        bg.transform.localScale = Vector3.one;
        bg.MakePixelPerfect();
    }

    /// <summary>
    /// Each success restarts the sound and keeps the effect visible.
    /// </summary>
    private void SetSucessAine() {
        if (!Aduio.isPlaying) {
            Aduio.Stop();
        }
        if (!Texiao.activeSelf) {
            Texiao.SetActive(true);
        }
        Aduio.Play();
        // The effect hides 3 seconds after the last success.
        CancelInvoke("HideSuceesAine");
        Invoke("HideSuceesAine", 3f);
    }

    private void HideSuceesAine() {
        Texiao.SetActive(false);
    }

    /// <summary>
    /// Same grow step as JieSuoAnimation, but the chain shrinks the lock to 0.1 and ends in
    /// TextAnimationFinish.
    /// </summary>
    public void TextAnimation() {
        iTween.ScaleTo(suo, iTween.Hash("scale", new Vector3(suo.transform.localScale.x * 1.3f, suo.transform.localScale.y * 1.3f, 1),
                                               "time", 0.5f,
                                               "EaseType", iTween.EaseType.easeOutElastic,
                                               "oncomplete", "TextAnimationNext",
                                               "oncompleteTarget", gameObject));
    }

    private void TextAnimationNext() {
        iTween.ScaleTo(suo, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 1),
                                               "time", 0.1f,
                                               "EaseType", iTween.EaseType.easeOutElastic,
                                               "oncomplete", "TextAnimationFinish",
                                               "oncompleteTarget", gameObject));
    }

    /// <summary>
    /// Hides the lock and shows the attributes at y = -90 without sliding them back.
    /// </summary>
    private void TextAnimationFinish() {
        suo.SetActive(false);
        attributeShow.SetActive(true);
        attributeShow.transform.localPosition = new Vector3(0, -90, 0);
    }
}
