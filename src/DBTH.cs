/*
 * Lists reward rows in a scrollable panel and keeps their buttons in step with server messages for
 * window 72 while the object is enabled. Start requests the list. Talk 100 rebuilds all rows
 * through SetRightPanel, and talk 1 updates one row's button through RefreshDate.
 */
using UnityEngine;
using System.Collections.Generic;

public class DBTH : MonoBehaviour {

	public UnityEngine.Transform DragPanel;
	public UnityEngine.GameObject DragPrefab;
	public UIScrollBar mScrollBar;
	public List<DBTHObj> AllDrags = new List<DBTHObj>();
	// Use this for initialization
	void OnEnable(){
		ZalvaNo.MsgDispatch.AddListener ((int)MsgID.MsgID_IconTalk, IconTalk);
	}
	
	void OnDisable () {
		ZalvaNo.MsgDispatch.RemoveListener ((int)MsgID.MsgID_IconTalk, IconTalk);
	}
	void Start () {
		Global.mInterClient.IconTalk("dblb",string.Empty,"100");
		mScrollBar.barSize = 0.1371428f;
		mScrollBar.Velvovan_IsChange = true;
	}
	
	private void IconTalk(object param)
	{		
		System.Collections.Generic.Dictionary<object, object> Param = ((System.Collections.Generic.Dictionary<object,object>)param);
		int windowID = (int)Param["windowid"];
		int talkID = (int)Param["talkid"];
		string msg = (string)Param["msg"];
		if(windowID == 72)
		{
			switch (talkID)
			{
			case 100:
				SetRightPanel(msg);
				break;
			case 1:
				RefreshDate(msg);
				break;
			}
		}
	}
	
	void SetRightPanel(string msg)
	{
		if(msg.Contains("?"))
		{
			msg = msg.Split(new char[]{'?'})[0];
			ClearParam();
			// Rows are ';'-separated and each sits 130 units lower per index. An empty row still
			// uses up its slot, so a;;b puts b at -260.
			string[] rows = msg.Split(new char[]{';'});
			for(int i=0;i<rows.Length;i++)
			{
				if(!string.IsNullOrEmpty(rows[i]))
				{
					GameObject rowObj = GameObject.Instantiate(DragPrefab) as GameObject;
					rowObj.transform.parent = DragPanel;
					rowObj.transform.localScale = Vector3.one;
					rowObj.transform.localPosition = new Vector3(0,i* -130);
					DBTHObj row = rowObj.GetComponent<DBTHObj>();
					AllDrags.Add(row);
					row.SetData(rows[i]);
				}
			}
			// If the rebuilt list is empty, an alert says that all rewards have been claimed.
			if(AllDrags.Count == 0)
			{
				Global.Alert("所有奖励均已领取！");
			}
		}
	}
	
	void RefreshDate(string msg)
	{
		if(msg.Contains("?"))
		{
			msg = msg.Split(new char[]{'?'})[0];
			// The update has the form type_action_flag. Only the first row whose ButtonEvent and
			// ButtonMSG match gets the flag, which is 0 if it is not a number. A message without a
			// flag changes nothing.
			string type = msg.Split(new char[]{'_'})[0];
			string action = msg.Split(new char[]{'_'})[1];
			for(int i=0; i < AllDrags.Count;i++)
			{
				if(AllDrags[i].ButtonEvent == type && AllDrags[i].ButtonMSG == action)
				{
					if(msg.Split(new char[]{'_'}).Length > 2)
					{
						int flag = 0;
						int.TryParse(msg.Split(new char[]{'_'})[2],out flag);
						AllDrags[i].RefreshButton(flag);
					}
					break;
				}
			}
		}
	}
	
	void ClearParam()
	{
		for(int i =0;i<AllDrags.Count;i++)
		{
			UnityEngine.GameObject.Destroy(AllDrags[i].gameObject);
		}
		AllDrags.Clear();
		mScrollBar.value = 0;
		
	}
}
