using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// The menu shell behind AFUIManager's "afmenu": opens the page the menu table (Resources
/// UI/MenuTable: [{"Name":menu,"Path":page prefab}]) names, in the menu frame (UI/AfMenu) under
/// the UI root. A menu name not in the table is ignored.
/// </summary>
public class AfWindowMgr : MonoBehaviour
{
    public static AfWindowMgr Instance;

    private Dictionary<string, string> pages = new Dictionary<string, string>();
    private GameObject window;
    private string openMenu;
    private float transparent = 1f;
    private float scaleSize = 1f;

    void Awake()
    {
        Instance = this;
        TextAsset ta = Resources.Load("UI/MenuTable", typeof(TextAsset)) as TextAsset;
        JsonData table = JsonMapper.ToObject(ta.text);
        for (int i = 0; i < table.Count; i++)
        {
            pages[table[i]["Name"].ToString()] = table[i]["Path"].ToString();
        }
    }

    public bool HasMenu(string menu)
    {
        return pages.ContainsKey(menu);
    }

    public void Open(object param)
    {
        // One menu at a time: the open one closes first, which also clears AFUIManager's "afmenu" entry.
        AFUIManager.GetInstance().Close("afmenu");
        FullShieldWindowMsg msg = param as FullShieldWindowMsg;
        if (msg == null || !pages.ContainsKey(msg.menu))
            return;

        window = Instantiate(Resources.Load("UI/AfMenu")) as GameObject;
        window.name = "afmenu";
        window.transform.parent = transform;
        window.transform.localPosition = Vector3.zero;
        openMenu = msg.menu;
        AfMenuController frame = window.GetComponent<AfMenuController>();
        frame.SetTitle(msg.menu);
        Apply();

        GameObject page = Instantiate(Resources.Load(pages[msg.menu])) as GameObject;
        page.name = msg.menu;
        page.transform.parent = frame.content;
        page.transform.localScale = Vector3.one;
        page.transform.localPosition = Vector3.zero;
        CustomBehavior behavior = page.GetComponent<CustomBehavior>();
        if (behavior != null)
        {
            behavior.Requestor(msg);
            behavior.Init(msg.param);
        }
    }

    public void Close()
    {
        if (window != null)
            Destroy(window);
        window = null;
        openMenu = null;
    }

    public bool isOpen(string menu)
    {
        return window != null && openMenu == menu;
    }

    public void ChangeTransparent(float alpha)
    {
        transparent = alpha;
        Apply();
    }

    public void SetScaleSize(float size)
    {
        scaleSize = size;
        Apply();
    }

    private void Apply()
    {
        if (window == null)
            return;
        window.transform.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
        window.GetComponent<AfMenuController>().background.alpha = transparent;
    }
}
