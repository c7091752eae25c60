/*
 * Shows one step of an equipment-obtain path. Init splits an underscore-separated record into
 * name, item type id, level text and two colour codes, fills both labels and the name gradient,
 * then passes the type id to the inherited AutoSetData. The panel that creates it can later hide
 * its arrow or attach it to a scroll view.
 */
using System;
using UnityEngine;

public class EquipObtainWayItem : RewardItem {
    public UILabel labelUp;
    public UILabel labelDown;
    public GameObject spriteArrow;
    public UIDragScrollView dragView;

    public void Init(string content) {
        string[] values = content.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

        string name = values[0];
        string typeIdStr = values[1];
        string lvStr = values[2];
        string upColorStr = values[3];
        string downColorStr = values[4];

        ShowUpAndDownLabel(name, lvStr, upColorStr, downColorStr);

        HandleTypeId(typeIdStr);
    }

    public void HideArrow() {
        spriteArrow.SetActive(false);
    }

    public void SetDragView(UIScrollView view) {
        dragView.scrollView = view;
    }

    private void ShowUpAndDownLabel(string name, string lvStr, string upColorStr, string downColorStr) {
        labelUp.text = name;
        labelDown.text = lvStr;
        Color upColor = AnalyzeColor(upColorStr);
        Color downColor = AnalyzeColor(downColorStr);
        labelUp.gradientTop = upColor;
        labelUp.gradientBottom = downColor;
        labelDown.color = upColor;
    }

    private Color AnalyzeColor(string colorStr) {
        // Expects one leading character, then red, 'G', green, 'B', blue; for example "R255G128B0"
        // splits to blue "0", green "128" and red "255", and each is divided by 255 into the 0 to
        // 1 colour range.
        string[] splitStrArray = colorStr.Split(new char[] { 'B' }, StringSplitOptions.RemoveEmptyEntries);
        string blue = splitStrArray[1];
        splitStrArray = splitStrArray[0].Split(new char[] { 'G' }, StringSplitOptions.RemoveEmptyEntries);
        string green = splitStrArray[1];
        string red = splitStrArray[0].Substring(1);
        return new Color(float.Parse(red) / 255, float.Parse(green) / 255, float.Parse(blue) / 255);
    }

    private void HandleTypeId(string typeIdStr) {
        int equipId = int.Parse(typeIdStr);
        AutoSetData(equipId, "0");
    }
}
