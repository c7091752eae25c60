/*
 * Switches between four settings panels (UI, hook, performance and push) by recolouring four tab
 * backgrounds, setting which bottom buttons show and swapping the visible panel. mState names the
 * open panel, and ClosePanel reads it to hide only that one, so each Click_* method calls
 * ClosePanel before assigning the new state. comeback_Click forwards the reset to the open panel's
 * own component.
 */
using System.Collections.Generic;
using UnityEngine;

public class SettingPanelController : MonoBehaviour {
    
	private int mState;
	
	public List<UISprite> mBgList;
	
	public List<GameObject> mButtonList;
	
	
	public GameObject mUISettingPanel;
	
	public GameObject mHookSettingPanel;

	public GameObject mPerformanceSettingPanel;
	
	public GameObject mPushSettingPanel;

	private HookPanel _hookPanel;
	
	public UILabel mPersonalCentreTitle;
	
	void Start()
	{
		// Start sets the state to UI and shows that panel; Click_UI then hides it through
		// ClosePanel and shows it again. The push panel is left as the scene has it.
		_hookPanel = mHookSettingPanel.GetComponent<HookPanel>();
		mState = SettingState.UI;
		mUISettingPanel.SetActive(true);
		mHookSettingPanel.SetActive(false);
		mPerformanceSettingPanel.SetActive(false);
        Click_UI();
	}
	
	public void Click_UI()
	{   
		if (_hookPanel != null)
		{
			_hookPanel.BackSetting();
		}
		mBgList[0].spriteName = "shangan_hong";
		mBgList[1].spriteName = "shangan_hei";
		mBgList[2].spriteName = "shangan_hei";
		mBgList[3].spriteName = "shangan_hei";
		// The UI tab hides button 2 and spaces buttons 0, 1 and 3 at x = -381, 0 and 381, which
		// needs four entries.
		for (int i = 0; i < mButtonList.Count; i++) 
		{
		    if (i == 2)
		    {
		        mButtonList[i].SetActive(false);
		    }
		    else
		    {
		        mButtonList[i].SetActive(true);
		    }
		}
		mButtonList[0].transform.localPosition = new Vector3(-381f,-292f);
        mButtonList[1].transform.localPosition = new Vector3(0f,-292f);
        mButtonList[3].transform.localPosition = new Vector3(381f,-292f);
		ClosePanel();
		mState = SettingState.UI;
		mUISettingPanel.SetActive(true);
	}
	
	public void Click_Performance()
	{
		mBgList[0].spriteName = "shangan_hei";
		mBgList[1].spriteName = "shangan_hong";
		mBgList[2].spriteName = "shangan_hei";
		mBgList[3].spriteName = "shangan_hei";

		// The performance tab shows only button 3, while the hook and push tabs hide all buttons.
		mButtonList[0].SetActive(false);
		mButtonList[1].SetActive(false);
		mButtonList[2].SetActive(false);
		mButtonList[3].SetActive(true);
		ClosePanel();
		mState = SettingState.PERFORMANCE;
		mPerformanceSettingPanel.SetActive(true);
	}

	public void Click_Hook()
	{
		mBgList[0].spriteName = "shangan_hei";
		mBgList[1].spriteName = "shangan_hei";
		mBgList[2].spriteName = "shangan_hong";
		mBgList[3].spriteName = "shangan_hei";

		for (int i = 0; i < mButtonList.Count; i++) 
		{
			mButtonList[i].SetActive(false);
		}
		ClosePanel();
		mState = SettingState.HOOK;
		mHookSettingPanel.SetActive(true);
	}
	
	public void Click_Push()
	{
		mBgList[0].spriteName = "shangan_hei";
		mBgList[1].spriteName = "shangan_hei";
		mBgList[2].spriteName = "shangan_hei";
		mBgList[3].spriteName = "shangan_hong";

		for (int i = 0; i < mButtonList.Count; i++)
		{
			mButtonList[i].SetActive(false);
		}
		ClosePanel();
		mState = SettingState.PUSH;
		mPushSettingPanel.SetActive(true);
	}


	/// <summary>
	/// Must run before mState changes; a state matching no case hides nothing.
	/// </summary>
	public void ClosePanel()
	{
		switch (mState)
		{    
		    case SettingState.HOOK:
		        mHookSettingPanel.SetActive(false);
				break;
			case SettingState.UI:
			   
				mUISettingPanel.SetActive(false);
				break;

			case SettingState.PERFORMANCE:
				
				mPerformanceSettingPanel.SetActive(false);
				break;
			case SettingState.PUSH:
				mPushSettingPanel.SetActive(false);
				break;


		}
	}
	
	public void ChangeRoleButton_Click () {
		
		ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.BACKSELECTCHAR, null, false);
		DisplayMap.mIsAutoLogin = false;
	}

	public void ChangeAccoutButton_Click () {
		ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.BACKLOGIN,true,false);
		DisplayMap.mIsAutoLogin = false;
	}
	
	
	
	public void comeback_Click() {
	
		// Only the UI and performance panels have a reset, and only while that panel is active;
		// hook and push ignore it.
		switch (mState) {
			case SettingState.UI:
				if (mUISettingPanel.activeSelf) {
					
					UISettingPanel tmp = mUISettingPanel.GetComponent<UISettingPanel>();
					
					
					tmp.comeback_Click();
					
				}
				break;
			case SettingState.PERFORMANCE:
				if (mPerformanceSettingPanel.activeSelf) {
					EffectSettingPanel tmp = mPerformanceSettingPanel.GetComponent<EffectSettingPanel>();
									
									
					tmp.comeback_Click();
				}
				break;
		}
		
	}
	 public void PersonalCentreButton_Click () {
        // The receiver is looked up by its scene name on each click.
        Recieve recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        recieve.OpenAccountsManager();
    }
    
     public void ButtonSound()
    {
		Global.OpenCloseSound();
        		
    }
}
