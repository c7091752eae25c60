/*
 * Lists up to ten queued records as JYLItem rows. The records live in the static paramList, so
 * AddParam can collect them before the panel exists. Start builds the rows, and AddMsg rebuilds
 * them when a record arrives while the panel is open. Closing without clicking a row sends a
 * cancel link event, and destroying the panel empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class JYLPanel : MonoBehaviour 
{
    public static JYLPanel Instance;
    public JYLItem itemPrefab;
	public Transform itemTransform;
	public UILabel labelNumber;
	public UIScrollBar slider;
	

	private bool isClickItem;	//item是否被点击
	private List<JYLItem> itemList = new List<JYLItem>();

	public class LoadJYLPanelParam
	{
		public string content;
		public int seed;
	}

	private static List<LoadJYLPanelParam> paramList = new List<LoadJYLPanelParam> ();
	public static LoadJYLPanelParam MakeJYLPanelParam(Dictionary<object,object> MSG,string data)
	{
        // The seed must be boxed as an int, or this unboxing cast fails.
        int seed = (int)MSG["seed"];
        return new LoadJYLPanelParam ()
		{
			content = data,
			seed = seed,
		};
	}

	public static void AddParam(LoadJYLPanelParam param)
	{
		// A stored record with the same second '#' field as the new one is replaced. Otherwise,
		// once there are ten records, the oldest is dropped before the new one is appended.
		for(int i=0;i<paramList.Count;i++)
		{
			LoadJYLPanelParam p = paramList[i];
			string[] dataArr1 = p.content.Split (new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
			string[] dataArr2 = param.content.Split (new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
			if(dataArr1[1].Equals(dataArr2[1]))
			{
				paramList.Remove(p);
				break;
			}
		}
		if (paramList.Count == 10) 
		{
			paramList.RemoveAt(0);
		}
		paramList.Add (param);
	}

	public static void ClearParam()
	{
		paramList.Clear ();
	}
	
	
	
	
	void Start () 
	{
	    Instance = this;
		
		slider.barSize = 0.16f;
		slider.Karl_IsChange = true;
		RefreshView ();
	}

	void OnDestroy()
	{
		if (!isClickItem) 
		{
			XmlDataParse.mInstance.ParseLinkText ("event:clienttalk_cancel10112", string.Empty, false, 0, false);
		}
		Instance = null;
		ClearParam ();
	}

	public void AddMsg(LoadJYLPanelParam param)
	{
		AddParam (param);
		ClearAll ();
		RefreshView ();
	}

	private void ClearAll()
	{
		foreach (JYLItem item in itemList) 
		{
			Destroy(item.gameObject);
		}
		itemList.Clear ();
	}

	public void ClickItem()
	{
		isClickItem = true;
	}

	private void RefreshView()
	{
		// Newest records are built first, so they sit at the top.
		for(int i=paramList.Count-1;i>=0;i--)
		{
			LoadJYLPanelParam param = paramList[i];
			HandleParam(param.content,param.seed);
		}
		labelNumber.text = "[ff0000]" + paramList.Count + "[-]/10";
		slider.value = 0;
	}

	private void HandleParam(string content,int seed)
	{
		JYLItem item = MakeItem ();
		item.Init (this, content,seed);
		itemList.Add(item);
	}

	private JYLItem MakeItem()
	{
		// Rows step 90 units down from -90 according to their position in itemList. This is why
		// ClearAll empties the list before a rebuild.
		int itemCount = itemList.Count + 1;
		JYLItem item = Instantiate (itemPrefab) as JYLItem;
		item.transform.parent = itemTransform;
		item.transform.localPosition = new Vector3 (0, 0 - itemCount * 90, 0);
		item.transform.localScale = Vector3.one;
		return item;
	}

	public void OnCloseClick()
    {
        AFUIManager.GetInstance().Close("jylpanel");
    }

  
}
