/*
 * Fills a reward row from a tagged string: the text between "[item]" and the next "[-]" holds a
 * title, then a ':', then a comma list of item type IDs. The title goes to the label, and each ID
 * becomes a scaled RewardItem in the grid.
 */
using UnityEngine;
using System;

public class FBTaskItemRow : FBTaskWidget
{
    public UILabel labelTitle;
    public RewardItem itemPrefab;
    public UIGrid itemGrid;

    public override void SetData(string content)
    {
        // Example: "x[item]Reward:1001,1002[-]" gives the title Reward and items 1001 and 1002;
        // adding 6 skips the length of "[item]".
        int p = content.IndexOf("[item]");
        p += 6;
        content = content.Substring(p);
        int f = content.IndexOf("[-]");
        content = content.Substring(0, f);
        string[] ss = Global.SplitString(content, ':');

        labelTitle.text = "[deb608]" + ss[0] + ":[-]";

        string[] items = Global.SplitString(ss[1], ',');
        for (int i = 0; i < items.Length; ++i)
        {
            int typeID = int.Parse(items[i]);
            MakeItem(typeID);
        }
        itemGrid.Reposition();
    }

    private RewardItem MakeItem(int typeID)
    {
        RewardItem copy = UnityEngine.Object.Instantiate(itemPrefab) as RewardItem;
        copy.gameObject.SetActive(true);
        itemGrid.AddChild(copy.transform);

        TransformUtil.SetScale(copy.transform, 0.7f);
        copy.AutoSetData(typeID, "0");
        return copy;
    }
}
