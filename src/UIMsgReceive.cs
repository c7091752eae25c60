using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the "UI" object, the UI root panels open under: sets Global's UI hub, starts the menu shell
/// and gives AFUIManager the panel table (Resources UI/PanelTable) and the panel loader.
/// </summary>
public class UIMsgReceive : MonoBehaviour
{
    public ChatMessage _ChatMessage;
    public MiniTaskController _MiniTaskController;
    /// <summary>The loading overlay, raised over a page while it waits for the web server.</summary>
    public GameObject JiaZai;
    /// <summary>The alerts (Global.Alert), one a line, each for three seconds.</summary>
    public UILabel Tips;
    private List<string> tips = new List<string>();
    /// <summary>The platform SDK bridge on "AF_Recieve".</summary>
    public Recieve m_Recieve { get { return GameObject.Find("AF_Recieve").GetComponent<Recieve>(); } }

    void Awake()
    {
        Global.uiMsgReceive = this;
        Global.mUIReceive = gameObject;
        AfWindowMgr shell = gameObject.AddComponent<AfWindowMgr>();
        AFUIManager.GetInstance().Init("UI/PanelTable", transform, LoadPanel, string.Empty);
        AFUIManager.GetInstance().SetFullShiledOpenImpl(shell.Open);
        AFUIManager.GetInstance().SetFullShiledCloseImpl(shell.Close);
        ZalvaNo.MsgDispatch.AddListener(eMsgOperate.eOP_CreatItem, CreatItem);
        ZalvaNo.MsgDispatch.AddListener(LocalMsgType.PUBCONFIRMWINDOWS, PubConfirmWindow.Open);
        ZalvaNo.MsgDispatch.AddListener(LocalMsgType.OPENMAINBULLENTIN, OnOpenMainBullentin);
        ZalvaNo.MsgDispatch.AddListener(LocalMsgType.ADDTASKTIPS, OnAlert);
    }

    void OnDestroy()
    {
        ZalvaNo.MsgDispatch.RemoveListener(LocalMsgType.OPENMAINBULLENTIN, OnOpenMainBullentin);
        ZalvaNo.MsgDispatch.RemoveListener(LocalMsgType.ADDTASKTIPS, OnAlert);
    }

    void OnAlert(object msg)
    {
        StartCoroutine(ShowTip((string)msg));
    }

    IEnumerator ShowTip(string msg)
    {
        tips.Add(msg);
        ShowTips();
        yield return new WaitForSeconds(3f);
        tips.Remove(msg);
        ShowTips();
    }

    void ShowTips()
    {
        Tips.text = string.Join("\n", tips.ToArray());
        Tips.gameObject.SetActive(tips.Count > 0);
    }

    /// <summary>
    /// The notice board is a menu page; the message carries its {"type", "content"} parameter.
    /// </summary>
    void OnOpenMainBullentin(object param)
    {
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("公告", null, param));
    }

    public void SetDepth(GameObject go, int depth, int offset)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null)
            panel.depth = depth + offset;
    }

    /// <summary>
    /// Applies the sound settings: "isGameMusicOn" 1 turns off the music source on this object, and
    /// "isIncidentalMusicOn" 1 the UI sounds (Global.UIOpen).
    /// </summary>
    public void SoundInit()
    {
        AudioSource music = GetComponent<AudioSource>();
        if (music != null)
            music.enabled = PlayerPrefs.GetInt("isGameMusicOn") != 1;
        if (Global.UIOpen != null)
            Global.UIOpen.enabled = PlayerPrefs.GetInt("isIncidentalMusicOn") != 1;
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

    /// <summary>The link parser on "Game".</summary>
    public XmlDataParse _xmlDataParse;

    void Start()
    {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }

    /// <summary>
    /// Hides the loading overlay a page raised while it waited.
    /// </summary>
    public void HideLoadingTip()
    {
        JiaZai.SetActive(false);
    }
}
