/*
 * Drives a boss-list window: it loads boss records from a downloaded or cached data file, builds
 * category buttons on the left from a server message, and fills a paged row of boss items for the
 * active category. Start runs GetVersion, which ends in GetData and loadBossXml. The parsed list
 * then reaches ChangePanel and CreatBossItem, which selects the first matching boss and calls
 * SetShowDate. leftBtnData, keyed by mState, is read by CreatBossItem, SetShowDate and
 * SetBossParam, so it must already hold the active category when items are built. Server talk
 * messages supply category buttons, red-point counts and respawn timers, and Go_Click sends the
 * player toward the selected boss.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using InterMsg;
using LitJson;
using ZalvaNo;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

public class Boss : CustomBehavior
{
	//下方item的框框
	public Transform ItemTran;
	//名称文本的父物体
	public Transform mLevel;
	/// <summary>
	/// Parent of the respawn-time text. SetShowDate positions it from fields 5 and 6 of the active
	/// category, or hides it when both are zero.
	/// </summary>
	public Transform m_Time;
	//boss列表的panel对象
	public UIPanel BossTran;
	//boss对象预制体
	public GameObject BossItemPrefab;
	//boss对象表的父物体
	public GameObject BossItemTran;
	//假箭头左
	public GameObject LeftArrow;
	//假箭头右
	public GameObject RightArrow;
	//出战箭头
	public GameObject DownSelected;
    public UISprite JYButtonBG;
    public UISprite SJButtonBG;
    public UISprite VIPButtonBG;
    public UISprite FYButtonBG;
    public UISprite GRButtonBG;
    //boss的贴图
    public UITexture mBossTexture;
	//boss的名称
	public UILabel mBossName;
	//boss的地图
	public UILabel mBossMap;
	//boss刷新时间
	public UILabel mBossTime;
	//boss推荐等级
	public UILabel mRecommendLevel;
	//boss计数
	public UILabel mCount;

	//boss数量
	public int mBossNum = 0;
	//页数
	public int Page = 0;
	//当前页
	public int CurPage = 0;
	/// <summary>
	/// Set by the five category click handlers just before they rebuild the list through
	/// ChangePanel.
	/// </summary>
	public string mType = string.Empty;

	//当前选择中的哪一个
	public BossItem SelectedBoss = null;
    /// <summary>
    /// Prefab cloned by CreatLeftBtn once for each category entry of a window-550 message.
    /// </summary>
    public GameObject LeftBtn_Pre;
    public UIGrid LeftBtnGrid;
    UIGrid BossGrid;
    //所有显示的boss
    public List<BossItem> ShowBossItem = new List<BossItem> ();
    public List<GameObject> RedPointList = new List<GameObject> ();
    /// <summary>
    /// Category buttons in message order. A red-point push with id n addresses entry n - 1.
    /// </summary>
    public List<BossButton> bossBtnList = new List<BossButton>();
    /// <summary>
    /// Fields of each category entry, keyed by its first field: [1] boss type, [2] base message id,
    /// [3] and [4] the name-label position, [5] and [6] the time-label position.
    /// </summary>
    Dictionary<string, string[]> leftBtnData = new Dictionary<string, string[]>();
    /// <summary>
    /// Seconds left in the countdown, which ShowBossTime lowers by one on each call.
    /// </summary>
    private int mTime = 0;
	/// <summary>
	/// Key of the active category in leftBtnData. It is first set from the Init parameter and later
	/// by BtnClickevent.
	/// </summary>
	private string mState;
    private XmlDataParse _xmlDataParse;

    /// <summary>
    /// One boss record as parsed from the data file. CreatBossItem copies every field onto a
    /// BossItem.
    /// </summary>
    struct BossParam
    {
        public string Type;
        public int ID;
        public string Name;
        public string Icon;
        public string Fresh;
        public string Map;
        public string GoPos1;
        public string GoPos2;
        public string Event;
        public string Level;
        public string Recommend;
        public string Drop;
    }
    /// <summary>
    /// Every record from the last successful parse, in file order. loadBossXml clears it before
    /// refilling it.
    /// </summary>
    List<BossParam> mBossItem = new List<BossParam>();

    /// <summary>
    /// Requests respawn data with message id 2000. It stores the integer parameter as the category
    /// key that a later button list clicks automatically.
    /// </summary>
    public override void Init(object param)
    {
        Global.mInterClient.IconTalk("BossReliveTime", string.Empty, "2000");
        mState = ((int)param).ToString();
    }
    void Awake()
    {
        // The XmlDataParse on the object named Game supplies the fly effect that Go_Click plays.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        // Registered here and removed in OnDestroy, so talk messages reach this window only while
        // it exists.
        MsgDispatch.AddListener(eMsgOperate.eOP_NpcTalk, OnNpcTalkWindow);
		BossGrid = BossItemTran.GetComponent<UIGrid>();
		LeftArrow.SetActive (false);
		RightArrow.SetActive (false);
	}
	// Use this for initialization
	void Start ()
    {
		// Shows the loading indicator. CreatBossItem hides it once the list is built.
		Global.uiMsgReceive.JiaZai.SetActive(true);
        // Starts the chain GetVersion, GetData and loadBossXml, which ends in ChangePanel.
        StartCoroutine("GetVersion");
	}

	void OnDestroy () {
		MsgDispatch.RemoveListener (eMsgOperate.eOP_NpcTalk, OnNpcTalkWindow);
	}

    void OnNpcTalkWindow(object param)
    {
		// The message carries windowid, talkid and msg. A talkid of 0 marks a red-point push
		// rather than a reply.
		Dictionary<object, object> p = (Dictionary<object, object>)param;
		int windowId = (int)p ["windowid"];
		int talkId = (int)p ["talkid"];
		string msg = (string)p ["msg"];
		

		if(talkId!=0){
			// Window 55 carries respawn data: ':' separates the entries of a list; a single
			// entry is prefixed with the talk id.
			if(windowId==55){
				string[] s = msg.Split(':');
				if(s.Length>1){
					for(int m=0;m<s.Length;m++){
						SetBossParam(s[m]);
					}
				}
				else{
					string msgID=talkId+"_"+msg.Split(':')[0];
					SetBossParam(msgID);
				}
			}else if(windowId==550){
                // Only the part before the first '?' is used. Each of its '#'-separated entries
                // describes one category as '|'-separated fields.
                string reStr = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];
                string[] retStr = reStr.Split(new char[] { '#'}, StringSplitOptions.RemoveEmptyEntries);

                // Old buttons are destroyed and both lookups cleared, so a repeated message
                // rebuilds the list instead of appending to it.
                foreach (Transform tran in LeftBtnGrid.transform)
                {
                    Destroy(tran.gameObject);
                }
                bossBtnList.Clear();
                leftBtnData.Clear();
                for (int i = 0; i < retStr.Length; i++)
                {
                    string[] tempData = retStr[i].Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    // A repeated first field makes Dictionary.Add throw an ArgumentException,
                    // which stops the rest of the list.
                    leftBtnData.Add(tempData[0], tempData);
                    BossButton bossBtn = CreatLeftBtn();
                    bossBtn.SetItemName(tempData[1] + "BOSS", tempData[0], BtnClickevent);
                    bossBtnList.Add(bossBtn);
                    // With seven or more entries, every button also gets a UIDragScrollView so the
                    // button list can be dragged.
                    if (retStr.Length >= 7)
                    {
                        bossBtn.AddDragCompont();
                    }
                    // The button matching the stored key is clicked at once. This runs
                    // BtnClickevent and builds the boss items for that category.
                    if (tempData[0].Equals(mState))
                    {
                        bossBtn.OnBtnClick();
                    }
                }
                LeftBtnGrid.Reposition();
            }
        }else{
            //推送更新
            string[] tempData = msg.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
            // Push format is 'id*count#id*count...'. For example, '2*3' shows the label 3 on
            // bossBtnList[1], and '2*0' hides its red point.
            tempData = tempData[0].Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<tempData.Length;i++){
				string[] tData = tempData[i].Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
				int bossID = int.Parse(tData[0]);
				int num = int.Parse(tData[1]);
				if(num==0){
					bossBtnList[bossID-1].SetRedPonintDisplay(string.Empty,false);
				}else{
					bossBtnList[bossID-1].SetRedPonintDisplay(num.ToString(),true);
				}
			}
        }
    }

	/// <summary>
	/// 点击左侧按钮
	/// </summary>
	/// <param name="mState">M state.</param>
	void BtnClickevent(string mState){
		// The key is stored first because ChangePanel and everything below it read
		// leftBtnData[mState].
		this.mState = mState;
		// Highlights only the button with the clicked key and resets the background of every other
		// button.
		for (int i=0;i<bossBtnList.Count;i++) {
			if(bossBtnList[i].mState.Equals(mState))
				bossBtnList[i].SetBtnBG(true);
			else
				bossBtnList[i].SetBtnBG(false);
		}
		ChangePanel();
	}

    public void JY_Click()
    {
        // Each category handler stores its type and rebuilds the list the same way.
        mType = "精英";
		ChangePanel();
    }
    public void SJ_Click()
    {
        mType = "世界";
		ChangePanel();
    }
    public void VIP_Click()
    {
        mType = "VIP";
		ChangePanel();
    }
    public void FY_Click()
    {
        mType = "封印";
		ChangePanel();
    }
    public void GR_Click()
    {
        mType = "挑战";
        ChangePanel();
    }

    private void ChangePanel()
    {
		// Clears the refresh label before the rebuild, which may fill it again for the newly
		// selected boss.
		mBossTime.text = string.Empty;
        CreatBossItem();
    }

	//寻路
	public void Go_Click(){
	    // The menu is closed first, even when no boss is selected.
	    AFUIManager.GetInstance().Close("afmenu");
		if (SelectedBoss != null) {
			if(DisplayMap.mTarget != null){
				// Stops current movement and clears the task, cross-map and auto-fight flags
				// before a new route starts.
				DisplayMap.mTarget.StopMove();
			}
			
			//点击取消挂机按钮
			DisplayMap.mIsDoTask = false;
			DisplayMap.mIsDoingTask = false;
			
			//跨地图任务也结束
			DisplayMap.mIsCrossAuto = false;
			
			DisplayMap.mAutoFightState = 0;
			MsgDispatch.SendMsg(eMsgOperate.eOP_CancelState, 7, false);	

            // A boss with an Event string is reached by running that server script after the fly
            // effect. Only bosses without one use path finding.
            if (!string.IsNullOrEmpty(SelectedBoss.Event))
			{
                _xmlDataParse.PlayFlyEffect();
				Global.mInterClient.ServerScript(SelectedBoss.Event);
			}
			else
			{
				//空为跨地图寻路
				string[] cmds;

                string mapName="";
                int mapX=0;
                int mapY=0;
                string mapTargetName = "";

                // GoPos strings have the form map_x_y_<unread>_target. Field 3 is never read, and
                // missing or non-numeric coordinates stay 0.
                string goPosName = SelectedBoss.GoPos1;
                if (!string.IsNullOrEmpty(SelectedBoss.GoPos2))
                {
                    // When GoPos2 is set, it is always stored for continued path finding, even
                    // when GoPos1 is used for this route.
                    DisplayMap.mContinuFindRoud = SelectedBoss.GoPos2;
                    //只要含有特殊数字的怪物
                    string goPos2Name = SelectedBoss.GoPos2.Split('_')[0];
                    // Digits are stripped from the map name before the check. For example,
                    // 'cave2_10_20_0_orc' yields 'cave', and the route then uses GoPos2 when
                    // mMap_ID contains 'cave'.
                    string tempName = Regex.Replace(goPos2Name, "\\d", string.Empty);
                    if (Global.mInterClient.mMap.mMap_ID.Contains(tempName))
                    {
                        goPosName = SelectedBoss.GoPos2;
                    }
                }
                cmds = goPosName.Split('_');

                if (cmds.Length > 0)
                {
                    mapName = cmds[0];
                }
                if (cmds.Length > 1)
                {
                    int.TryParse(cmds[1], out mapX);
                }
                if (cmds.Length > 2)
                {
                    int.TryParse(cmds[2], out mapY);
                }
                if (cmds.Length > 4)
                {
                    mapTargetName = cmds[4];
                }

                // The parsed target is also written to DisplayMap's last-find fields before the
                // cross-map route starts.
                DisplayMap.mLastFindMap = mapName;
                DisplayMap.mLastFindMapX = mapX;
                DisplayMap.mLastFindMapY = mapY;
                DisplayMap.mLastFindTargetName = mapTargetName;
                DisplayMap.mWalk = 1;
                DisplayMap.CrossAutoFindRoad(mapName, mapX, mapY, mapTargetName, 1, true, true);
            }
		}
	}

	/// <summary>
	/// Fills the detail panel from SelectedBoss and the active category's fields. When IsFrist is
	/// true, the respawn request uses the category's base id instead of the per-boss id.
	/// </summary>
	void SetShowDate(bool IsFrist=false){
        if (SelectedBoss == null)
        {
            return;
        };
		mBossName.text = SelectedBoss.Name;
		mBossMap.text = SelectedBoss.Map;
		if (string.IsNullOrEmpty (SelectedBoss.Recommend)) {
			mRecommendLevel.text = string.Empty;
		} else {
			mRecommendLevel.text =SelectedBoss.Recommend;
		}
		mCount.text = string.Empty;
		mCount.transform.parent.gameObject.SetActive(false);
		if(IsFrist){
			// leftBtnData[mState][2] is the category's base message id.
			Global.mInterClient.IconTalk("BossReliveTime", string.Empty, leftBtnData[mState][2]);
		}else{
			// GetMsgID adds the boss ID plus one to the base id. For example, base 500 and boss ID
			// 3 request 504.
			Global.mInterClient.IconTalk("BossReliveTime", string.Empty, GetMsgID(SelectedBoss));
		}
        if (string.IsNullOrEmpty(SelectedBoss.Fresh))
        {
            mBossTime.text = string.Empty;
        }
        else
		{
			mBossTime.text = SelectedBoss.Fresh;
		}
        #region 怪物详情调整

        #region LEVEL
        // Fields 3 and 4 place the name label, and 0,0 hides it. float.Parse throws if either
        // field is missing or not numeric.
        float x = float.Parse(leftBtnData[mState][3]);
        float y = float.Parse(leftBtnData[mState][4]);
        if (x== 0 && y == 0)
        {
            mLevel.gameObject.SetActive(false);
        }
        else
        {
            mLevel.gameObject.SetActive(true);
            mLevel.localPosition = new Vector3(x, y, 0);
        }
        #endregion

        #region TIME
        // Fields 5 and 6 place the time label by the same rule.
        float timeX = float.Parse(leftBtnData[mState][5]);
        float timeY = float.Parse(leftBtnData[mState][6]);
        if (timeX == 0 && timeY == 0)
        {
            m_Time.gameObject.SetActive(false);
        }
        else
        {
            m_Time.gameObject.SetActive(true);
            m_Time.localPosition = new Vector3(timeX, timeY, 0);
        }
        #endregion
        #endregion

		// The icon loads asynchronously and LoadPicDown swaps it in when the bytes arrive, while
		// the drop list below is built at once.
		Global.netload.LoadData(string.Concat("Resources/BossTexture/" , SelectedBoss.Icon , ".png"), LoadPicDown, null, true);

		CreatDropItem ();
    }
    private void LoadPicDown(object retValue, object param) {
        byte[] recvBuf = (byte[])retValue;
        if (recvBuf != null) {
            Texture2D tex = Global.byte2texture(recvBuf);
            // The previous texture is destroyed before the new one is assigned, so repeated
            // selections do not pile up textures.
            Destroy(mBossTexture.mainTexture);
            mBossTexture.mainTexture = tex;
            if (mBossTexture.mainTexture == null) {
                Global.AFDebug("File Not Found\n" + "Assets/Resources/boss" + recvBuf);
            }
        }
    }

	/// <summary>
	/// Finds the first category whose type field equals the boss's corrected type and returns base
	/// id + ID + 1. For example, base 500 and ID 3 give "504". It returns "0" for a null item or
	/// when no category matches.
	/// </summary>
	string GetMsgID(BossItem item){
		int msgID=0;
		if(item!=null){
			foreach(string[] btn in leftBtnData.Values){
				if(btn[1].Equals(TypeCorrect(item.Type))){
					msgID=int.Parse(btn[2])+item.ID+1;
					return msgID.ToString();
				}
			}
		}
		return msgID.ToString();
	}

	/// <summary>
	/// Handles one respawn entry of the form 'id_flag_time[_recommend]'. Nothing happens until a
	/// boss is selected, and entries with fewer than three fields or a non-numeric id are ignored.
	/// </summary>
	void SetBossParam(string msg){
		if (SelectedBoss == null) {
			return;
		}
		string[] tempData;
		tempData = msg.Split (new char[] { '_' });
		if (tempData.Length > 0) {
			int bossID=0;
			if(int.TryParse(tempData[0],out bossID)){
				int bossIDNum = 0;
				bossIDNum = int.Parse(leftBtnData[mState][2])+SelectedBoss.ID + 1; 

				if (tempData.Length > 2)
				{
					string flag = tempData[1];
					string time = tempData[2];
					
					// An active item matches when id % 100 equals its ID + 1. For example, id 504
					// updates the item with ID 3. Flag "1" passes true to SetTime and "0" passes
					// false, while any other flag updates no item.
					for (int i = 0; i < ShowBossItem.Count; i++)
					{
						switch (flag)
						{
						case "0":
                            if(ShowBossItem.Count>0 && ShowBossItem[i].gameObject.activeSelf && (bossID % 100) == ShowBossItem[i].ID + 1){
                                ShowBossItem[i].SetTime(int.Parse(tempData[2]), false);
                            }
							break;
						case "1":
                            if (ShowBossItem.Count>0 && ShowBossItem[i].gameObject.activeSelf && (bossID % 100) == ShowBossItem[i].ID + 1)
                            {
                                ShowBossItem[i].SetTime(int.Parse(tempData[2]), true);
                            }
							break;
						}
					}
					// A fourth field fills the recommended level only when the boss record has
					// none.
					if(string.IsNullOrEmpty(SelectedBoss.Recommend)&&tempData.Length>3){
						mRecommendLevel.text=tempData[3];
					}
					// Ids 501 to 600 show a counter label 'flag / |time|'. For example, flag 2 and
					// time -5 give '2 / 5'.
					if(bossID>500 && bossID<601){
						int Num=Mathf.Abs(int.Parse(time));
						mCount.text=flag+" / "+Num;
						Debug.Log("date1"+flag.ToString()+"date2"+Num);
						mCount.transform.parent.gameObject.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Decrements mTime and shows it as hh:mm:ss. For example, 3725 becomes 3724, shown as
	/// 01:02:04. At zero or below it shows the refreshed text and cancels the repeating invoke of
	/// itself.
	/// </summary>
	void ShowBossTime(){
		mTime--;
		if(mTime>0){
			int hour=mTime/3600;
			int temp=(mTime-(hour*3600));
			int min=temp/60;
			int sec=temp-(min*60);

			string h;
			if(hour<10){
				h="0"+hour.ToString();
			}else{
				h=hour.ToString();
			}

			string m;
			if(min<10){
				m="0"+min.ToString();
			}else{
				m=min.ToString();
			}

			string s;
			if(sec<10){
				s="0"+sec.ToString();
			}else{
				s=sec.ToString();
			}
			mBossTime.text=h+":"+m+":"+s;
		}else{
			mTime=0;
			mBossTime.text="已刷新";
			CancelInvoke("ShowBossTime");
		}
	}

    /// <summary>
    /// 左侧按钮
    /// </summary>
    /// <returns></returns>
    BossButton CreatLeftBtn(){
        // worldPositionStays is false, so the clone keeps its prefab-local layout under the grid.
        GameObject obj = Instantiate(LeftBtn_Pre) as GameObject;
        obj.transform.SetParent(LeftBtnGrid.transform,false);
        return obj.GetComponent<BossButton>();
    }

    /// <summary>
    /// Downloads boss.xml only when the server's version number is greater than the stored one,
    /// which defaults to 10. It then writes the file to the cache and saves the new version. Errors
    /// or a non-numeric version skip the download, and GetData runs in every case.
    /// </summary>
    IEnumerator GetVersion()
    {
		string netpath = "http://" + Global.GetBestIP() + "/asset/csby/data/xml/BossXml/";
        WWW Ver = new WWW(netpath + "version.inf");
        yield return Ver;
        if (Ver.error != null)
        {
            Global.AFDebug(Ver.error);
        }
        else
        {
            int newVersion = 0;
            if (int.TryParse(Ver.text, out newVersion))
            {
                int oldVersion = 0;
                oldVersion = PlayerPrefs.GetInt("BossVersion", 10);
                if (newVersion > oldVersion)
                {
                        WWW boss = new WWW("http://" + Global.GetBestIP() + "/asset/csby/data/xml/BossXml/boss.xml");
                        yield return boss;
                        if (boss.error != null)
                        {
                            Global.AFDebug(boss.error);
                        }
                        else
                        {
							// The version is saved only after a successful download, so a failed
							// download is tried again on the next open.
							Global.WriteBytes(InterSource.StaticData.SavePath + "/cache/data/xml/BossXml/boss.xml", boss.bytes);
							PlayerPrefs.SetInt("BossVersion", newVersion);
                        }
                }
            }
        }
        GetData();
    }

    private void GetData() {
        // Uses the cached copy when it exists. Otherwise it uses the file under Global.ASSERT_PATH
        // with the same path from BossXml/ on.
        string AssetPath = InterSource.StaticData.SavePath + "/cache/data/xml/BossXml/boss.xml";
        if (File.Exists(AssetPath))
        {
			AssetPath="file://"+AssetPath;
        }
        else
        {
			AssetPath = Global.ASSERT_PATH + AssetPath.Substring(AssetPath.LastIndexOf("BossXml/"));
        }
        StartCoroutine(loadBossXml(AssetPath));
    }

    IEnumerator loadBossXml(string Path)
    {
        WWW getData = new WWW(Path);
        yield return getData;
        if (getData.error != null)
        {
            Global.AFDebug(getData.error);
        }
        else
        {
            if (!string.IsNullOrEmpty(getData.text))
            {
                try
                {
                    // The file contents are parsed as a JSON array of objects. Each key is
                    // optional, and a missing key leaves its field null, or 0 for ID.
                    string str = System.Text.Encoding.UTF8.GetString(getData.bytes);
                    JsonData jsons = JsonMapper.ToObject(str.Trim());
                    if (jsons != null)
                    {
                        mBossItem.Clear();
                        for (int i = 0; i < jsons.Count; i++)
                        {
                            JsonData json = jsons[i];
                            BossParam mBoss = new BossParam();
                            if (LoginController.JsonDataContainsKey(json, "id"))
                            {
                                // TryParse leaves ID at 0 when the value is not numeric.
                                int.TryParse((string)json["id"], out mBoss.ID);
                            }
                            if (LoginController.JsonDataContainsKey(json, "type")) 
                            {
                                mBoss.Type = (string)json["type"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "name"))
                            {
                                mBoss.Name = (string)json["name"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "iconname"))
                            { 
                                mBoss.Icon = (string)json["iconname"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "fresh")) 
                            {
                                mBoss.Fresh = (string)json["fresh"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "map")) 
                            {
                                mBoss.Map = (string)json["map"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "gopos1")) 
                            {
                                mBoss.GoPos1 = (string)json["gopos1"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "gopos2"))
                            {
                                mBoss.GoPos2 = (string)json["gopos2"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "event")) 
                            {
                                mBoss.Event = (string)json["event"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "level"))
                            {
                                mBoss.Level = (string)json["level"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "recommend")) 
                            {
                                mBoss.Recommend = (string)json["recommend"];
                            }
                            if (LoginController.JsonDataContainsKey(json, "drop")) 
                            {
                                mBoss.Drop = (string)json["drop"];
                            }
                            mBossItem.Add(mBoss);
                        }
                        // Any exception during parsing is caught below and logged, and then
                        // ChangePanel is skipped.
                        ChangePanel();
                    }
                }
                catch (Exception e)
                {
                    Global.AFDebug(e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the row for the active category. All items are hidden first. Then each record whose
    /// corrected type equals leftBtnData[mState][1] reuses the pooled item at the same index, or
    /// instantiates a new item when the pool is shorter.
    /// </summary>
    void CreatBossItem()
    {
        foreach (var item in ShowBossItem)
        {
            item.gameObject.SetActive(false);
        }
        bool IsFist = true;
        mBossNum = 0;
        for (int i = 0; i < mBossItem.Count; i++)
        {
            
            // Throws KeyNotFoundException when no category list has yet supplied an entry for
            // mState.
            if (TypeCorrect(mBossItem[i].Type) == leftBtnData[mState][1])
            {
                if (ShowBossItem != null && ShowBossItem.Count > i)
                {
                    ShowBossItem[i].ID = mBossItem[i].ID;
                    ShowBossItem[i].Type = mBossItem[i].Type;
                    ShowBossItem[i].Name = mBossItem[i].Name;
                    ShowBossItem[i].Icon = mBossItem[i].Icon;
                    ShowBossItem[i].Fresh = mBossItem[i].Fresh;
                    ShowBossItem[i].Map = mBossItem[i].Map;
                    ShowBossItem[i].GoPos1 = mBossItem[i].GoPos1;
                    ShowBossItem[i].GoPos2 = mBossItem[i].GoPos2;
                    ShowBossItem[i].Event = mBossItem[i].Event;
                    ShowBossItem[i].Level = mBossItem[i].Level;
                    ShowBossItem[i].Recommend = mBossItem[i].Recommend;
                    ShowBossItem[i].Drop = mBossItem[i].Drop;
                    ShowBossItem[i].BossTime.text = string.Empty;
                    ShowBossItem[i].SetDate();
                    ShowBossItem[i].gameObject.SetActive(true);
                    mBossNum += 1;
                    // Only the first matching record becomes SelectedBoss.
                    if (IsFist)
					{
                        SelectedBoss = ShowBossItem[i];
                    }
                }
                else
                {
                    GameObject obj = Instantiate(BossItemPrefab) as GameObject;
					obj.name = mBossItem [i].ID.ToString ();
                    obj.transform.parent = BossItemTran.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = Vector3.zero;

                    BossItem mBoss = obj.GetComponent<BossItem>();
                    mBoss.mTarget = this.gameObject;
                    BossParam mBossParam = mBossItem[i];
                    mBoss.ID = mBossItem[i].ID;
                    mBoss.Type = mBossParam.Type;
                    mBoss.Name = mBossParam.Name;
                    mBoss.Icon = mBossParam.Icon;
                    mBoss.Fresh = mBossParam.Fresh;
                    mBoss.Map = mBossParam.Map;
                    mBoss.GoPos1 = mBossParam.GoPos1;
                    mBoss.GoPos2 = mBossParam.GoPos2;
                    mBoss.Event = mBossParam.Event;
                    mBoss.Level = mBossParam.Level;
                    mBoss.Recommend = mBossParam.Recommend;
                    mBoss.Drop = mBossParam.Drop;
                    mBoss.BossTime.text = string.Empty;
                    mBoss.SetDate();
                    mBoss.mBossDrag.mBOSS = this;
                    ShowBossItem.Add(mBoss);
                    mBossNum += 1;
                    if (IsFist)
					{
                        SelectedBoss = mBoss;
                    }
                }
                if (IsFist)
                {
                    // SetShowDate runs twice, first with the category's base id and then with the
                    // selected boss's own id, so both respawn requests are sent.
                    SetShowDate(true);
                    SetShowDate();
                    DownSelected.SetActive(true);
                    DownSelected.transform.position = SelectedBoss.transform.position;
                    IsFist = false;
                }
            }
        }
        BossGrid.cellWidth = 130f;
        BossGrid.Reposition();
        ReSetDragPanel();

		// The page count is mBossNum / 7 rounded up. For example, 14 items give 2 pages and 15
		// give 3.
		if (mBossNum % 7 == 0)
			this.Page = mBossNum / 7 ;
		else
			this.Page = mBossNum / 7 + 1;
		// The view returns to the first page, where only the left arrow can show.
		CurPage = 0;
		RightArrow.SetActive(false);
		if (this.Page > 1)
		{
			LeftArrow.SetActive(true);
			LeftArrowAnim();
		}
		else
		{
			LeftArrow.SetActive(false);
		}
		Global.uiMsgReceive.JiaZai.SetActive (false);
    }

    /// <summary>
    /// Moves one page further, up to Page - 1. The first page shows only the left arrow with a
    /// 1020-wide clip, the last page only the right arrow with a 910-wide clip, and pages between
    /// show both arrows.
    /// </summary>
    public void Left_Click()
    {
        if (CurPage >= (this.Page - 1))
            return;
        CurPage += 1;
		BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);
        if (this.Page > 1)
        {
            if (CurPage == 0)
            {
                RightArrow.SetActive(false);
                LeftArrow.SetActive(true);
                iTween.Stop(RightArrow);
                LeftArrowAnim();
				BossTran.baseClipRegion = new Vector4 (389f, -24f, 1020f, 178f);
            }
            else if (CurPage == (this.Page - 1))
            {
                LeftArrow.SetActive(false);
                RightArrow.SetActive(true);
                RightArrowAnim();
                iTween.Stop(LeftArrow);
				BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);;
            }
            else
            {
                LeftArrow.SetActive(true);
                RightArrow.SetActive(true);
                LeftArrowAnim();
                RightArrowAnim();
            }

        }
        else
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
            iTween.Stop(LeftArrow);
            iTween.Stop(RightArrow);
			BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);;
        }
    }

    /// <summary>
    /// Steps back one page, down to 0, with the same arrow and clip-width rules as Left_Click.
    /// </summary>
    public void Right_Click()
    {
        if (CurPage < 1)
            return;
        CurPage -= 1;
        if (this.Page > 1)
        {
            if (CurPage == 0)
            {
                RightArrow.SetActive(false);
                LeftArrow.SetActive(true);
                iTween.Stop(RightArrow);
                LeftArrowAnim();
				BossTran.baseClipRegion = new Vector4 (389f, -24f, 1020f, 178f);
            }
            else if (CurPage == this.Page - 1)
            {
                LeftArrow.SetActive(false);
                RightArrow.SetActive(true);
                RightArrowAnim();
                iTween.Stop(LeftArrow);
				BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);;
            }
            else
            {
                LeftArrow.SetActive(true);
                RightArrow.SetActive(true);
                LeftArrowAnim();
                RightArrowAnim();
            }
        }
        else
        {
            LeftArrow.SetActive(false);
            RightArrow.SetActive(false);
            iTween.Stop(LeftArrow);
            iTween.Stop(RightArrow);
			BossTran.baseClipRegion = new Vector4 (389f, -24f, 910f, 178f);;
        }
    }

    public void LeftArrowAnim()
    {
        // Each call restarts the arrow at x -473 and ping-pongs it to -493 every 0.3 seconds.
        LeftArrow.transform.localPosition = new Vector3(-473, 0, 0);
        iTween.MoveTo(LeftArrow, iTween.Hash("position", new Vector3(-493f, 0f, 0f), "time",
            0.3f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
    }
    public void RightArrowAnim()
    {
        RightArrow.transform.localPosition = new Vector3(473, 0, 0);
        iTween.MoveTo(RightArrow, iTween.Hash("position", new Vector3(493f, 0f, 0f), "time",
            0.3f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
    }

	/// <summary>
	/// Resets the scroll content, the selection arrow and the clip region to the first-page layout
	/// after each rebuild.
	/// </summary>
	void ReSetDragPanel(){

		Transform tempTrans=DownSelected.transform;
		Vector3 tempPos = new Vector3(0, 0, 0);
		BossItemTran.transform.localPosition = tempPos;
		tempTrans.localPosition=tempPos;
		BossTran.transform.localPosition=new Vector3(-385, 25, 0);
		BossTran.clipOffset = new Vector2(-5f, 0f);
		BossTran.baseClipRegion = new Vector4(389f, -24f, 1020f, 178f);
		BossTran.clipSoftness = new Vector2(1f, 1f);
	}

	/// <summary>
	/// Replaces the drop icons with up to 12 item ids from the '_'-separated Drop string, placed in
	/// a 6-column grid spaced 92 by 90 units. An empty entry leaves its cell blank.
	/// </summary>
	void CreatDropItem(){
		if (SelectedBoss == null) {
			return;
		}
		foreach (Transform tran in ItemTran) {
			Destroy(tran.gameObject);
		}
        if (!string.IsNullOrEmpty(SelectedBoss.Drop))
        {
            string[] drops = SelectedBoss.Drop.Split('_');
            for (int i = 0; i < drops.Length; i++)
            {
                if (!string.IsNullOrEmpty(drops[i]))
                {
                    if (i > 11)
                    {
                        break;
                    }
                    float tempy;
                    float tempx;
                    // Integer division truncates toward zero. For example, i = 7 gives x = 92 and
                    // y = (-7 / 6) * 90 = -90, the second row.
                    tempx = (i % 6) * 92;
                    tempy = (-i / 6) * 90;
					
                    ItemParam _param = new ItemParam();
                    _param.mParent = ItemTran;
                    _param.mLocalScale = new Vector3(0.791667f, 0.791667f, 1f);
                    _param.mLocalPos = new Vector3(tempx, tempy, 0);
                    int.TryParse(drops[i], out _param.mTypeID);
                    // The eOP_CreatItem handler creates each icon from ItemParam. A non-numeric id
                    // leaves mTypeID at 0.
                    MsgDispatch.SendMsg(eMsgOperate.eOP_CreatItem, _param, true);
                }
            }
        }
	}

    /// <summary>
    /// Clicking the already selected boss does nothing. Otherwise it moves the selection arrow and
    /// refreshes the details and the respawn request.
    /// </summary>
    void Boss_Click(BossItem mBoss)
    {
        if (SelectedBoss == mBoss)
        {
            return;
        }
        SelectedBoss = mBoss;
        DownSelected.SetActive(true);
        DownSelected.transform.position = mBoss.transform.position;
        SetShowDate();
    }
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Maps the type "个人" to "挑战" so that records of that type match categories using the latter
    /// name. Every other type passes through unchanged.
    /// </summary>
    string TypeCorrect(string r)
    {
        if(r.CompareTo("个人") == 0)
            return "挑战";
        return r;
    }
}
