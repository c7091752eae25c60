// UI界面上保存的宝石
using UnityEngine;
using InterMsg;
using System.Collections.Generic;

/// <summary>
/// Popup that lists the bag gems fitting one inlay hole, with a count for each type, and hands the
/// chosen gem to the inlay panel.
/// </summary>
public class GemsPopup : MonoBehaviour {
    public XiangQian XiangQianPanel;
    BSXQHole targetHole;

    private class ItemPair : System.IComparable {
        public int typeID;
        public int num;
        public ItemPair(int itemTypeID, int num) {
            this.typeID = itemTypeID;
            this.num = num;
        }
        int System.IComparable.CompareTo(object obj) {
            // The reversed comparison sorts in descending order: comparing ID 5 with ID 9 gives 9
            // - 5 = 4, so 9 is placed first.
            return (obj as ItemPair).typeID - typeID;
        }
    }

    public void Init(BSXQHole targetHole, float x, float y, bool flipX, bool flipY) {
        this.targetHole = targetHole;
        // Type must be set before FindFitGem because IsFit filters on it; the counts are then
        // sorted and laid out in that order.
        this.type = targetHole.type;

        gameObject.SetActive(true);
        transform.localPosition = new Vector3(x, y, 0f);

        FindFitGem();
        sortGems();
        GenerateGems(flipX, flipY);
    }

    private void GenerateGems(bool flipX, bool flipY) {

        int itemCount = itemPairs.Count;
        // With nothing to show, the popup closes, an alert chosen by hole type appears, and the
        // position and scale tweens are skipped.
        if (itemCount == 0) {
            ClosePopup();
            string errMsg = "";
            switch (type) {
                case 0:
                    errMsg = "您没有合适的紫色血魔宝石！";
                    break;
                case 1:
                    errMsg = "您没有合适的橙红色物防宝石！";
                    break;
                case 2:
                    errMsg = "您没有合适的绿色魔防宝石！";
                    break;
                case 3:
                    errMsg = "您没有合适的红色物攻宝石！";
                    break;
                case 4:
                    errMsg = "您没有合适的蓝色魔攻宝石！";
                    break;
                case 5:
                    errMsg = "您没有合适的黄色道攻宝石！";
                    break;
                default:
                    errMsg = "您没有与本装备基础属性相符的宝石！";
                    break;
            }
            Global.Alert(errMsg);
            return;
        } else {
            // Cells are 110 units square, four per row. For example, 3 gems give a 330 × 110
            // background, 5 to 8 gems give two rows at 440 × 220, and more than 8 keep that height
            // with scrolling turned on.
            if (itemCount <= 4) {
                BG.width = 110 * itemCount;
                BG.height = 110;
                gemParent.verticalScrollBar.gameObject.SetActive(false);
                gemParent.enabled = false;
            } else if (itemCount <= 8) {
                BG.width = 440;
                BG.height = 220;
                gemParent.verticalScrollBar.gameObject.SetActive(false);
                gemParent.enabled = false;
            } else {
                BG.width = 455;
                BG.height = 220;
                gemParent.verticalScrollBar.gameObject.SetActive(true);
                gemParent.enabled = true;
                gemParent.Press(true);
            }

            for (int i = 0; i < itemCount; i++) {
                GenerateOneGem(itemPairs[i], i);
            }
        }

        Vector3 toPos = transform.localPosition;
        // Flipping moves the popup so it opens to the left of or above the given point, e.g. x =
        // 200 with a width of 440 ends at -240.
        if (flipX) {
            toPos.x -= BG.width;
        }
        if (flipY) {
            toPos.y += BG.height;
        }
        toPos = new Vector3(toPos.x, toPos.y, toPos.z);
        BGBorder.UpdateAnchors();
        TweenPosition.Begin(this.gameObject, 0.3f, toPos);
        // Starts at a tenth of full size and grows while it moves, both over 0.3 seconds.
        this.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        TweenScale.Begin(this.gameObject, 0.3f, Vector3.one);
    }

    // 宝石按类型ID降序排序
    private void sortGems() {
        itemPairs = new List<ItemPair>();
        foreach (var pair in GemsTypeAndNum) {
            itemPairs.Add(new ItemPair(pair.Key, pair.Value));
        }
        itemPairs.Sort();
    }

    // 从保存的所有宝石中查找当位匹配的宝石
    private void FindFitGem() {
        GemsTypeAndNum = new Dictionary<int, int>();
        foreach (object item in Global.mInterClient.mMainCharacter.mItems.Values) {
            InterItem itemData = item as InterItem;
            if (itemData == null) { continue; }
            if (IsFit(itemData)) {
                // Stacks of the same type add up, e.g. stacks of 3 and 2 give 5.
                if (GemsTypeAndNum.ContainsKey(itemData.mTypeID))
                    GemsTypeAndNum[itemData.mTypeID] += itemData.mZipNum;
                else
                    GemsTypeAndNum.Add(itemData.mTypeID, itemData.mZipNum);
            }
        }
        MinusUsedGems();
    }

    // 与现有宝石是否匹配
    private bool IsFit(InterItem gem) {
        if (!EquipUtil.IsItemInBag(gem)) {
            return false;
        }
        if (!InterItemDef.IsGemStone(gem.mTypeID) || gem.mSubType == 0) { return false; }

        // Type 100 accepts any gem; otherwise subtype minus 100 must equal the hole type, e.g.
        // subtype 103 fits type 3.
        if (this.type == 100) { return true; }

        if (gem.mSubType - 100 != this.type) { return false; }
        return true;
    }

    public void SelectGem(int GemTypeID) {
        // Picking the gem already in this hole just closes the popup.
        if (GemTypeID == this.targetHole.gemID) {
            ClosePopup();
            return;
        }
        if (GemsTypeAndNum[GemTypeID] > 0) {
            GemsTypeAndNum[GemTypeID] -= 1;
            XiangQianPanel.SelectGemToHole(targetHole.HoleIndex, GemTypeID);
        }
        ClosePopup();
        // The inlay action runs whether or not a gem was taken from the count and assigned to the
        // hole above.
        XiangQianPanel.InlayButtonClick();
    }

    public void ClosePopup() {
        gemParent.verticalScrollBar.value = 0f;
        this.gameObject.SetActive(false);
        foreach (Transform item in gemParent.transform) {
            // The template cell lives under the same parent and is kept; every generated cell is
            // destroyed.
            if (item.gameObject.GetInstanceID() != origin.gameObject.GetInstanceID()) {
                Destroy(item.gameObject);
            }
        }
    }

    private void GenerateOneGem(ItemPair itemPair, int i) {
        // Index 5 gives row 1 and column 1, placed at (110, -110).
        int row = i / 4;
        int column = i - row * 4;
        GameObject gem = NGUITools.AddChild(gemParent.gameObject, origin.gameObject);
        gem.GetComponent<GemToBeSeclect>().Init(this.targetHole.HoleIndex, itemPair.typeID, itemPair.num);
        gem.transform.localPosition = new Vector3(column * 110f, -row * 110f, 0f);
        gem.SetActive(true);
    }

    // 减去已经镶嵌的宝石
    private void MinusUsedGems() {
        int currentGemInlay;
        for (int i = 0; i < 4; i++) {
            // Each of the four pending inlay choices lowers its type's count by one, so gems
            // already assigned are not offered twice.
            currentGemInlay = XiangQianPanel.InlayTask[i];
            if (GemsTypeAndNum.ContainsKey(currentGemInlay)) {
                GemsTypeAndNum[currentGemInlay] -= 1;
            }
        }
    }

    public GemToBeSeclect origin;
    public UIScrollView gemParent;
    public UISprite BG;
    public UISprite BGBorder;
    private int type;
    // 可镶嵌并且包里面有的宝石 宝石ID,个数
    private Dictionary<int, int> GemsTypeAndNum;
    // 排序后的宝石ID，个数
    List<ItemPair> itemPairs;
}
