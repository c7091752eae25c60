/*
 * Runs the gem inlay page: on 16403, 16404 or an item change it rebuilds one row per equipment
 * bar, sorted by position, and keeps the chosen bar across rebuilds. In Start each hole gets its
 * index and this page, and it then shows the chosen bar's hole types, levels and gems. Gems picked
 * in the popup are queued in InlayTask, show in their holes at once, and go to the server with the
 * inlay button.
 */
using System.Collections.Generic;
using InterMsg;
using UnityEngine;
using ZalvaNo;

/// <summary>
/// The gem inlay page: one row a equipment bar the server defined holes for (16403), the holes of
/// the chosen bar with their gems (16404), and the gem popup. A gem picked for a hole is queued in
/// InlayTask (type ids per hole) and sent with the bar id.
/// </summary>
public class XiangQian : CustomBehavior
{
    public XQZhuangBei barTemplate;
    public GameObject barGrid;
    public List<BSXQHole> holes = new List<BSXQHole>();
    public GemsPopup gemsPopup;
    /// <summary>
    /// The index is the hole; 0 means nothing queued, and any other value is the gem type to inlay
    /// there.
    /// </summary>
    public int[] InlayTask = new int[4];

    private List<XQZhuangBei> bars = new List<XQZhuangBei>();
    private XQZhuangBei selected;

    void Awake()
    {
        MsgDispatch.AddListener(16403, OnChange);
        MsgDispatch.AddListener(16404, OnChange);
        MsgDispatch.AddListener((int)MsgID.ITEM_CHANGE, OnChange);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16403, OnChange);
        MsgDispatch.RemoveListener(16404, OnChange);
        MsgDispatch.RemoveListener((int)MsgID.ITEM_CHANGE, OnChange);
    }

    void Start()
    {
        for (int i = 0; i < holes.Count; i++)
        {
            holes[i].HoleIndex = i;
            holes[i].panel = this;
        }
        BuildBars();
    }

    void OnChange(object param)
    {
        // The server's answer to an inlay is the bar's new gems: the queue is done.
        if (param is int && selected != null && (int)param == selected.GetBarID())
            InlayTask = new int[4];
        BuildBars();
    }

    private void BuildBars()
    {
        List<EquipBarGemInfo> infos;
        // Copies the values under the dictionary's lock, so the sort and loop work on a snapshot.
        lock (Global.mInterClient.mEquipBarGemDefDic)
            infos = new List<EquipBarGemInfo>(Global.mInterClient.mEquipBarGemDefDic.Values);
        infos.Sort((a, b) => a.mPosID - b.mPosID);
        // Kept before the old rows are destroyed; the new row whose mPosID matches becomes
        // selected again.
        int selectedId = selected != null ? selected.GetBarID() : 0;
        foreach (XQZhuangBei bar in bars)
            Destroy(bar.gameObject);
        bars.Clear();
        selected = null;
        foreach (EquipBarGemInfo info in infos)
        {
            GameObject go = NGUITools.AddChild(barGrid, barTemplate.gameObject);
            go.name = info.mPosID.ToString();
            go.SetActive(true);
            XQZhuangBei bar = go.GetComponent<XQZhuangBei>();
            bar.SetPanel(this);
            bar.Init(info);
            bars.Add(bar);
            if (info.mPosID == selectedId)
                selected = bar;
        }
        barGrid.GetComponent<UIGrid>().Reposition();
        // On the first build selected is null, so bars[0] is chosen and, being a different bar,
        // the queue is cleared; a matched bar keeps its queue.
        if (selected == null && bars.Count > 0)
            SelectEquipBar(bars[0]);
        else
            RefreshHoles();
    }

    public void SelectEquipBar(XQZhuangBei bar)
    {
        if (bar != selected)
            InlayTask = new int[4];
        selected = bar;
        RefreshHoles();
    }

    private void RefreshHoles()
    {
        gemsPopup.ClosePopup();
        for (int i = 0; i < holes.Count; i++)
        {
            // A queued gem shows over the hole's current one: with InlayTask = {0, 5, 0, 0}, hole
            // 1 shows type 5 and the others their own gems.
            if (selected == null)
                holes[i].Set(0, 0, 0);
            else
                holes[i].Set(selected.GetHoleType(i), selected.GetHoleLevel(i), InlayTask[i] != 0 ? InlayTask[i] : selected.GetGemIdBySlot(i));
        }
    }

    public void OpenGems(BSXQHole hole)
    {
        Vector3 p = hole.transform.localPosition;
        gemsPopup.Init(hole, p.x, p.y, false, false);
    }

    public void SelectGemToHole(int hole, int type)
    {
        InlayTask[hole] = type;
        RefreshHoles();
    }

    public void InlayButtonClick()
    {
        if (selected == null || (InlayTask[0] == 0 && InlayTask[1] == 0 && InlayTask[2] == 0 && InlayTask[3] == 0))
            return;
        // The queue stays until OnChange gets the chosen bar's id back or another bar is selected.
        Global.mInterClient.GemStoneInlay(selected.GetBarID(), InlayTask[0], InlayTask[1], InlayTask[2], InlayTask[3]);
    }
}
