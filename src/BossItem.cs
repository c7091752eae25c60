/*
 * Shows one boss entry with its icon, name, level and a respawn countdown. SetDate fills the
 * labels and starts an icon download, and SetTime starts or stops a once-a-second countdown.
 * ShowBossTime formats the remaining time and switches between the base icon and the icon name
 * with "1" appended. Each download runs a spinner through repeated SetLoadPic calls until
 * LoadPicDown cancels it. On_Click forwards the item to mTarget as a Boss_Click message.
 */
using System;
using UnityEngine;

public class BossItem : MonoBehaviour {
	
	private const string path = "data/bosstex/";
	
	public string Type = string.Empty;
	public int ID = -1;
	public string Name = string.Empty;
	public string Icon = string.Empty;
	public string Fresh = string.Empty;
	public string Map = string.Empty;
	public string GoPos1 = string.Empty;
	public string GoPos2 = string.Empty;
	public string Event = string.Empty;
	public string Level = string.Empty;
	public string Recommend = string.Empty;
	public string Drop = string.Empty;
	public UITexture bossIcon; 
	public UITexture loading; 
	public UILabel BossName;
	public UILabel BossLevel;
	public UILabel BossTime;
	public BossDrag mBossDrag;
	public GameObject mTarget;
	
	int m_time = 0;

    public void On_Click()
    {
        if (this.mTarget != null)
        {
            this.mTarget.SendMessage("Boss_Click", this);
        }
    }
	
	public void SetDate () {
		DownLoadIcon(Icon);
		BossName.text = Name;
		BossLevel.text = Level;
		if(Type == "世界" && String.IsNullOrEmpty(Level))
		{
			BossName.transform.localPosition = new Vector3(0,-76f);
		}
		else
		{
			BossName.transform.localPosition = new Vector3(0,-60f);
		}
	}
	
	public void SetTime (int mTime,bool isResh) {
		
		// Cancelling first keeps a second SetTime call from stacking two countdowns that each
		// decrement m_time.
		CancelInvoke("ShowBossTime");
		if(isResh)
		{
			m_time = mTime;
			InvokeRepeating("ShowBossTime",0f,1f);
		}
		else
		{
			DownLoadIcon(Icon);
			BossTime.text = string.Empty;
		}
	}
	
	void DownLoadIcon (string icon) {
		
		// Restarting the repeat lets each new load reuse the spinner. It first fires 0.1 s later,
		// then every 0.03 s until LoadPicDown cancels it.
		CancelInvoke("SetLoadPic");
		InvokeRepeating("SetLoadPic",0.1f,0.03f);
		
		Global.netload.LoadData(path + icon + ".png", LoadPicDown, null, true);
	}
	
	void LoadPicDown(object retValue, object param)
	{
		byte[] retVal = (byte[])retValue;
        if (retVal != null)
        {
			Texture2D mPic = Global.byte2texture(retVal);
			bossIcon.mainTexture = mPic;
			bossIcon.MakePixelPerfect();
			CancelInvoke("SetLoadPic");
			bossIcon.gameObject.SetActive(true);
			loading.gameObject.SetActive(false);
			if(bossIcon.mainTexture == null)
			{
				Global.AFDebug("path" + retVal);
			}
		}
		else
		{
			// A failed load stops the spinner and shows the icon as it was.
			CancelInvoke("SetLoadPic");
			bossIcon.gameObject.SetActive(true);
			loading.gameObject.SetActive(false);
		}
	}
	
	void SetLoadPic () {
		loading.gameObject.SetActive(true);
		bossIcon.gameObject.SetActive(false);
		loading.transform.Rotate(0, 0, -15f);
	}
	
	/// <summary>
	/// Decrements once a second while SetTime repeats it; the repeat stops at zero.
	/// </summary>
	void ShowBossTime () {
		m_time--;
		if(m_time <= 0)
		{
			CancelInvoke("ShowBossTime");
		}
		if(m_time > 0)
		{
			// Example: m_time 3725 gives 1 hour with 125 left, then 2 minutes and 5 seconds, shown
			// as 01:02:05.
			int iH = m_time/3600;
			int rest = m_time - iH * 3600;
			int iM = rest/60;
			int iS = rest - iM * 60;
			string strH;
			string strM;
			string strS;
			if(iH<10)
			{
				strH = "0"+iH.ToString();
			}
			else
			{
				strH = iH.ToString();
			}
			if(iM<10)
			{
	            strM = "0"+iM.ToString();
			}
			else
			{
				strM = iM.ToString();
			}
			if(iS<10)
			{
	            strS = "0"+iS.ToString();
			}
			else
			{
				strS = iS.ToString();
			}
			BossTime.text = strH + ":" + strM +":"+  strS;
			DownLoadIcon(Icon + "1");

		}
		else if(m_time <= -2)
		{
			DownLoadIcon(Icon + "1");
			BossTime.text = string.Empty;
		}
		else
		{
			m_time = 0;
			BossTime.text = string.Empty;
			DownLoadIcon(Icon);
		}
	}
}
