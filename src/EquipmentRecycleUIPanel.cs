/*
 * Drives an NPC equipment-breakdown window with two grids: package equipment on one side and items
 * chosen for breakdown on the other. Init parses the NPC talk text into tabs and builds fixed
 * pools of slot objects. Clicking a tab sends that tab's message to the NPC. The reply arrives
 * through the NPCTALK listener and lists package positions, which become _packageItems minus
 * anything already in _recycleItems. Clicks and the one-key pick move items between the two lists,
 * and RefreshItem redraws both pools from them. Confirming breakdown sends the recycle items'
 * positions as a string of '0' and '1' flags, and an item change clears the recycle list and asks
 * the current tab again.
 */
using UnityEngine;
using System.Collections.Generic;
using ZalvaNo;
using InterMsg;

/// <summary>
/// EquipmentRecycle UI panel.
///-----------------------
///包裹显示逻辑:
///   1）包裹里显示的是所有的装备
///   2）排序规则:"绿 - 蓝 - 紫 - 橙"
/// </summary>
public class EquipmentRecycleUIPanel : CustomBehavior
{
    // Item
    private const int PACKAGE_MAX = 48;
    /// <summary>
    /// Slot pools are fixed: 48 package and 50 recycle objects are built once, and ShowItem draws
    /// only as many items as there are objects, so extra list entries stay in the list but are not
    /// shown.
    /// </summary>
    private const int RECYCLE_MAX = 50;
    /// <summary>
    /// Length of the '0'/'1' string sent on breakdown; the character at each index stands for the
    /// package position with that number.
    /// </summary>
    private const int PROPACK_MAX = 60;
    private const string HELP_TITLE = "分解";
    private const string HELP_TEXT = "1、装备分解后将会永久消失。\n2、分解1转及以上的装备时，可以额外获得进阶材料。";
    private const string NO_ITEM_ALERT = "请选择需要分解的装备";

    public GameObject _prefab_item;
    public GameObject _prefab_tab;

    public Transform _tabRoot;
    public Transform _packageItemRoot;
    public Transform _recycleItemRoot;

    public UIGrid _tabGrid;
    public UIGrid _packageGrid;
    public UIGrid _recycleGrid;
    public Shader Item_Shader;
    public UIScrollBar _packageScroll;
    public UIScrollBar _recycleScroll;

    // 开关按钮
    private bool m_schHasStrengthen;
    /// <summary>
    /// Setting the flag also shows or hides its tick mark, so the tick follows the switch. While
    /// false, the one-key pick leaves items with an upgrade count above zero in the package.
    /// </summary>
    private bool _schHasStrengthen { get { return m_schHasStrengthen; } set { m_schHasStrengthen = value; if (_HasStrengthenTick) _HasStrengthenTick.gameObject.SetActive(m_schHasStrengthen); } }
    public Transform _HasStrengthenTick;

    private bool m_schIsSelfVocation;
    /// <summary>
    /// While false, the one-key pick leaves items whose required job equals the main character's
    /// job in the package; the setter keeps the tick mark in step.
    /// </summary>
    private bool _schIsSelfVocation { get { return m_schIsSelfVocation; } set { m_schIsSelfVocation = value; if (_IsSelfVocationTick) _IsSelfVocationTick.gameObject.SetActive(m_schIsSelfVocation); } }
    public Transform _IsSelfVocationTick;

    // npc id
    private uint m_npc_id;

    // 记录选择的tab page
    private int m_currentIndex;
    /// <summary>
    /// Setting the index turns the old tab's highlight off and the new one's on; both steps index
    /// _tabButtons, so the list must already hold the old and the new index.
    /// </summary>
    private int _currentIndex {
        get { return m_currentIndex; }
        set {
            if (_tabButtons[m_currentIndex])
                _tabButtons[m_currentIndex].SetState(false);
            m_currentIndex = value;
            if (_tabButtons[m_currentIndex])
                _tabButtons[m_currentIndex].SetState(true);
        }
    }



    // tabs
    private List<SimpleTab> _tabButtons = new List<SimpleTab>();
    // all items
    private List<InterItem> _allItems = new List<InterItem>();
    // package new items
    private List<InterItem> _packageItems = new List<InterItem>();
    // recycle new items
    private List<InterItem> _recycleItems = new List<InterItem>();
    // package items go
    private List<GameObject> _packageItemGos = new List<GameObject>();
    // recycle items go
    private List<GameObject> _recycleItemGos = new List<GameObject>();

    /// <summary>
    /// Materials keyed by icon ID, filled by LoadDone and shared by every slot that shows the same
    /// icon.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Reused for each tip popup: OnItemClick clears it and adds the single button for the side
    /// that was clicked.
    /// </summary>
    private Dictionary<string, ItemTipButtonMsg.ClickCallBack> button_params = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
    #region 测试数据
    private string test_tab_data = "[\"全部回收\",\"白色品质\",\"蓝色品质\",\"紫色品质\",\"完美装备\",\"传说装备\",\"转1回收\",\"转2回收\"]"; // tab
    #endregion
	/// <summary>
	/// Listeners are registered only while the panel is enabled, so NPC replies and item changes
	/// that arrive while it is disabled are not handled.
	/// </summary>
	void OnEnable() { 
        MsgDispatch.AddListener((int)MsgID.NPCTALK, NpcTalkWindow);
	    MsgDispatch.AddListener((int)MsgID.ITEM_CHANGE, this.ItemChangeResp);
    }
    void OnDisable() { 
        MsgDispatch.RemoveListener((int)MsgID.NPCTALK, NpcTalkWindow);
        MsgDispatch.RemoveListener((int)MsgID.ITEM_CHANGE, this.ItemChangeResp);
    }

    void OnDestroy() {
        _tabButtons.Clear();
        _allItems.Clear();
        _packageItems.Clear();
        _recycleItems.Clear();
        _packageItemGos.Clear();
        _recycleItemGos.Clear();
        ItemMat.Clear();
    }
    /// <summary>
    /// 其他脚本使用这个脚本，传进来的参数
    /// </summary>
    /// <param name="param"></param>
    public override void Init(object param)
    {
        // The param is a dictionary holding a "msg" string and a "srcid" uint. Text before the
        // first '?' holds the tab entries, separated by '#', each as name_msg: "A_x#B_y?rest"
        // gives tab A sending x and tab B sending y.
        string talk_data = (string)((Dictionary<object, object>)param)["msg"];
        string[] q_list = talk_data.Split('?');
        string q_talk = q_list[0];
        string[] btns_list = q_talk.Split('#');

        // 保存npc id
        m_npc_id = (uint)((Dictionary<object, object>)param)["srcid"];
        // Tabs and slot pools must exist before the first tab is invoked, because its click
        // handler and the later redraw use them.
        InitTab(btns_list);
        InitItemNode();
        // Both switches start off, which also hides their ticks.
        _schHasStrengthen = false;
        _schIsSelfVocation = false;

        if (_tabButtons != null && _tabButtons.Count != 0)
        {
            // Invoking the first tab runs OnTabClick, which highlights it and asks the NPC for its
            // item positions; the grids fill only when that reply arrives.
            _tabButtons[0].InvokeAction();
        }
    }

    /// <summary>
    /// 初始化刷新
    /// </summary>
	private void InitTab(string[] tab_datas)
    {
        for (int i = 0; i < tab_datas.Length; i++)
        {
            // An entry without a '_' throws on index 1 and is skipped. A tab's ID is its place
            // among the tabs made.
            try
            {
                string name = tab_datas[i].Split('_')[0];
                string msg = tab_datas[i].Split('_')[1];
                SimpleTab st_tab = Instantiate(_prefab_tab).GetComponent<SimpleTab>();
                st_tab.ID = _tabButtons.Count;
                st_tab.Name = name;
                st_tab.Msg = msg;
                st_tab.SetAction(OnTabClick);
                // Scale is reset after parenting so each tab keeps the prefab's size under the tab
                // root.
                st_tab.transform.SetParent(_tabRoot);
                st_tab.transform.localScale = Vector3.one;
                _tabButtons.Add(st_tab);
            }
            catch (System.Exception)
            {
            }
        }
        // Layout is redone once, after all tabs have been added.
        if (_tabGrid != null)
        {
            _tabGrid.Reposition();
        }
    }

    /// <summary>
    /// Builds both slot pools once. Each slot's button reports clicks to this panel with the tag
    /// "package" or "recycle", and ShowItem later sets the button's ID to the list index it shows.
    /// </summary>
    private void InitItemNode()
    {
        for (int i = 0; i < PACKAGE_MAX; i++)
        {
            GameObject item = Instantiate(_prefab_item);
            item.transform.SetParent(_packageItemRoot);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.name = _prefab_item.name + i;
            // The stored object is the "Item" child, so ShowItem toggles and fills that child
            // rather than the slot root.
            _packageItemGos.Add(item.transform.FindChild("Item").gameObject);
            EquipmentRecycleButton button = item.transform.FindChild("Item").GetComponent<EquipmentRecycleButton>();
            button.onClick = this.OnItemClick;
            button.onTwoClick = this.OnItemTwoClick;
            button.msg = "package";
        }
        _packageGrid.Reposition();
        for (int i = 0; i < RECYCLE_MAX; i++)
        {
            GameObject item = Instantiate(_prefab_item);
            item.transform.SetParent(_recycleItemRoot);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.name = _prefab_item.name + i;
            _recycleItemGos.Add(item.transform.FindChild("Item").gameObject);
            EquipmentRecycleButton button = item.transform.FindChild("Item").GetComponent<EquipmentRecycleButton>();
            button.onClick = this.OnItemClick;
            button.onTwoClick = this.OnItemTwoClick;
            button.msg = "recycle";
        }
        _recycleGrid.Reposition();
    }

    /// <summary>
    /// Only the package list is sorted, by ItemCompare; the recycle list is drawn in the order
    /// items were added to it.
    /// </summary>
    public void RefreshItem()
    {
        _packageItems.Sort(ItemCompare);
        ShowItem(_packageItems, _packageGrid, _packageItemGos);
        ShowItem(_recycleItems, _recycleGrid, _recycleItemGos);
    }

    /// <summary>
    /// Builds a new list of the items the rule accepts and assigns it through the ref, so the
    /// caller's variable is replaced while the old list object is left as it was. A null rule
    /// returns early and leaves the list unchanged.
    /// </summary>
    private void SelectItem(ref List<InterItem> list, SelectRule handler)
    {
        List<InterItem> intersect = new List<InterItem>();
        if (handler == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (handler(list[i])) intersect.Add(list[i]);
        }
        list = intersect;
    }

    /// <summary>
    /// 获取包裹中的装备
    /// </summary>
    /// <returns>The package item.</returns>
    private List<InterItem> GetPackageItem()
    {
        // Keeps items at positions 0 to 99 that are equipment and not gem stones, with type 19003
        // left out. The item table is locked first and the definition table second for the whole
        // walk.
        List<InterItem> _package = new List<InterItem>();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                foreach (var item in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    InterItem curItem = (InterItem)item;
                    if (curItem.mPosition >= 0 && curItem.mPosition < 100)
                    {
                        if (curItem.mTypeID != 19003 &&//不能是意志	
						    InterItemDef.IsEquipment(curItem.mTypeID) &&
                            !InterItemDef.IsGemStone(curItem.mTypeID))
                        {
                            _package.Add(curItem);
                        }
                    }
                }
            }
        }
        return _package;
    }

    /// <summary>
    /// Moves the item.
    /// </summary>
    /// <param name="src">Source.</param>
    /// <param name="des">Destination.</param>
    /// <param name="index">Index.</param>
    private void MoveItem(ref List<InterItem> src, ref List<InterItem> des, int index)
    {
        // index must lie within src. The item found there is appended to des and its first
        // occurrence is removed from src, so later entries shift down by one.
        if (src[index] != null)
        {
            InterItem it = src[index];
            des.Add(it);
            src.Remove(it);
        }
    }

    /// <summary>
    /// Moves all.
    /// </summary>
    /// <param name="src">Source.</param>
    /// <param name="des">Destination.</param>
    private void MoveAll(ref List<InterItem> src, ref List<InterItem> des)
    {
        // The count is read before the loop because each move shrinks src; moving index 0 every
        // time keeps the order, so [a, b, c] is appended to des as a, b, c.
        int num = src.Count;
        for (int i = 0; i < num; i++)
        {
            MoveItem(ref src, ref des, 0);
        }
    }

    /// <summary>
    /// 一键拾取
    /// </summary>
    private void PackagePickToRecycle()
    {
        // A copy is filtered so the package list stays untouched until the final move.
        List<InterItem> itemList = new List<InterItem>();
        itemList.AddRange(_packageItems);
        // Switch off: keep only items whose mUpgradeCount is 0 or below.
        if (!_schHasStrengthen)
            SelectItem(ref itemList, (InterItem item) =>
            {
                return item.mUpgradeCount <= 0;
            });
        // Switch off: keep only items whose required job differs from the main character's job;
        // the definition table is locked for the lookup.
        if (!_schIsSelfVocation)
            SelectItem(ref itemList, (InterItem item) =>
            {
                lock (Global.mInterClient.mItemDesp2)
                {
                    InterItemDef interItemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
                    return interItemDef.mNeedType != Global.mInterClient.mMainCharacter.mJob;
                }
            });


        // Survivors move in package order; the Contains check skips any item no longer in the
        // package.
        int num = itemList.Count;
        for (int i = 0; i < num; i++)
        {
            if (_packageItems.Contains(itemList[i]))
            {
                _recycleItems.Add(itemList[i]);
                _packageItems.Remove(itemList[i]);
            }
        }

    }

    private void ShowItem(List<InterItem> list, UIGrid grid, List<GameObject> gos)
    {

        // All slots are hidden first, so slots past the end of a list that has shrunk show
        // nothing.
        for (int i = 0; i < gos.Count; i++)
        {
            gos[i].SetActive(false);
        }
        // Draws at most as many items as there are slots: 60 items on the 48 package slots show
        // only the first 48.
        int num = list.Count > gos.Count ? gos.Count : list.Count;
        for (int i = 0; i < num; i++)
        {
            GameObject obj = gos[i];
            obj.SetActive(true);
            EquipSpr espr = obj.GetComponent<EquipSpr>();
            EquipmentRecycleButton interac = obj.GetComponent<EquipmentRecycleButton>();
            // The slot's ID is the list index that the click handlers use to find the item again,
            // so the list and the drawn slots must stay in step until the next redraw.
            interac.ID = i;
            interac.msg = grid == _packageGrid ? "package" : "recycle";
            espr.it = list[i];
			SetEquipPowerTitle(espr);
            espr.SetUpgradeCount(list[i].mUpgradeCount);
            // The count label appears only for stacks of more than one.
            if (list[i].mZipNum > 1)
            {
                espr.TheLabel.gameObject.SetActive(true);
                espr.TheLabel.text = list[i].mZipNum.ToString();
                espr.TheLabel.transform.localPosition = new Vector3(41, -30, -2);
            }
            else
            {
                espr.TheLabel.gameObject.SetActive(false);
            }
            string iconID;
            string icon_path;
            lock (Global.mInterClient.mItemDesp2)
            {
                // Icon ID, icon path and the quality glow are read under the definition lock.
                iconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[list[i].mTypeID].mIconID);
                icon_path = "data/i/" + iconID + ".png";

                SetItemEffect(espr);
            }
            // The icon is fetched asynchronously; LoadDone later applies it to this slot's texture
            // through this parameter.
            LoadParam dnParam = new LoadParam();
            dnParam.IconID = iconID;
            dnParam.ItemTex = espr.TheTexture;

            Global.netload.LoadData(icon_path, LoadDone, dnParam, false);
            obj.name = "Item" + i.ToString();
            // Bit 1 of mItemFlags marks the item as bound, and the lock display follows it.
            if ((1 & list[i].mItemFlags) != 0)
            {
                espr.Binding = true;
            }
            else
            {
                espr.Binding = false;
            }
			//如果是跟随玩家锁变化
			espr.SetEquipItemLockStatus(espr.Binding);
        }
        grid.Reposition();
    }
    /// <summary>
    /// Picks the tag shown on a slot: -1 for items that take no tag, the lower-level tag when the
    /// character cannot use the item, otherwise CheckItemPower's comparison with the equipped item.
    /// </summary>
    public void SetEquipPowerTitle(EquipSpr equipSpr)
    {
        InterItem it = equipSpr.it;
        if (!IsNeedToShowTitle(it))
        {
            equipSpr.EquipTitleInit(-1);
            return;
        }
        InterItemDef def = Global.mInterClient.mItemDesp2[it.mTypeID];
        if (InterItemDef.IsYuanShenEquip(it.mTypeID))
        {
            // Spirit equipment is judged by yuanshenlevel against mNeedParam. Other gear is judged
            // by the job, level and reborn checks in the branch below: a reborn level above the
            // item's lifts its level requirement.
            if (((InterGhost)Global.mInterClient.mMainCharacter).yuanshenlevel < def.mNeedParam)
            {
                equipSpr.EquipTitleInit(AuctionEquipmentState.NOFITCH_LOWERLEVEL_TAG);
                return;
            }
        }
        else
        {
            // && binds tighter than ||: the tag is set for the wrong job when a job is required,
            // or when the level is too low while the reborn level does not exceed mNeedParam2.
            // Example: mNeedParam 60, level 50, mNeedParam2 1, reborn 2 gives false, so the item
            // passes.
            if (def.mNeedType != Global.mInterClient.mMainCharacter.mJob && def.mNeedType != 0 || def.mNeedParam > ((InterGhost)Global.mInterClient.mMainCharacter).mLevel
                && def.mNeedParam2 >= ((InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel)
            {
                equipSpr.EquipTitleInit(AuctionEquipmentState.NOFITCH_LOWERLEVEL_TAG);
                return;
            }
        }
        // Cloth also checks the resource ID by gender: male characters get the lower-level tag for
        // IDs 1 to 999, female characters for IDs 1000 to 1999.
        if (InterItemDef.IsCloth(def.mTypeID))
        {
            if (Global.mInterClient.mMainCharacter.mGender == (int)GhostGender.GhostGender_Male)
            {
                if (def.mResourceID < 1000 && def.mResourceID != 0)
                {
                    equipSpr.EquipTitleInit(AuctionEquipmentState.NOFITCH_LOWERLEVEL_TAG);
                    return;
                }
            }
            else if (Global.mInterClient.mMainCharacter.mGender == (int)GhostGender.GhostGender_Female)
            {
                if (def.mResourceID >= 1000 && def.mResourceID < 2000 && def.mResourceID != 0)
                {
                    equipSpr.EquipTitleInit(AuctionEquipmentState.NOFITCH_LOWERLEVEL_TAG);
                    return;
                }
            }
        }
        equipSpr.EquipTitleInit(CheckItemPower(it));
    }
    /// <summary>
    /// Compares mComat_effectiveness with the item stored under a negative key in mItems, the key
    /// taken from the group typeID / 10000. Most listed groups map to -(group * 2): type 230005 is
    /// group 23 and compares with key -46. Groups 5 and 6 have two keys each. A key not present
    /// gives the better tag, and an unlisted group gives the equal tag.
    /// </summary>
    private int CheckItemPower(InterItem interItem)
    {
        int partType = 0;
        int deputyPartType = 0;
        int typeID = interItem.mTypeID;
        switch (typeID / 10000)
        {
            case 2:
            case 3:
            case 4:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 31:
            case 61:
            case 62:
            case 63:
            case 64:
			case 42:
			case 43: //装备位置1不需要
                partType = -(typeID / 10000 * 2);
                break;
            case 5:
                partType = -10;
                deputyPartType = -11;
                break;
            case 6:
                partType = -12;
                deputyPartType = -13;
                break;
        }

        // Two-key groups: if either key is empty the result is the better tag, because the code
        // then looks up whichever key is empty. With both filled, beating either item is better,
        // matching both is equal, and anything else is worse.
        if ((typeID / 10000 == 5) || (typeID / 10000 == 6))//如果是戒指直接比较
        {
            if ( !Global.mInterClient.mMainCharacter.mItems.ContainsKey(partType) ||
                !Global.mInterClient.mMainCharacter.mItems.ContainsKey(deputyPartType))//如果没有对应的装备
            {
                if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(deputyPartType))
                {
                    partType = deputyPartType;
                }
                if (partType != 0)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(partType))
                    {
                        InterItem packItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[partType];
                        if (interItem.mComat_effectiveness > packItem.mComat_effectiveness)
                        {
                            return AuctionEquipmentState.BETTER_TAG;
                        }
                        else if (interItem.mComat_effectiveness == packItem.mComat_effectiveness)
                        {
                            return AuctionEquipmentState.EQUAL_TAG;
                        }
                        else
                        {
                            return AuctionEquipmentState.WORST_TAG;
                        }
                    }
                    else
                    {
						return AuctionEquipmentState.BETTER_TAG;
                    }
                }
                else
                {
                    return AuctionEquipmentState.EQUAL_TAG;
                }
            }
            else
            {
                InterItem packItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[partType];
                InterItem packDeputyItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[deputyPartType];
                if (interItem.mComat_effectiveness > packItem.mComat_effectiveness | interItem.mComat_effectiveness > packDeputyItem.mComat_effectiveness)
                {
                    return AuctionEquipmentState.BETTER_TAG;
                }
                else if (interItem.mComat_effectiveness == packItem.mComat_effectiveness & interItem.mComat_effectiveness == packDeputyItem.mComat_effectiveness)
                {
                    return AuctionEquipmentState.EQUAL_TAG;
                }
                else
                {
                    return AuctionEquipmentState.WORST_TAG;
                }
            }
        }
        else
        {
            if (partType != 0)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(partType))
                {
                    InterItem packItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[partType];
                    if (interItem.mComat_effectiveness > packItem.mComat_effectiveness)
                    {
                        return AuctionEquipmentState.BETTER_TAG;
                    }
                    else if (interItem.mComat_effectiveness == packItem.mComat_effectiveness)
                    {
                        return AuctionEquipmentState.EQUAL_TAG;
                    }
                    else
                    {
                        return AuctionEquipmentState.WORST_TAG;
                    }
                }
                else
                {
                    return AuctionEquipmentState.BETTER_TAG;
                }
            }
            else
            {
                return AuctionEquipmentState.EQUAL_TAG;
            }
        }
    }

	bool IsNeedToShowTitle(InterItem it)
	{
		// Tags are only for equipment that is neither magic equipment nor a gem stone.
		return InterItemDef.IsEquipment(it.mTypeID) && !InterItemDef.IsMagicEquipment(it.mTypeID) && !InterItemDef.IsGemStone(it.mTypeID);
	}

	private void SetItemEffect(EquipSpr espr)
    {
        espr.OpenEffect = true;
        // The glow color comes from the item's quality; an empty color turns the glow off.
        int itemQuality = Global.mInterClient.mItemDesp2[espr.it.mTypeID].mQuality;
        espr.EffectColor = EquipUtil.GetEffectColor(itemQuality);
        if (espr.EffectColor.Equals(string.Empty))
        {
            espr.OpenEffect = false;
        }
    }

    class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
    }

    /// <summary>
    /// Runs when an icon download ends. Null data, or a texture that fails to decode, leaves the
    /// slot's material as it was.
    /// </summary>
    private void LoadDone(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        LoadParam para = (LoadParam)param;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            if (tex != null)
            {
                // Materials are cached per icon ID, so a repeated icon reuses the first material
                // and the newly decoded texture is destroyed.
                if (ItemMat.ContainsKey(para.IconID))
                {
                    para.ItemTex.material = ItemMat[para.IconID];
                    Destroy(tex);
                }
                else
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = tex;
                    para.ItemTex.material = mat;
                    ItemMat[para.IconID] = mat;
                }
                tex = null;
            }
            data = null;
        }
    }
    #region 回应
    /// <summary>
    /// 标志一键分解的item
    /// </summary>
    /// <param name="datas"></param>
    void PackageSelectedItemResp(string[] datas)
    {
        // Each entry is read as a package position; entries that fail to parse, such as an empty
        // one after a trailing '#', are skipped. The positions then rebuild the package list and
        // both grids are redrawn.
        List<int> indexs = new List<int>();
        for (int i = 0; i < datas.Length; i++)
        {
            try
            {
                indexs.Add(int.Parse(datas[i]));
            }
            catch
            {
            }
        }
        ItemsToPackageBySlots(indexs);
        RefreshItem();
    }

    /// <summary>
    /// 该方法只是对已有物品进行筛选：去掉不在indexs包裹位置中的物品
    /// </summary>
    /// <param name="slots">Slots.</param>
    void ItemsToPackageBySlots(List<int> slots)
    {
        // Collects every character item whose mPosition is in slots, in the order the item table
        // yields them, then drops those already chosen for breakdown, so a chosen item is not
        // listed in the package again. The result replaces _packageItems outright.
        List<InterItem> _items = new List<InterItem>();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (var it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                InterItem item = (InterItem)it;
                for (int i = 0; i < slots.Count; i++)
                {
                    if (item.mPosition == slots[i])
                    {
                        _items.Add(item);
                    }
                }
            }
        }
        for (int i = 0; i < _recycleItems.Count; i++)
        {
            InterItem item = _recycleItems[i];
            if (_items.Contains(item))
            {
                _items.Remove(item);
            }
        }
        _packageItems = _items;

    }

    #endregion

    #region 回调
    private void OnItemClick(int id, string msg)
    {
        // The tip's single button runs the same move as a double click on this slot, so id must
        // still point at the same item when the button is pressed.
        button_params.Clear();
        if (msg == "package")
        {
            button_params.Add("RecycleInButton", () => 
            {
                OnItemTwoClick(id, msg);
            });
            ItemTipPanel.Instance.InitButton(button_params);
            ItemTipPanel.Instance.Init(_packageItems[id], 0, string.Empty, true, true, -1); }
        else if (msg == "recycle")
        {
            button_params.Add("RecycleOutButton", () => 
            {
                OnItemTwoClick(id, msg);
            });
            ItemTipPanel.Instance.InitButton(button_params);
            ItemTipPanel.Instance.Init(_recycleItems[id], 0, string.Empty, true, true, -1); }
    }

    // 双击
    private void OnItemTwoClick(int id, string msg)
    {
        // From the package, the item moves straight into the recycle list. From the recycle list
        // it is only removed; the current tab is asked again, and the NPC's reply rebuilds the
        // package list, which then includes the item because it is no longer excluded.
        switch (msg)
        {
            case "package":
                MoveItem(ref _packageItems, ref _recycleItems, id);

                break;
            case "recycle":
                _recycleItems.Remove(_recycleItems[id]);
                if (_tabButtons != null && _tabButtons.Count > _currentIndex)
                    _tabButtons[_currentIndex].InvokeAction();
                break;
        }
        RefreshItem();
    }

    private void OnTabClick(int id, string name, string msg)
    {
        // The highlight moves first, then the tab's msg goes to the NPC that opened the panel; the
        // reply comes back through NpcTalkWindow.
        _currentIndex = id;
        Global.mInterClient.NpcTalk((int)m_npc_id, msg);
    }

    private void OnSwitchClick(int id)
    {
    }

    private void OnButtonPress(int id)
    {

    }
    #endregion

    #region 按钮

    public void OnHelpButtonClick()
    {
        PubHelp.Instance.ShowHelp(HELP_TITLE, HELP_TEXT, 99, "Default", 792, 412);
    }

    /// <summary>
    /// 按下一键拾取按钮
    /// </summary>
    public void OnOneKeyPickClick()
    {
        PackagePickToRecycle();
        RefreshItem();
    }
    /// <summary>
    /// 按下分解按钮
    /// </summary>
    public void OnRecycleButtonClick()
    {
        // Breakdown needs at least one chosen item; otherwise only an alert is shown. The confirm
        // window calls SureDecompose with the player's choice.
        if (_recycleItems.Count > 0)
        {

            ConfirmWindowParam cp;
            cp = new ConfirmWindowParam();
            cp.windowTitle = "分 解";
            cp.text = "是否分解已选择的物品？";
            cp.enterTitle = "确 认";
            cp.closeTitle = "取 消";
            cp.clickbutton = this.SureDecompose;
            MsgDispatch.SendMsg((int)MsgID.MSG_CONFIRM_WINDOW, cp, false);

        }
        else
            Global.Alert(NO_ITEM_ALERT);

    }
    private void SureDecompose(bool ok)
    {
        if (ok)
        {
            // One character per package position, '1' where a chosen item sits: items at positions
            // 0 and 3 give "1001" followed by 56 zeros. The string goes out with page number 0.
            char[] charboolslot = new char[PROPACK_MAX];
            for (int i = 0; i < charboolslot.Length; i++)
            {
                charboolslot[i] = '0';
            }
            for (int i = 0; i < _recycleItems.Count; i++)
            {
                int slot = _recycleItems[i].mPosition;
                charboolslot[slot] = '1';
            }
            var binslot = new string(charboolslot);
            int pagenum = 0;
            Global.mInterClient.OneKeyDecomposeEquip(pagenum, binslot);
        }
    }
    /// <summary>
    /// 按下开关按钮
    /// </summary>
    public void OnHasStrengthenTick()
    {
        _schHasStrengthen = !_schHasStrengthen;
    }
    /// <summary>
    /// 按下开关按钮
    /// </summary>
    public void OnIsSelfVocationTick()
    {
        _schIsSelfVocation = !_schIsSelfVocation;
    }

    /// <summary>
    /// 装备分解按钮的处理
    /// </summary>
    public void OnButtonPress_Button()
    {

    }
    #endregion

    private void NpcTalkWindow(object param)
    {
        Dictionary<object, object> todata = (Dictionary<object, object>)param;
        // Only replies for the decomposition window with talkid 1 are handled; their msg uses the
        // same '?' and '#' layout as Init, here carrying package positions.
        if ((int)todata["windowid"] != (int)NPC_WINDOW_ID.NPC_WINDOW_DECOMPOSITION)
        {
            return;
        }
        if ((int)todata["talkid"] == 1)
        {
            string talk_data = (string)todata["msg"];
            string[] q_list = talk_data.Split('?');
            string q_talk = q_list[0];
            string[] args = q_talk.Split('#');
            PackageSelectedItemResp(args);
        }
    }

    void ItemChangeResp(object param)
    {
        // The current tab is asked again, and the recycle list is emptied before the reply can
        // arrive, so the rebuilt package list is not filtered against the old choices.
        if (_tabButtons != null && _tabButtons.Count > _currentIndex)
            _tabButtons[_currentIndex].InvokeAction();
        _recycleItems.Clear();
        RefreshItem();
    }
    // 物品的排序
    private int ItemCompare(InterItem a, InterItem b)
    {
        // Sorts ascending by quality, then by mNeedParam: quality 2 comes before 3, and at equal
        // quality a need of 30 comes before 40. The differences are returned directly, so a
        // negative value puts a first.
        int qualityA;
        int qualityB;
        qualityA = Global.mInterClient.mItemDesp2[a.mTypeID].mQuality;
        qualityB = Global.mInterClient.mItemDesp2[b.mTypeID].mQuality;
        if ((qualityA - qualityB) != 0)
        {
            return qualityA - qualityB;
        }
        int needLevelA = Global.mInterClient.mItemDesp2[a.mTypeID].mNeedParam;
        int needLevelB = Global.mInterClient.mItemDesp2[b.mTypeID].mNeedParam;
        return needLevelA - needLevelB;
    }
    // 类型筛选函数
    private SelectRule _tabSelector;
}
