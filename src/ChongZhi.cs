/*
 * Runs the recharge shop screen: a column of offer tiles, a rate label and an advertising
 * background image. Awake subscribes to icon-talk messages, starts a spinner on the background and
 * builds the tiles from a fixed offer string. Start asks the server for the background. The reply
 * for window 70, talk 1 names an image, which SetBGTex loads from the local cache or downloads and
 * caches. OnDestroy removes the subscription that Awake added.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.IO;

public class ChongZhi : MonoBehaviour{
    public GameObject arrowUp;
    public GameObject arrowDown;
    public UISlider slider;
	public UILabel DuiHuanLvLabel;
	public UITexture BackGround;
	public Transform RightPanel;
	public GameObject CZPrefab;
	public UIGrid mGrid;
	public GameObject BtnTiQu;
	private string ADTexEvent = string.Empty;
	public void OnSliderChanged()
    {
        // Each arrow hides once the slider is within 0.1 of its own end.
        arrowUp.SetActive(slider.value >= 0.1f);
      
        arrowDown.SetActive(slider.value <= 0.9f);
      
     }
	
	void Awake(){
		
		ZalvaNo.MsgDispatch.AddListener ((int)MsgID.MsgID_IconTalk,OnNpcTalkWindow);
		InvokeRepeating("Loading",0,0.01f);
		Init();
		UIEventListener.Get(BtnTiQu).onClick = GetvCoin;
		
	}
	
	/// <summary>
	/// 初始化折扣值
	/// </summary>
	void Init()
	{
		string mDefaultMSG = string.Empty;
		mDefaultMSG = "￥_12.00_120_0:￥_30.00_300_30:￥_68.00_680_68:" +
						"￥_128.00_1280_158:￥_328.00_3280_428:￥_648.00_6480_972:￥_2000.00_20000_3000:￥_5000.00_50000_7500##";
		string RateMSG = string.Empty;	
			
		// Text between a pair of '#' becomes the rate label and is cut from the offer list. The
		// fixed string ends with '##', so the label is empty and only that pair is removed.
		Regex reg = new Regex(@"#(.*?)#");
		
		MatchCollection mc = reg.Matches(mDefaultMSG);
        if(mc.Count>0)
        {
            foreach(Match m in mc)
            {
                RateMSG = m.Value;
                RateMSG = RateMSG.Replace("#", string.Empty);
                mDefaultMSG = mDefaultMSG.Replace(m.Value, string.Empty);
            }
        }
		DuiHuanLvLabel.text = RateMSG;
		// The remaining text is ':'-separated offers, eight here, and each becomes one CZPrefab
		// tile.
		PostBMPData(mDefaultMSG);
	}
	
	void GetvCoin(GameObject go)
	{
		Global.mInterClient.FreshVcoin();
	}
	
	// Use this for initialization
	void Start () {
		Global.mInterClient.IconTalk("shopbg",string.Empty,"101");

    }
   
	void OnDestroy () {
		ZalvaNo.MsgDispatch.RemoveListener ((int)MsgID.MsgID_IconTalk,OnNpcTalkWindow);

	}
	
	void OnNpcTalkWindow(object param)
	{
		System.Collections.Generic.Dictionary<object, object> Param = ((System.Collections.Generic.Dictionary<object,object>)param);		
		int windowID = (int)Param["windowid"];
		int talkID = (int)Param["talkid"];
		string msg = (string)Param["msg"];
		if(windowID == 70 && talkID == 1)
		{
			SetBGTex(msg);
		}
	}
	
	void Loading()
	{
		BackGround.transform.Rotate(new Vector3(0,0,-8));
	}
	
	void SetBGTex(string msg)
	{
		ADTexEvent = string.Empty;
		// The reply has the form picture#event?..., and only the part before '?' is used. The
		// event, if present, is kept for ADTex_Click.
		msg = msg.Split(new char[]{'?'})[0];
		string[] str = msg.Split(new char[]{'#'});
		if(str.Length > 0)
		{
			string picName = str[0];
			if(!string.IsNullOrEmpty(picName))
			{
				string cacheDir = Global.APP_Path + "/cache/";
				string path = cacheDir + picName;
				// A name that resolves outside the cache folder, such as one containing ../, is
				// refused with a log message rather than read or written.
				if(!IsInFolder(cacheDir, path))
				{
					Debug.Log("DownError:" + picName);
				}
				else if(File.Exists(path))
				{
					byte[] bytes = Global.ReadBytes(path);
					BackGround.mainTexture = Global.byte2texture(bytes);
					BackGround.MakePixelPerfect();	
					BackGround.width = 286;
					BackGround.height = 610;
					BackGround.autoResizeBoxCollider = true;
					BackGround.ResizeCollider();
					CancelInvoke("Loading");
					BackGround.transform.localEulerAngles = Vector3.zero;
				}else if(gameObject.activeInHierarchy){
					StartCoroutine(LoadTexture(Global.serverRes + picName,path));
				}
			}
			if(str.Length > 1)
			{
				ADTexEvent = str[1];
			}	
		}
	}
	
	private static bool IsInFolder(string folder, string path)
	{
		try
		{
			// Ending the base path with one separator keeps a sibling folder such as cache2 from
			// passing the prefix test. Any path error counts as outside.
			string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(baseDir, System.StringComparison.Ordinal);
		}
		catch (System.Exception)
		{
			return false;
		}
	}
	
	public void ADTex_Click()
	{
		if(!string.IsNullOrEmpty(ADTexEvent))
		{
			Global.uiMsgReceive._xmlDataParse.ParseLinkText(ADTexEvent,string.Empty,false,0,false);		
		}
	}
	
	IEnumerator LoadTexture(string url, string savepath) 
	{
        WWW ImgData = new WWW(url);

        // On failure the spinner keeps turning, since only a successful load cancels Loading.
        yield return ImgData;
	    if (ImgData.error != null)
	    {
	        Debug.Log("DownError:" + url);
	    }
	    else
	    {
			
		    BackGround.mainTexture = Global.byte2texture(ImgData.bytes);
			BackGround.MakePixelPerfect();
			BackGround.width = 286;
			BackGround.height = 610;
			BackGround.autoResizeBoxCollider = true;
			BackGround.ResizeCollider();
			CancelInvoke("Loading");
			BackGround.transform.localEulerAngles = Vector3.zero;
			Global.WriteBytes(savepath,ImgData.bytes);
	    }
	}
	
	void PostBMPData(string msg)
	{
		if(!string.IsNullOrEmpty(msg))
		{
			string[] DateList = msg.Split(new char[]{':'});
			for(int i=0;i<DateList.Length;i++)
			{
				if(!string.IsNullOrEmpty(DateList[i]))
				{
					GameObject mObj = GameObject.Instantiate(CZPrefab) as GameObject;
					mObj.name = "CZPrefab"+i;
					mObj.transform.parent = RightPanel;
					mObj.transform.localScale = Vector3.one;
					mObj.transform.localPosition = Vector3.zero;
					CZPrefab mPrefab = mObj.GetComponent<CZPrefab>();
					mPrefab.SetDate(i,DateList[i]);
				}
			}
			// Lays out the grid 0.1 s later, with 370 × 185 cells.
			Invoke("Reposition",0.1f);

		}
	}
	
	void Reposition()
	{
		mGrid.cellWidth = 370f;
		mGrid.cellHeight = 185f;
		mGrid.Reposition();
	}
	
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}

}
