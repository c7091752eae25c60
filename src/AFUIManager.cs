/*
 * Keeps a single registry of UI panels read from a JSON array, and opens and closes them under one
 * root transform. Init must run first: it stores the root transform, the asset loader and the
 * asset path prefix, then fills the registry. Open hides the new panel's listed parents and closes
 * panels its conditions conflict with, then asks the loader for the asset. LoadResourceDone
 * instantiates that asset, tracks it in displayDic and hands it the caller's parameter. The name
 * "afmenu" never gets a GameObject; it is stored with a null value and driven through the shield
 * callbacks. Close and CloseAll reactivate every hidden panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class AFUIManager
{

    /// <summary>
    /// Open passes assertPath plus the panel path, LoadResourceDone as the completion callback, and
    /// an OpenParam as param, and ignores the returned object.
    /// </summary>
    public delegate object LoadResourceDelegate(string url, ZalvaNo.LoadCallback loadCompleted, object param, bool IsSaveFile = false);
    public delegate void OpenCallBack(GameObject go);
    public delegate void FullShiledOpenImpl(object param);
    public delegate void FullShiledCloseImpl();

    private AFUIManager() { }

    /// <summary>
    /// Carries one Open request through the loader so LoadResourceDone knows what to build, where
    /// to attach it and whom to notify.
    /// </summary>
    public class OpenParam
    {
        public ZalvaNo.AFUIData panelData;
        public object param;
        public Transform transform;
        public OpenCallBack openCallBack;
    }

    /// <summary>
    /// Created on the first GetInstance call; the private constructor leaves that as the only way
    /// to get one.
    /// </summary>
    private static AFUIManager instance;

    private Transform winTransform = null;
    private LoadResourceDelegate LoadResourceFunction = null;
    /// <summary>
    /// Prefix joined to each panel's Path by plain string concatenation, so any separator must
    /// already be in one of the two parts.
    /// </summary>
    private string assertPath;


    /// <summary>
    /// Called in place of creating a GameObject when "afmenu" is opened, and in place of destroying
    /// one when it is closed.
    /// </summary>
    private FullShiledOpenImpl fullShiledOpenImpl;
    private FullShiledCloseImpl fullShiledCloseImpl;


    // key is a name string, value is a AFUIData .
    private Dictionary<string, ZalvaNo.AFUIData> panelDataDic = new Dictionary<string, ZalvaNo.AFUIData>();
    /// <summary>
    /// Names whose assets are still loading; a second Open of the same name is refused while it is
    /// here.
    /// </summary>
    private List<string> openTaskList = new List<string>();

    //已到open状态，随时可以关闭的面板字典(GO.name;GameObject)
    private Dictionary<string, GameObject> displayDic = new Dictionary<string, GameObject>();

    //为了设置菜单栏不显示不需要隐藏的面板
    private Dictionary<string, GameObject> hideDic = new Dictionary<string, GameObject>();


    public static AFUIManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AFUIManager();
        }
        return instance;

    }

    /// <summary>
    /// Must run before any Open, which calls LoadResourceFunction unguarded; GetJsonString throws
    /// if the JSON asset cannot be loaded.
    /// </summary>
    public void Init(string jsonPath, Transform winTransform, LoadResourceDelegate LoadResourceFunction, string assertPath)
    {
        this.winTransform = winTransform;
        this.LoadResourceFunction = LoadResourceFunction;
        this.assertPath = assertPath;

        string jsonString = GetJsonString(jsonPath);

        JsonData jsonData = JsonMapper.ToObject(jsonString);
        InitDataDictionary(jsonData);
    }

    /// <summary>
    /// The first registration of a name wins; later data with the same name is silently ignored.
    /// </summary>
    public void Add(ZalvaNo.AFUIData afPanelData)
    {
        if (!panelDataDic.ContainsKey(afPanelData.name))
        {
            panelDataDic.Add(afPanelData.name, afPanelData);
        }
    }

    public void Open(string name, object param, OpenCallBack callBack = null)
    {
        Open(name, param, winTransform, callBack);
    }

    public void Open(string name, object param, Transform transform, OpenCallBack callBack = null)
    {
        // Only logs entries whose GameObject was destroyed elsewhere without Close; "afmenu" is
        // skipped because its value is always null.
        foreach(KeyValuePair<string,GameObject> pair in displayDic)
        {
            if (!(pair.Key.Equals("afmenu")))
            {
                if (pair.Value == null)
                {
                    Debug.Log("afPanelName为" + pair.Key + "的一个面板没有通过Close的方式销毁");
                }
            }
        }

        if (!panelDataDic.ContainsKey(name))
        {
            return;
        }

        //如果之前这个菜单已经打开并且还没有关闭，就直接返回
        if ((displayDic.ContainsKey(name) || openTaskList.Contains(name)) && !name.Equals("afmenu"))
        {
            return;
        }

        // A hidden copy of a panel opened again is dropped, so only the new one is tracked.
        if (hideDic.ContainsKey(name))
        {
            GameObject.Destroy(hideDic[name]);
            hideDic.Remove(name);
        }

        ZalvaNo.AFUIData panelData = panelDataDic[name];
        // Runs before the load starts, so parents are hidden and conflicting panels closed even if
        // the asset later fails to load.
        HandleOtherUI(panelData);
        // "afmenu" bypasses the duplicate check above, so opening it again calls the open callback
        // again.
        if (name.Equals("afmenu"))
        {
            if (fullShiledOpenImpl != null)
            {
                fullShiledOpenImpl(param);
            }
            displayDic[name] = null;
            return;
        }

        OpenParam openParam = new OpenParam();
        openParam.panelData = panelData;
        openParam.param = param;
        openParam.transform = transform;
        openParam.openCallBack = callBack;

        // Added before the loader call, so a loader that completes synchronously still finds the
        // name to remove in LoadResourceDone.
        openTaskList.Add(name);

        LoadResourceFunction(assertPath + panelData.path, LoadResourceDone, openParam);
    }

    public void SetFullShiledOpenImpl(FullShiledOpenImpl openImpl)
    {
        fullShiledOpenImpl = openImpl;
    }

    public void SetFullShiledCloseImpl(FullShiledCloseImpl closeImpl)
    {
        fullShiledCloseImpl = closeImpl;
    }


    /// <summary>
    /// After removing the panel, ShowHidePanel restores every hidden panel, not only the parents of
    /// the one closed.
    /// </summary>
    public void Close(string name)
    {
        if (!displayDic.ContainsKey(name))
        {
            return;
        }
        if (name.Equals("afmenu"))
        {
            if (fullShiledCloseImpl != null)
            {
                fullShiledCloseImpl();
            }
            displayDic.Remove(name);
            ShowHidePanel();
            return;
        }
        GameObject.Destroy(displayDic[name]);
        displayDic.Remove(name);
        ShowHidePanel();
    }

    /// <summary>
    /// Panels hidden in hideDic are not destroyed; ShowHidePanel moves them back into displayDic
    /// after the clear, so they stay open.
    /// </summary>
    public void CloseAll()
    {
        if (displayDic.Count == 0)
        {
            return;
        }
        if (displayDic.ContainsKey("afmenu") && fullShiledCloseImpl != null)
        {
            fullShiledCloseImpl();
        }

        foreach (KeyValuePair<string, GameObject> pair in displayDic)
        {
            GameObject.Destroy(pair.Value);
        }

        displayDic.Clear();
        ShowHidePanel();
    }

    /// <summary>
    /// Expects an array of objects with Name, Depth, Path, Conditions and Parents; int.Parse throws
    /// on a non-numeric Depth.
    /// </summary>
    private void InitDataDictionary(JsonData jsonData)
    {
        for(int i = 0; i < jsonData.Count; i++)
        {
            JsonData data = jsonData[i];
            ZalvaNo.AFUIData afPanelData = new ZalvaNo.AFUIData();
            afPanelData.name = data["Name"].ToString();
            afPanelData.depth = int.Parse(data["Depth"].ToString());
            afPanelData.path = data["Path"].ToString();
            afPanelData.conditionList = JsonToAFConditionList(data["Conditions"]);
            afPanelData.parentList = JsonToParentList(data["Parents"]);
            Add(afPanelData);
        }
    }

    /// <summary>
    /// Each entry needs integer ConditionType and Value plus a CompareType string; a missing key or
    /// non-integer text throws.
    /// </summary>
    private List<ZalvaNo.AFUICondition> JsonToAFConditionList(JsonData jsonData)
    {
        List<ZalvaNo.AFUICondition> resultList = new List<ZalvaNo.AFUICondition>();
        for (int i = 0; i < jsonData.Count; i++)
        {
            JsonData tempData = jsonData[i];
            ZalvaNo.AFUICondition condition = new ZalvaNo.AFUICondition();
            condition.conditionType = int.Parse(tempData["ConditionType"].ToString());
            condition.value = int.Parse(tempData["Value"].ToString());
            condition.compareType = tempData["CompareType"].ToString();
            resultList.Add(condition);
        }
        return resultList;
    }

    private List<string> JsonToParentList(JsonData jsonData)
    {
        List<string> parentList = new List<string>();
        for(int i = 0; i < jsonData.Count; i++)
        {
            string panelName = jsonData[i].ToString();
            parentList.Add(panelName);
        }
        return parentList;
    }

    /// <summary>
    /// The name leaves openTaskList before any check, so a failed or discarded load does not block
    /// a later Open of the same panel.
    /// </summary>
    private void LoadResourceDone(object retval, object param)
    {
        OpenParam openParam = (OpenParam)param;
        openTaskList.Remove(openParam.panelData.name);

        UnityEngine.Object asset = retval as UnityEngine.Object;
        if (asset == null)
        {
            return;
        }

        // The loaded panel is dropped, never instantiated, if a panel still loading has conditions
        // that close it.
        if (CheckWillBeClose(openParam))
        {
            return;
        }

        GameObject panelGO = CreatePanel(openParam, asset);
        if(panelGO == null)
        {
            return;
        }


        // AFUIInit receives the Open parameter before the caller's callback sees the GameObject.
        ZalvaNo.AFUI afUI = panelGO.GetComponent<ZalvaNo.AFUI>();
        if (afUI != null)
        {
            afUI.AFUIInit(openParam.param);
        }

        if(openParam.openCallBack != null)
        {
            openParam.openCallBack(panelGO);
        }
    }

    /// <summary>
    /// Only panels still loading are checked; this request's own name was already removed from
    /// openTaskList.
    /// </summary>
    private bool CheckWillBeClose(OpenParam op)
    {
        for(int i = 0; i < openTaskList.Count; i++)
        {
            string otherPanelName = openTaskList[i];
            ZalvaNo.AFUIData otherPanelData = panelDataDic[otherPanelName];
            if(IsNeedToBeClose(otherPanelData, op.panelData))
            {
                return true;
            }
        }
        return false;
    }

    private GameObject CreatePanel(OpenParam op, UnityEngine.Object asset)
    {
        GameObject panelGO = UnityEngine.Object.Instantiate(asset) as GameObject;
        if (panelGO == null)
        {
            Debug.Log("Instantiate asset result is null!");
            return null;
        }

        // The instance is attached under the requested transform, then reset to unit scale at the
        // parent's origin.
        panelGO.transform.parent = op.transform;
        panelGO.transform.localScale = Vector3.one;
        panelGO.transform.localPosition = Vector3.zero;


        if (op.panelData == null)
        {

            Debug.Log("op.panelData is null");
            return null;
        }
        if(op.panelData.name == null)
        {
            Debug.Log("op.panelData.name is null");
            return null;
        }


        //如果已经存在就表明，一个面板触发了两次“open”了
        if (displayDic.ContainsKey(op.panelData.name))
        {

            Debug.Log("一个name为:" + op.panelData.name + "的界面已存在");
        }
        else
        {
            displayDic.Add(op.panelData.name, panelGO);
        }

        return panelGO;
    }

    /// <summary>
    /// Panels listed in selfData's parentList are deactivated and moved to hideDic. Panels that
    /// conflict with selfData are destroyed, or for "afmenu" closed through the shield callback.
    /// A parent "afmenu" has no GameObject to deactivate, so it stays open.
    /// </summary>
    private void HandleOtherUI(ZalvaNo.AFUIData selfData)
    {

        // Removals are collected and applied after the loop, because changing displayDic during
        // foreach would throw.
        List<string> willbe = new List<string>();

        foreach (KeyValuePair<string, GameObject> pair in displayDic)
        {
            // Every displayed name passed the registry check in Open, so this lookup finds an
            // entry.
            ZalvaNo.AFUIData targetData = panelDataDic[pair.Key];

            if (IsParentUI(selfData, targetData) && !pair.Key.Equals("afmenu"))
            {
                pair.Value.SetActive(false);
                hideDic.Add(pair.Key, pair.Value);
                willbe.Add(pair.Key);
                continue;
            }

            // Reached only if the panel is not a parent, so a panel that is both a parent and in
            // conflict is hidden, not destroyed.
            if (IsNeedToBeClose(selfData, targetData))
            {
                if (targetData.name.Equals("afmenu"))
                {
                    if (fullShiledCloseImpl != null)
                    {
                        fullShiledCloseImpl();
                    }
                    
                }
                else
                {
                    GameObject.Destroy(pair.Value);
                }
                willbe.Add(pair.Key);
                continue;
            }
        }

        for (int i = 0; i < willbe.Count; i++)
        {
            displayDic.Remove(willbe[i]);
        }
    }

    private bool IsParentUI(ZalvaNo.AFUIData self, ZalvaNo.AFUIData target)
    {
        return self.parentList.Contains(target.name);
    }

    //如果当前界面满足了任何一种与其他界面冲突的条件，那么冲突界面应该被关闭
    private bool IsNeedToBeClose(ZalvaNo.AFUIData self, ZalvaNo.AFUIData target)
    {
        // A single satisfied condition is enough; a panel with an empty condition list never
        // closes others.
        List<ZalvaNo.AFUICondition> selfConditionList = self.conditionList;
        for(int i = 0; i < selfConditionList.Count; i++)
        {
            if (IsConditionSatisfy(selfConditionList[i], target))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the target's condition of the same type is compared. Example: self {type 1, "&gt;", 5}
    /// against target {type 1, 3} gives 5 &gt; 3, so the target closes; a target with no type-1
    /// condition never does.
    /// </summary>
    private bool IsConditionSatisfy(ZalvaNo.AFUICondition selfCondition, ZalvaNo.AFUIData target)
    {
        ZalvaNo.AFUICondition targetCondition = TryGetCondition(target, selfCondition.conditionType);
        if (targetCondition == null)
        {
            return false;
        }
        return IsCompareSatisfy(selfCondition, targetCondition);
    }

    //尝试获取目标界面的一个指定条件类型conditionType的条件, 如果没有就返回null
    private ZalvaNo.AFUICondition TryGetCondition(ZalvaNo.AFUIData target, int conditionType)
    {
        // The first condition of the requested type is returned; later ones of that type are never
        // compared.
        List<ZalvaNo.AFUICondition> conditionList = target.conditionList;
        for (int i = 0; i < conditionList.Count; i++)
        {
            ZalvaNo.AFUICondition condition = conditionList[i];
            if (condition.conditionType == conditionType)
            {
                return condition;
            }
        }
        return null;
    }


    private bool IsCompareSatisfy(ZalvaNo.AFUICondition selfCondition, ZalvaNo.AFUICondition targetCondition)
    {
        // The operator always comes from the self condition, with the self value on the left.
        int selfValue = selfCondition.value;
        int targetValue = targetCondition.value;
        string compareType = selfCondition.compareType;
        switch (compareType)
        {
            case ">":
                return selfValue > targetValue;
            case ">=":
                return selfValue >= targetValue;
            case "<":
                return selfValue < targetValue;
            case "<=":
                return selfValue <= targetValue;
            case "==":
                return selfValue == targetValue;
            case "!=":
                return !(selfValue == targetValue);
            // "<>" yields false without a log, unlike an unknown operator.
            case "<>":
                break;
            default:
                Debug.Log("AFUIManager : Illegal compareType :" + compareType);
                break;
        }
        return false;
    }

    /// <summary>
    /// Each hidden panel goes back into displayDic and is reactivated, then hideDic is emptied.
    /// </summary>
    private void ShowHidePanel()
    {
        foreach(KeyValuePair<string,GameObject> pair in hideDic)
        {
            displayDic.Add(pair.Key,pair.Value);
            pair.Value.SetActive(true);
        }
        hideDic.Clear();
    }


    /// <summary>
    /// The path is resolved by Resources.Load, relative to a Resources folder and without
    /// extension; a miss throws instead of returning null.
    /// </summary>
    static string GetJsonString(string url)
    {
        TextAsset textAsset = Resources.Load(url, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            throw new Exception("Load TextAsset Fail  " + url);
        }
        return textAsset.text;
    }



}
