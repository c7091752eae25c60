/*
 * Builds the equipment-obtain window from server text. Init must receive the function name before
 * Start runs, because Start uses it to pick a layout mode and to send the opening IconTalk
 * request. The reply comes back as an NPCTALK message, which is only handled for window 68. Its
 * text is split on '@' into sections, and each '#'-separated entry becomes an item, star item or
 * row created from the prefabs. Rows get a reference back to this panel so a click can be
 * recorded.
 */
using ZalvaNo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipObtainWayPanel : CustomBehavior {

    public GameObject upTitleBg;
    public GameObject upTitle;
    public UILabel downTitle;

    public UIGrid starItemGrid;

    public Transform itemPanel;
    public Transform rowPanel;

    public UIGrid rowGrid;

    public EquipObtainWayStarItem starItemPrefab;
    public EquipObtainWayItem itemResource;
    public EquipObtainWayRow rowResource;

    public UIScrollBar rowScrollBar;

    private Dictionary<string, string> iconTalkDictionary;
    private Dictionary<string, int> modelDictionary;
    private string functionName;

    private bool isClickRow;

    /// <summary>
    /// Both tables are keyed by the same function names; a name missing from either makes the
    /// lookups in Start throw.
    /// </summary>
    public EquipObtainWayPanel() {
        // 功能名, 对话图标文件名
        iconTalkDictionary = new Dictionary<string, string>();
        iconTalkDictionary.Add("装备获取", "100");
        iconTalkDictionary.Add("元神", "200");
        iconTalkDictionary.Add("勋章", "300");
        iconTalkDictionary.Add("锻造", "400");
        iconTalkDictionary.Add("坐骑", "500");
        iconTalkDictionary.Add("翅膀", "600");
        iconTalkDictionary.Add("神器", "700");

        modelDictionary = new Dictionary<string, int>();
        modelDictionary.Add("装备获取", 1);
        modelDictionary.Add("勋章", 2);
        modelDictionary.Add("元神", 2);
        modelDictionary.Add("锻造", 2);
        modelDictionary.Add("坐骑", 2);
        modelDictionary.Add("翅膀", 2);
        modelDictionary.Add("神器", 2);
    }

    public override void Init(object param) {
        functionName = (string)param;
    }

    /// <summary>
    /// Called by a row just before its link is run.
    /// </summary>
    public void ClickRow() {
        isClickRow = true;
    }

    /// <summary>
    /// Init has to set functionName first; the dictionary lookups below throw if it is null or
    /// unknown.
    /// </summary>
    private void Start() {
        rowScrollBar.barSize = 0.17f;
        rowScrollBar.Velvovan_IsChange = true;
        EnterModel(modelDictionary[functionName]);
        Global.mInterClient.IconTalk("getweapon", string.Empty, iconTalkDictionary[functionName]);
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps each listener registration paired
    /// with the panel's active state.
    /// </summary>
    private void OnEnable() {
        MsgDispatch.AddListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }

    private void OnDisable() {
        MsgDispatch.RemoveListener((int)MsgID.NPCTALK, OnNpcTalkWindow);
    }

    private void OnDestroy() {
        if (isClickRow) {
            return;
        }
    }

    /// <summary>
    /// Mode 1 hides the star grid and keeps the item strip; mode 2 hides the item strip and its
    /// title but keeps the star grid.
    /// </summary>
    private void EnterModel(int model) {
        switch (model) {
            case 1:
                starItemGrid.gameObject.SetActive(false);
                break;
            case 2:
                upTitleBg.SetActive(false);
                upTitle.SetActive(false);
                itemPanel.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// message from server
    /// </summary>
    private void OnNpcTalkWindow(object param) {
        // Casts assume the server sends int window and talk ids and a string message; only the
        // text before the first '?' is parsed.
        Dictionary<object, object> msg = (Dictionary<object, object>)param;
        int windowId = (int)msg["windowid"];
        int talkId = (int)msg["talkid"];
        if (windowId != 68) {
            return;
        }
        string context = (string)msg["msg"];
        context = context.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];
        switch (talkId) {
            case 0:
                HandleTalkId0(context);
                break;
            case 1:
                HandleTalkId1(context);
                break;
        }
    }

    /// <summary>
    /// 装备获取途径 ( talkId0 windowId68)
    /// </summary>
    /// <param name="msg"></param>
    private void HandleTalkId0(string msg) {
        // Expects "items@rows": items go into the horizontal strip and rows into the scrolling
        // list, under a fixed window name and lower title.
        string[] values = msg.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

        SetWindosName("装备获取");
        SetDownTitle("装备获取途径");
        HandleItem(values[0]);
        HandleRow(values[1]);
    }

    /// <summary>
    /// 装备升星提示 勋章 锻造 元神 坐骑 翅膀 神器 ( talkId1 windowId68)
    /// </summary>
    /// <param name="msg"></param>
    private void HandleTalkId1(string msg) {
        // Expects "windowName@starItems@lowerTitle@rows", four '@' sections in that order.
        string[] vlaues = msg.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);

        SetWindosName(vlaues[0]);
        HandleStarItem(vlaues[1]);
        SetDownTitle(vlaues[2]);
        HandleRow(vlaues[3]);
    }

    private void HandleItem(string content) {
        List<EquipObtainWayItem> items = new List<EquipObtainWayItem>();
        string[] contents = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string each in contents) {
            EquipObtainWayItem newItem = Instantiate(this.itemResource) as EquipObtainWayItem;
            newItem.transform.parent = itemPanel;
            newItem.transform.localScale = Vector3.one;
            newItem.Init(each);
            newItem.SetDragView(itemPanel.GetComponent<UIScrollView>());
            items.Add(newItem);
        }

        AdjustItemsPosition(items);
    }

    /// <summary>
    /// Places items left to right 305 units apart from x = -504, so the third item (i = 2) sits at
    /// x = 106; the list must hold at least one item for the last-arrow step.
    /// </summary>
    private void AdjustItemsPosition(List<EquipObtainWayItem> itemList) {
        int gap = 305;
        for (int i = 0; i < itemList.Count; i++) {
            EquipObtainWayItem each = itemList[i];
            each.transform.localPosition = new Vector3(-504 + i * gap, 38, 0);
        }
        //最后一项不显示箭头
        itemList[itemList.Count - 1].HideArrow();
    }

    private void HandleStarItem(string content) {
        string[] contentValues = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < contentValues.Length; i++) {
            EquipObtainWayStarItem item = Instantiate(starItemPrefab) as EquipObtainWayStarItem;
            item.transform.parent = starItemGrid.transform;
            item.transform.localScale = Vector3.one;
            item.Init(contentValues[i]);
        }
        starItemGrid.Reposition();
    }

    /// <summary>
    /// Rows are added under the grid and laid out once by Reposition after all are created.
    /// </summary>
    private void HandleRow(string content) {
        string[] contents = content.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string each in contents) {
            EquipObtainWayRow newRow = Instantiate(rowResource) as EquipObtainWayRow;
            newRow.transform.parent = rowGrid.transform;
            newRow.transform.localScale = Vector3.one;
            newRow.Init(each);
            newRow.SetDragView(rowPanel.GetComponent<UIScrollView>());
            newRow.SetEquipObtainWayPanel(this);
        }
        rowGrid.Reposition();
    }

    private void SetDownTitle(string title) {
        downTitle.text = title;
        downTitle.gameObject.SetActive(true);
    }

    private void SetWindosName(string name) {
        AfMenuController.InstanceSetTitle(name);
    }
}
