/*
 * Drives a notice board with three tabs: a notice list, an FAQ page and an about page. Init takes
 * a settings dictionary and a notice list, sorts the notices and builds one list entry each; an
 * entry's click comes back through ShowDetail_Click. Detail text is fetched by POST (FAQ and about
 * text also cached on disk by version), cut into pages in AllmContent, then laid out by a chain of
 * CreatLabel coroutines that stack labels downward through the shared mPosY. mPanelState selects
 * the tab, and labelRun lets DestroyLabels stop a layout still in progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class BullentinController : CustomBehavior
{
    #region Attribute

    public UIPanel CommonTran;
    public UIPanel SpecialTran;
    public UIPanel ContentTran;
    public UIScrollBar mScrollBar;
    public UIScrollBar ContentScrollBar;
    public UIScrollView mScrollView;
    public UIScrollView ContentScrollView;
    public GameObject GGPrefab;
    public GameObject LabelPrefab;
    public GameObject AllPrePanel;
    public GameObject DespPanel;
    public UISprite GGButtonBG;
    public UISprite FAQButtonBG;
    public UISprite AboutButtonBG;
    public UILabel mTitle;
    public UILabel mTime;
    public UILabel DetailBack;
    /// <summary>
    /// Selected tab: 0 list or notice detail, 1 FAQ, 2 about; tab handlers return early on their
    /// own value, and ShowDetail_Click and GetContent branch on it.
    /// </summary>
    public int mPanelState = 0;
    /// <summary>
    /// Count of type "21" entries placed by SetGongGaoPrefab; more than three turns list scrolling
    /// on.
    /// </summary>
    public int CommNum;
    private UIMsgReceive mUIMsgReceive;
    /// <summary>
    /// Content pages keyed from 1 upward; CreatLabel walks the keys in order and stops at the first
    /// missing one.
    /// </summary>
    private Dictionary<int, string> AllmContent = new Dictionary<int, string>();
    List<BullentinData> mDataList = new List<BullentinData>();
    /// <summary>
    /// Settings from Init holding the FAQ and about ids, cache versions and titles, read by key.
    /// </summary>
    Dictionary<string, string> mBullentinString = new Dictionary<string, string>();
    /// <summary>
    /// Maximum characters per content label; longer text is cut at fixed offsets of this length.
    /// </summary>
    private int PageLength = 3900;
    private int ArrowCount;
    private int TotalPage;
    /// <summary>
    /// Y for the next content label; reset to 113.5 per layout and lowered by each placed label's
    /// height.
    /// </summary>
    private float mPosY;
    private float BackLabelChangeTime;
    /// <summary>
    /// CreatLabel waits this plus 0.05 seconds before the next page, so each label's height is
    /// subtracted from mPosY before its successor is positioned.
    /// </summary>
    private float FreshTime = 0.1f;
    // Counts the layouts DestroyLabels has ended; a page of an ended layout is not added.
    private int labelRun;
    private bool ShowDetail;
    #endregion
    #region Life

    /// <summary>
    /// param must be a Dictionary&lt;string, object&gt; with "type" and "content" keys, or the cast
    /// or indexer throws. "type" goes to the base class and becomes the settings; "content" becomes
    /// the notice list. Both use as, so a value of another type becomes null, and a null list skips
    /// building the board.
    /// </summary>
    public override void Init(object param)
    {
        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        Dictionary<string, object> dic = (Dictionary<string, object>)param;
        object type = dic["type"];
        object cont = dic["content"];
        base.Init(type);
        this.mBullentinString = type as Dictionary<string, string>;
        mDataList = cont as List<BullentinData>;
        if (mDataList != null)
        {
            InitBullentin();
        }
    }

    void Start()
    {
        mScrollBar.barSize = 0.231884f;
        mScrollBar.Velvovan_IsChange = true;
        ContentScrollBar.barSize = 0.21334f;
        ContentScrollBar.Velvovan_IsChange = true;
    }

    /// <summary>
    /// While a notice detail is open, every 0.3 seconds of real time ArrowCount advances through 0
    /// to 3 and the back label shows that many arrow marks. Time is deltaTime divided by timeScale,
    /// e.g. 0.05 at timeScale 0.5 adds 0.1; at timeScale 0 nothing accumulates.
    /// </summary>
    void Update()
    {
        if (ShowDetail == true)
        {
            if (Time.timeScale > 0)
                BackLabelChangeTime += Time.deltaTime / Time.timeScale;
            if (BackLabelChangeTime >= 0.3f)
            {
                BackLabelChangeTime = 0;
                switch (ArrowCount)
                {
                    case 0:
                        DetailBack.text = "返回";
                        break;
                    case 1:
                        DetailBack.text = "< 返回";
                        break;
                    case 2:
                        DetailBack.text = "<< 返回";
                        break;
                    case 3:
                        DetailBack.text = "<<< 返回";
                        break;
                }

                ArrowCount++;
                if (ArrowCount > 3)
                    ArrowCount = 0;
            }
        }
    }

    #endregion

    #region ManageBullentin
    /// <summary>
    /// Order follows BullentinData's own comparison. With no notices the about page opens instead,
    /// which needs mPanelState not already 2 and a non-empty "AboutGameggID" setting; otherwise the
    /// panel stays as it is.
    /// </summary>
    public void InitBullentin()
    {
        if (mDataList.Count > 0)
        {
            mDataList.Sort();
            SetGongGaoPrefab();
        }
        else
        {
            About_Click();
        }
    }

    /// <summary>
    /// mPanelState starts at 0, so this tab does nothing until another tab has been chosen.
    /// </summary>
    public void GongGao_Click()
    {
        if (mPanelState == 0) return;
        GGButtonBG.spriteName = "shangan_hong";
        GGButtonBG.MakePixelPerfect();
        FAQButtonBG.spriteName = "shangan_hei";
        FAQButtonBG.MakePixelPerfect();
        AboutButtonBG.spriteName = "shangan_hei";
        AboutButtonBG.MakePixelPerfect();
        mPanelState = 0;
        BackToList_Click();
    }

    public void FAQ_Click()
    {
        if (mPanelState == 1) return;
        // Opens only when a non-empty FAQ id is configured; otherwise buttons and state stay
        // unchanged.
        if (!mBullentinString.ContainsKey("FAQggID") || string.IsNullOrEmpty(mBullentinString["FAQggID"])) return;
        GGButtonBG.spriteName = "shangan_hei";
        GGButtonBG.MakePixelPerfect();
        FAQButtonBG.spriteName = "shangan_hong";
        FAQButtonBG.MakePixelPerfect();
        AboutButtonBG.spriteName = "shangan_hei";
        AboutButtonBG.MakePixelPerfect();
        mPanelState = 1;
        ShowDetail_Click();
    }

    public void About_Click()
    {
        if (mPanelState == 2) return;
        if (!mBullentinString.ContainsKey("AboutGameggID") || string.IsNullOrEmpty(mBullentinString["AboutGameggID"])) return;

        GGButtonBG.spriteName = "shangan_hei";
        GGButtonBG.MakePixelPerfect();
        FAQButtonBG.spriteName = "shangan_hei";
        FAQButtonBG.MakePixelPerfect();
        AboutButtonBG.spriteName = "shangan_hong";
        AboutButtonBG.MakePixelPerfect();
        mPanelState = 2;
        ShowDetail_Click();
    }

    /// <summary>
    /// Ends and clears any content layout, resets the list panel and shows the list scroll bar only
    /// for more than three common entries, as SetGongGaoPrefab does.
    /// </summary>
    public void BackToList_Click()
    {
        DestroyLabels();
        ReSetDragPanel();
        if (CommNum > 3)
        {
            mScrollView.enabled = true;
            mScrollBar.gameObject.SetActive(true);
        }
        else
        {
            mScrollView.enabled = false;
            mScrollBar.gameObject.SetActive(false);
        }
        AllPrePanel.SetActive(true);
        DespPanel.SetActive(false);
        ShowDetail = false;

        mTitle.text = string.Empty;
        mTime.text = string.Empty;
    }

    /// <summary>
    /// List entries call this through SendMessage with their notice; FAQ_Click and About_Click call
    /// it without one, since their content comes from mPanelState and the settings ids. mData is
    /// only read in state 0.
    /// </summary>
    void ShowDetail_Click(BullentinData mData = null)
    {
        DestroyLabels();
        ReSetContentDragPanel();
        AllPrePanel.SetActive(false);
        DespPanel.SetActive(true);
        // The loading overlay is raised above the board while content loads and is lowered again
        // once text arrives or the load fails.
        mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 550, 0);
        mUIMsgReceive.JiaZai.SetActive(true);

        switch (mPanelState)
        {
            case 0:
                ShowDetail = true;
                DetailBack.gameObject.SetActive(true);
                // These string-based Stop/Start pairs cancel a previous load of either kind, so
                // a fast second click does not stack results.
                StopCoroutine("GetContent");
                StopCoroutine("GetBullebtinContent");
                StartCoroutine("GetBullebtinContent", mData);
                break;
            case 1:
                ShowDetail = false;
                DetailBack.gameObject.SetActive(false);
                if (mBullentinString.ContainsKey("FAQggID"))
                {
                    StopCoroutine("GetBullebtinContent");
                    StopCoroutine("GetContent");
                    StartCoroutine("GetContent", mBullentinString["FAQggID"]);
                }
                break;
            case 2:
                ShowDetail = false;
                DetailBack.gameObject.SetActive(false);
                if (mBullentinString.ContainsKey("AboutGameggID"))
                {
                    StopCoroutine("GetBullebtinContent");
                    StopCoroutine("GetContent");
                    StartCoroutine("GetContent", mBullentinString["AboutGameggID"]);
                }
                break;
        }
    }

    /// <summary>
    /// The channel is split on '_' and its first two parts sent as operating and platform, e.g.
    /// "a_b_c" gives "a" and "b"; with fewer than two parts both stay empty. On success the title,
    /// date span and paginated body are shown.
    /// </summary>
    IEnumerator GetBullebtinContent(BullentinData mData)
    {
        string channel = mUIMsgReceive.m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty; ;
        if (!string.IsNullOrEmpty(channel))
        {
            string[] data = channel.Split('_');
            if (data.Length > 1)
            {
                operating = data[0];
                platform = data[1];
            }
        }
        string ggid = mData.ggID.ToString();
        string uid = mUIMsgReceive.m_Recieve.uid;
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");

        WWWForm form = new WWWForm();
        form.AddField("func", "getNoticeContent");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("ggid", ggid);
        form.AddField("uid", uid);
        form.AddField("extra", extra);
        WWW getData = null;

        string choosedIp = Global.GetBestIP();
        getData = new WWW("http://" + choosedIp + "/server/getjson.php", form);
        yield return getData;
        if (getData != null)
        {
            if (getData.error != null)
            {
                Debug.Log("getData.error = " + getData.error);
                mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                mUIMsgReceive.JiaZai.SetActive(false);
            }
            else
            {
                mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                mUIMsgReceive.JiaZai.SetActive(false);

                mTitle.text = Replacebr(mData.title);
                mTitle.transform.localPosition = new Vector3(0, 92, 0);
                // Each time keeps only the text before its first space, joined by " ~ ".
                mTime.text = Replacebr(mData.startTime.Substring(0, mData.startTime.IndexOf(" "))) + " ~ " + Replacebr(mData.endTime.Substring(0, mData.endTime.IndexOf(" ")));

                // Empty text gives one placeholder page; up to PageLength characters one page;
                // longer text ceil(length / PageLength) pages. For 8000 characters: 8000 / 3900 is
                // 2 remainder 200, so pages of 3900, 3900 and 200; exactly 7800 gives 2 pages.
                TotalPage = 0;
                AllmContent.Clear();
                if (string.IsNullOrEmpty(getData.text))
                {
                    TotalPage = 1;
                    AllmContent.Add(1, "暂无内容");
                }
                else if (getData.text.Length <= this.PageLength)
                {
                    TotalPage = 1;
                    AllmContent.Add(1, getData.text);
                }
                else
                {
                    if (getData.text.Length % PageLength == 0)
                    {
                        TotalPage = getData.text.Length / PageLength;
                    }
                    else
                    {
                        TotalPage = (getData.text.Length / PageLength) + 1;
                    }
                    for (int i = 1; i < TotalPage + 1; i++)
                    {
                        if (i == TotalPage)
                        {
                            AllmContent.Add(i, getData.text.Substring(PageLength * (i - 1)));
                        }
                        else
                        {
                            AllmContent.Add(i, getData.text.Substring(PageLength * (i - 1), PageLength));
                        }
                    }
                }

                SetContentLabels();
            }
            getData.Dispose();
        }
    }

    /// <summary>
    /// The cache file comes from mPanelState and the matching version setting; if it exists it is
    /// read without network access, otherwise the text is fetched and, when a cache path exists,
    /// written there.
    /// </summary>
    IEnumerator GetContent(string ggID)
    {
        string localpath = string.Empty;
        switch (mPanelState)
        {
            case 1:
                if (mBullentinString.ContainsKey("FAQVersion"))
                {
                    localpath = GetCachePath("/cache/data/notice/faq/", mBullentinString["FAQVersion"]);
                }
                break;
            case 2:
                if (mBullentinString.ContainsKey("AboutGameVersion"))
                {
                    localpath = GetCachePath("/cache/data/notice/aboutgame/", mBullentinString["AboutGameVersion"]);
                }
                break;

        }

        // An empty localpath (no version key or a rejected version) never exists, so such pages
        // are always fetched and never cached.
        if (File.Exists(localpath))
        {
            SetOtherContent(System.Text.Encoding.UTF8.GetString(Global.ReadBytes(localpath)));
        }
        else
        {
            string channel = mUIMsgReceive.m_Recieve.getChannel();
            string operating = string.Empty;
            string platform = string.Empty; ;
            if (!string.IsNullOrEmpty(channel))
            {
                string[] data = channel.Split('_');
                if (data.Length > 1)
                {
                    operating = data[0];
                    platform = data[1];
                }
            }
            string uid = mUIMsgReceive.m_Recieve.uid;
            string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");

            WWWForm form = new WWWForm();
            form.AddField("func", "getNoticeContent");
            form.AddField("operating", operating);
            form.AddField("platform", platform);
            form.AddField("ggid", ggID);
            form.AddField("uid", uid);
            form.AddField("extra", extra);

            string choosedIp = Global.GetBestIP();
            using (WWW www = new WWW("http://" + choosedIp + "/server/getjson.php", form))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    SetOtherContent(www.text);
                    if (!string.IsNullOrEmpty(localpath) && localpath.Contains("/"))
                    {
                        // Deleting the folder clears files of older versions before the current
                        // version's file is written.
                        string dirPath = localpath.Substring(0, localpath.LastIndexOf('/'));

                        if (Directory.Exists(dirPath))
                        {
                            Directory.Delete(dirPath, true);
                        }

                        Global.WriteBytes(localpath, www.bytes);
                    }
                }
                else
                {
                    Debug.Log("www.error = " + www.error);
                    mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                    mUIMsgReceive.JiaZai.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Builds APP_Path + folder + version + ".txt", e.g. version "12" gives
    /// ".../cache/data/notice/faq/12.txt". A version that is empty, holds invalid file name
    /// characters, or is not a bare name (Path.GetFileName("../x") is "x") yields an empty string,
    /// which disables caching.
    /// </summary>
    private string GetCachePath(string folder, string version)
    {
        if (string.IsNullOrEmpty(version) || Path.GetFileName(version) != version || version.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
        {
            return string.Empty;
        }
        return Global.APP_Path + folder + version + ".txt";
    }

    /// <summary>
    /// Titles come from the settings for the current tab and the date line is cleared; pagination
    /// matches GetBullebtinContent.
    /// </summary>
    private void SetOtherContent(string date)
    {
        mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
        mUIMsgReceive.JiaZai.SetActive(false);
        mTitle.transform.localPosition = new Vector3(0, 85, 0);
        switch (mPanelState)
        {
            case 1:
                if (mBullentinString.ContainsKey("FAQString"))
                {
                    mTitle.text = mBullentinString["FAQString"];
                }
                break;
            case 2:
                if (mBullentinString.ContainsKey("AboutGameString"))
                {
                    mTitle.text = mBullentinString["AboutGameString"];
                }
                break;
        }

        mTime.text = string.Empty;

        TotalPage = 0;
        AllmContent.Clear();
        if (string.IsNullOrEmpty(date))
        {
            TotalPage = 1;
            AllmContent.Add(1, "暂无内容");
        }
        else if (date.Length <= this.PageLength)
        {
            TotalPage = 1;
            AllmContent.Add(1, date);
        }
        else
        {
            if (date.Length % this.PageLength == 0)
            {
                TotalPage = date.Length / this.PageLength;
            }
            else
            {
                TotalPage = (date.Length / this.PageLength) + 1;
            }
            for (int i = 1; i < TotalPage + 1; i++)
            {
                if (i == TotalPage)
                {
                    AllmContent.Add(i, date.Substring(this.PageLength * (i - 1)));
                }
                else
                {
                    AllmContent.Add(i, date.Substring(this.PageLength * (i - 1), this.PageLength));
                }
            }
        }
        SetContentLabels();

    }

    /// <summary>
    /// Nothing happens when no pages exist.
    /// </summary>
    void SetContentLabels()
    {
        if (AllmContent == null || AllmContent.Count == 0) return;
        mPosY = 113.5f;
        StartCoroutine(CreatLabel());
    }

    #endregion

    #region ManagePrefab

    /// <summary>
    /// The run number captured before waiting is compared afterwards: if DestroyLabels ran
    /// meanwhile, this page and all later ones are dropped. Page 1 also decides whether content
    /// scrolling is enabled.
    /// </summary>
    IEnumerator CreatLabel(int page = 1, float waittime = 0f)
    {
        int run = labelRun;
        yield return new WaitForSeconds(waittime);
        {
            if (run == labelRun && AllmContent.ContainsKey(page))
            {
                GameObject go = GameObject.Instantiate(LabelPrefab) as GameObject;
                BullentinLabel mLabel = go.GetComponent<BullentinLabel>();
                mLabel.mContent.text = Replacebr(AllmContent[page]);

                if (mLabel.mContent.bitmapFont != null)
                {
                    mLabel.mContent.UpdateNGUIText();
                }

                go.transform.parent = ContentTran.transform;
                go.transform.localPosition = new Vector3(-400, mPosY, 0);
                go.transform.localScale = Vector3.one;
                if (page == 1)
                {
                    StartCoroutine(SetContentScroll(mLabel, true));
                }
                else
                {
                    StartCoroutine(SetContentScroll(mLabel, false));
                }

                if (AllmContent.Count > page)
                {
                    StartCoroutine(CreatLabel(page + 1, FreshTime + 0.05f));
                }
            }
        }
    }


    /// <summary>
    /// Type "22" entries go to the special panel's origin; type "21" entries stack downward in the
    /// common panel, each BG height plus 10 below the last, e.g. heights of 120 give y 0, -130,
    /// -260.
    /// </summary>
    private void SetGongGaoPrefab()
    {
        float PosY = 0;
        CommNum = 0;
        foreach (BullentinData mData in mDataList)
        {
            GameObject go = Instantiate(GGPrefab) as GameObject;
            BullebtinPrefab mPre = go.GetComponent<BullebtinPrefab>();
            switch (mData.Type)
            {
                case "22":
                    go.transform.parent = SpecialTran.transform;
                    go.transform.localPosition = Vector3.zero;
                    break;
                case "21":
                    go.transform.parent = CommonTran.transform;
                    go.transform.localPosition = new Vector3(0, PosY, 0);
                    PosY -= mPre.BG.height + 10;
                    CommNum++;
                    break;
            }
            go.transform.localScale = Vector3.one;
            mPre.SetData(this.gameObject, mData);
        }
        ReSetDragPanel();
        if (CommNum > 3)
        {
            mScrollView.enabled = true;
            mScrollBar.gameObject.SetActive(true);
        }
        else
        {
            mScrollView.enabled = false;
            mScrollBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Null or empty input is returned as given.
    /// </summary>
    private string Replacebr(string desp)
    {
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("[br]", "\n");
        }
        return desp;
    }

    #endregion

    #region DynamicScroll

    /// <summary>
    /// Restores the list panel's position and clip and removes any SpringPanel so it cannot move
    /// the panel off the restored position; scrolling is left off for callers to enable.
    /// </summary>
    private void ReSetDragPanel()
    {
        SpringPanel mDragPanel = CommonTran.GetComponent<SpringPanel>();
        if (mDragPanel != null)
        {
            Destroy(mDragPanel);
        }
        CommonTran.transform.localPosition = new Vector3(0, 88, 0);
        CommonTran.clipOffset = new Vector2(0, 10);
        CommonTran.baseClipRegion = new Vector4(0, -98, 870, 284);
        CommonTran.clipSoftness = new Vector2(11, 11);

        mScrollBar.value = 0f;
        mScrollView.enabled = false;
        mScrollBar.gameObject.SetActive(false);
    }

    private void ReSetContentDragPanel()
    {
        SpringPanel mDragPanel = ContentTran.GetComponent<SpringPanel>();
        if (mDragPanel != null)
        {
            Destroy(mDragPanel);
        }
        ContentTran.transform.localPosition = new Vector3(0, -111, 0);
        ContentTran.clipOffset = new Vector2(0, -9);
        ContentTran.baseClipRegion = new Vector4(0, -18, 870, 282);
        ContentScrollBar.value = 0f;
        ContentScrollView.enabled = false;
        ContentScrollBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// After FreshTime, moves mPosY below the label and sizes its collider to the text, centred at
    /// (width/2, -height/2) so it spans right and down from the label's position. For page 1,
    /// scrolling turns on with more pages or a page taller than the clip height of 282.
    /// </summary>
    IEnumerator SetContentScroll(BullentinLabel mLabel, bool IsFirst = false)
    {
        yield return new WaitForSeconds(FreshTime);
        if (mLabel != null)
        {
            // The next label is placed at mPosY, below the whole of this one.
            mPosY -= mLabel.mContent.height;
            mLabel.mCollider.size = new Vector3(mLabel.mContent.width, mLabel.mContent.height, 0f);
            mLabel.mCollider.center = new Vector3(mLabel.mContent.width / 2f, -mLabel.mContent.height / 2f, 0f);

            if (IsFirst)
            {
                if (AllmContent.Count > 1 || mLabel.mContent.height > ContentTran.baseClipRegion.w)
                {
                    ContentScrollView.enabled = true;
                    ContentScrollBar.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Runs before each new detail view and on return to the list, so a new layout never mixes with
    /// labels of the previous one.
    /// </summary>
    private void DestroyLabels()
    {
        foreach (Transform transform in ContentTran.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }
        labelRun++;
    }

    private void DestroyPrefabs()
    {
        foreach (Transform transform in CommonTran.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }

        foreach (Transform transform in SpecialTran.transform)
        {
            GameObject.Destroy(transform.gameObject);
        }
    }

    #endregion

    #region OtherLogic

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    #endregion
}
