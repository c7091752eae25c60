using UnityEngine;

/// <summary>
/// On the "UI" object, the UI root panels open under: sets Global's UI hub, starts the menu shell
/// and gives AFUIManager the panel table (Resources UI/PanelTable) and the panel loader.
/// </summary>
public class UIMsgReceive : MonoBehaviour
{
    public ChatMessage _ChatMessage;
    /// <summary>The loading overlay, raised over a page while it waits for the web server.</summary>
    public GameObject JiaZai;

    void Awake()
    {
        Global.uiMsgReceive = this;
        Global.mUIReceive = gameObject;
        AfWindowMgr shell = gameObject.AddComponent<AfWindowMgr>();
        AFUIManager.GetInstance().Init("UI/PanelTable", transform, LoadPanel, string.Empty);
        AFUIManager.GetInstance().SetFullShiledOpenImpl(shell.Open);
        AFUIManager.GetInstance().SetFullShiledCloseImpl(shell.Close);
        ZalvaNo.MsgDispatch.AddListener(eMsgOperate.eOP_CreatItem, CreatItem);
    }

    /// <summary>
    /// Panel prefabs ship in Resources; the result goes to the callback at once.
    /// </summary>
    object LoadPanel(string url, ZalvaNo.LoadCallback loadCompleted, object param, bool IsSaveFile = false)
    {
        Object prefab = Resources.Load(url);
        loadCompleted(prefab, param);
        return prefab;
    }

    /// <summary>The item glow and item selection atlases (art: blank placeholders of the UI prefab).</summary>
    public UIAtlas Res_ItemEffect;
    public UIAtlas SelectedEffect;

    /// <summary>
    /// The item cell factory: builds a PubItemInit cell (prefab ItemPrefab/PubItem) from the
    /// ItemParam of an eOP_CreatItem message.
    /// </summary>
    void CreatItem(object param)
    {
        GameObject cell = Instantiate(Resources.Load("ItemPrefab/PubItem", typeof(GameObject))) as GameObject;
        cell.GetComponent<PubItemInit>().Creat(param);
    }

    /// <summary>
    /// Hides the loading overlay ("JiaZai" under the UI root) a page raised while it waited.
    /// </summary>
    public void HideLoadingTip()
    {
        Transform overlay = transform.FindChild("JiaZai");
        if (overlay != null)
            overlay.gameObject.SetActive(false);
    }
}
