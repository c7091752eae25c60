/*
 * Drives a settings panel for five effect toggles, the visible player count, a performance mode
 * and two music channels. Each choice is saved in PlayerPrefs, and most are also mirrored into
 * static DisplayMap fields. Start rebuilds the toggle state from the stored values and treats a
 * missing key as the default. Click handlers write the new value, update DisplayMap and call a
 * DisplayMap refresh so the scene follows at once. comeback_Click restores every default by
 * reusing the same setters.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSettingPanel : MonoBehaviour
{
    	/// <summary>
    	/// Indexes 0 to 4 are blue, purple, golden, orange and red. A button's activeSelf is the
    	/// stored on/off state, so the list needs five entries.
    	/// </summary>
    	public List<GameObject> mEffectButtonList;
	
	/// <summary>
	/// Calling Set(true) on any of these toggles also switches off the others in its group and runs
	/// its onChange delegates.
	/// </summary>
	public SettingsToggle mGameMusicOpen;
	
	public SettingsToggle mGameMusicClose;

	public SettingsToggle mIncidentalMusicOpen;
	
	public SettingsToggle mIncidentalMusicClose;
	
	public SettingsToggle mPeopleNumHigh;
	
	public SettingsToggle mPeopleNumMiddle;
	
	public SettingsToggle mPeopleNumLow;
	
	public SettingsToggle mPerformanceHigh;
	
	public SettingsToggle mPerformanceLow;
	
	private static Dictionary<string, int> arrPartCount;
	
	private static Dictionary<string, int> arrBasePartCount;
	
	private static Dictionary<string, int> arrVictoryPartCount;
	
	private static Dictionary<string, int> arrCleanPartCount;
	
	void Start ()
	{
	
		CheckAllSound();

		// A missing key counts as on, so only a stored 0 hides an effect; this block restores
		// button visibility only.
		if (!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1) {
		
		
				mEffectButtonList[0].SetActive(true);
				
		} else { 
		
				
				mEffectButtonList[0].SetActive(false);
		}
		
		
		if (!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1) {
		
			mEffectButtonList[1].SetActive(true);
			
		} else {
		
			mEffectButtonList[1].SetActive(false);
		
		}

				
		if (!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1) {
		
			mEffectButtonList[2].SetActive(true);
			
		} else {
			
			
			mEffectButtonList[2].SetActive(false);
			
			
		} 
		
		
		if (!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1) {
			
			mEffectButtonList[3].SetActive(true);
			
			
		} else {
			
		
					mEffectButtonList[3].SetActive(false);
			
		}
		
		if (!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1) {
			
			mEffectButtonList [4].SetActive (true);
			
		} else{
		
				
				mEffectButtonList [4].SetActive (false);
		}

		
		
		SetPerformance();
		

		// A missing key or 50 selects the high toggle and writes 50 back, while 20 and 0 select
		// middle and low. Any other value, such as the -1 that SelectNoLimit stores, selects none.
		if (!PlayerPrefs.HasKey("show_player_num") || PlayerPrefs.GetInt("show_player_num") == 50) {
			
			PlayerPrefs.SetInt("show_player_num", 50);
			DisplayMap.mShowPlayerNum = 50;
			
			mPeopleNumHigh.Set(true);
		}
		else if (PlayerPrefs.GetInt("show_player_num") == 20) {
			
			
			mPeopleNumMiddle.Set(true);
			
		} else if (PlayerPrefs.GetInt("show_player_num") == 0) {
		
			mPeopleNumLow.Set(true);
			
		}
		
		
	}


		/// <summary>
		/// The button's current visibility is the state being flipped. The new value goes to
		/// PlayerPrefs as 0 or 1 and to DisplayMap, and the other colour methods repeat this with
		/// their own index and key.
		/// </summary>
		public void SelectBlue () {
	
		if (mEffectButtonList[0].activeSelf) {
		
			mEffectButtonList[0].SetActive(false);
			PlayerPrefs.SetInt("blue_effect_flag", 0);
			DisplayMap.mBlueEffectFlag = false;
		} else {
		
			
			mEffectButtonList[0].SetActive(true);
			PlayerPrefs.SetInt("blue_effect_flag", 1);
			DisplayMap.mBlueEffectFlag = true;
		}
	}
	
	public void SelectPurple () {
		if (mEffectButtonList[1].activeSelf) {
			
			mEffectButtonList[1].SetActive(false);
			PlayerPrefs.SetInt("purple_effect_flag", 0);
			DisplayMap.mPurpleEffectFlag = false;
		} else {
			
			mEffectButtonList[1].SetActive(true);
			PlayerPrefs.SetInt("purple_effect_flag", 1);
			DisplayMap.mPurpleEffectFlag = true;
		}
	
	}
	
	public void SelectGolden () {
	
		if (mEffectButtonList[2].activeSelf) {
		
			mEffectButtonList[2].SetActive(false);
			PlayerPrefs.SetInt("golden_effect_flag", 0);
			DisplayMap.mGoldenEffectFlag = false;
		} else {
		
			mEffectButtonList[2].SetActive(true);
			PlayerPrefs.SetInt("golden_effect_flag", 1);
			DisplayMap.mGoldenEffectFlag = true;
		}
	}
	
	
	public void SelectOrange () {
	
		if (mEffectButtonList[3].activeSelf) {
		
			mEffectButtonList[3].SetActive(false);
			PlayerPrefs.SetInt("orange_effect_flag", 0);
			DisplayMap.mOrangeEffectFlag = false;
		} else {
			
			mEffectButtonList[3].SetActive(true);
			PlayerPrefs.SetInt("orange_effect_flag", 1);
			DisplayMap.mOrangeEffectFlag = true;
		}
	}
	
	public void SelectRed () {
	
		if (mEffectButtonList[4].activeSelf) {
			
			mEffectButtonList[4].SetActive(false);
			PlayerPrefs.SetInt("red_effect_flag", 0);
			DisplayMap.mRedEffectFlag = false;
		} else {
			
			mEffectButtonList[4].SetActive(true);
			PlayerPrefs.SetInt("red_effect_flag", 1);
			DisplayMap.mRedEffectFlag = true;
		}
	}

	
	/// <summary>
	/// Each limit method stores the count, copies it to DisplayMap.mShowPlayerNum, then has
	/// SetHidePlayer apply it; this one stores -1.
	/// </summary>
	public void SelectNoLimit () {
	
		PlayerPrefs.SetInt("show_player_num", -1);
		DisplayMap.mShowPlayerNum = -1;
		
		DisplayMap.mLayerMid.SetHidePlayer();
	}
	
	public void SelectLimit_20 () {
		
		PlayerPrefs.SetInt("show_player_num", 20);
		DisplayMap.mShowPlayerNum = 20;
		DisplayMap.mLayerMid.SetHidePlayer();
	}
	
	public void SelectLimit_50 () {
	
		PlayerPrefs.SetInt("show_player_num", 50);
		DisplayMap.mShowPlayerNum = 50;
		DisplayMap.mLayerMid.SetHidePlayer();
	}
	
	public void SelectLimit_0 () {
	
		PlayerPrefs.SetInt("show_player_num", 0);
		DisplayMap.mShowPlayerNum = 0;
		
		DisplayMap.mLayerMid.SetHidePlayer();
	}
	
	
	/// <summary>
	/// Performance_flag 1 or a missing key means the low mode: the four sub-flags are written as 0
	/// and the low toggle is selected. Any other value, such as 0 or 5, is rewritten as 0 with
	/// sub-flags 1 and the high toggle. Only PlayerPrefs change here; DisplayMap follows through
	/// the Select* helpers, which Performance_Click calls.
	/// </summary>
	private void SetPerformance () {
		
		if (!PlayerPrefs.HasKey("Performance_flag") || PlayerPrefs.GetInt("Performance_flag") == 1) {
				
				PlayerPrefs.SetInt("Performance_flag", 1);
				
				
				PlayerPrefs.SetInt("level_flag", 0);
				PlayerPrefs.SetInt("oneNPC_flag", 0);
				PlayerPrefs.SetInt("onePlayer_flag", 0);
				PlayerPrefs.SetInt("hideWing_flag", 0);
				
				mPerformanceLow.Set(true);
			
		
		} else {
				
				PlayerPrefs.SetInt("Performance_flag", 0);
				
				
				PlayerPrefs.SetInt("level_flag", 1);
				PlayerPrefs.SetInt("oneNPC_flag", 1);
				PlayerPrefs.SetInt("onePlayer_flag", 1);
				PlayerPrefs.SetInt("hideWing_flag", 1);
				
				
				mPerformanceHigh.Set(true);
			
		}
		
	
	}
	
	/// <summary>
	/// Each of the four sub-flag helpers persists its flag, mirrors it into DisplayMap and calls
	/// the matching DisplayMap refresh.
	/// </summary>
	private void SelectLevel(bool value) {
	
		if (!value) {
		
			PlayerPrefs.SetInt("level_flag", 0);
			DisplayMap.mLevelFlag = false;
			
		} else {
		
			PlayerPrefs.SetInt("level_flag", 1);
			DisplayMap.mLevelFlag = true;
		
		}
		DisplayMap.RefreshGhostNameLevel();
		
	}

	private void SelectHideWing(bool value) {
	
		if (!value) {
		
			PlayerPrefs.SetInt("hideWing_flag", 0);
			DisplayMap.mHideWing = false;
			
		} else {
		
			PlayerPrefs.SetInt("hideWing_flag", 1);
			DisplayMap.mHideWing = true;
		
		}
		DisplayMap.RefreshGhostCloth(501, 2);
		
	}

	private void SelectOneNPC(bool value) {
	
		if (!value) {
		
			PlayerPrefs.SetInt("oneNPC_flag", 0);
			DisplayMap.mUseNPCLast = false;
			
		} else {
		
			PlayerPrefs.SetInt("oneNPC_flag", 1);
			DisplayMap.mUseNPCLast = true;
		
		}
		DisplayMap.RefreshGhostCloth(500, 0);
		
	}

	private void SelectOnePlayer(bool value) {
	
		if (!value) {
		
			PlayerPrefs.SetInt("onePlayer_flag", 0);
			DisplayMap.mUsePlayerLast = false;
			
		} else {
		
			PlayerPrefs.SetInt("onePlayer_flag", 1);
			DisplayMap.mUsePlayerLast = true;
		
		}
		DisplayMap.RefreshGhostCloth(501, 0);
		DisplayMap.RefreshGhostCloth(501, 1);
		DisplayMap.RefreshGhostCloth(501, 2);
		DisplayMap.RefreshGhostCloth(501, 3);
		
	}

	/// <summary>
	/// Performance_flag is written as 1 before SetPerformance reads it, which forces the low mode.
	/// The three music keys are set before CheckAllSound, so it selects both Open toggles and
	/// recomputes isAllMusicOff.
	/// </summary>
	public void comeback_Click() {
	
		mEffectButtonList[0].SetActive(true);
		mEffectButtonList[1].SetActive(true);
		mEffectButtonList[2].SetActive(true);
		mEffectButtonList[3].SetActive(true);
		mEffectButtonList[4].SetActive(true);
		
		PlayerPrefs.SetInt("blue_effect_flag", 1);
		PlayerPrefs.SetInt("purple_effect_flag", 1);
		PlayerPrefs.SetInt("golden_effect_flag", 1);
		PlayerPrefs.SetInt("orange_effect_flag", 1);
		PlayerPrefs.SetInt("red_effect_flag", 1);
		
		DisplayMap.mBlueEffectFlag = true;
		DisplayMap.mPurpleEffectFlag = true;
		DisplayMap.mGoldenEffectFlag = true;
		DisplayMap.mOrangeEffectFlag = true;
		DisplayMap.mRedEffectFlag = true;
		
		PlayerPrefs.SetInt("Performance_flag", 1);
		
		SetPerformance();
		
		
		mPeopleNumHigh.Set(true);
		SelectLimit_50();
		
		
		DisplayMap.RefreshGhostNameLevel();
		
		PlayerPrefs.SetInt("isAllMusicOff",0);
		PlayerPrefs.SetInt("isIncidentalMusicOn",0);
		PlayerPrefs.SetInt("isGameMusicOn",0);
		CheckAllSound();
	}
	
	/// <summary>
	/// Only the toggle turning on acts, so its partner's switch-off call does nothing. The branch
	/// comes from the toggle GameObject's name, and an unmatched name changes nothing. 1_High
	/// stores 0 and 2_Low stores 1, as SetPerformance expects.
	/// </summary>
	public void Performance_Click(SettingsToggle toggle) {
		
		if (toggle.Get()) {
		
			switch (toggle.gameObject.name) {
				case "1_High":
					
						PlayerPrefs.SetInt("Performance_flag", 0);
						
						
						SelectLevel(true);
						SelectHideWing(true);
						SelectOneNPC(true);
						SelectOnePlayer(true);
					break;
					
				case "2_Low":
					
						PlayerPrefs.SetInt("Performance_flag", 1);
						
						SelectLevel(false);
						SelectHideWing(false);
						SelectOneNPC(false);
						SelectOnePlayer(false);
					
					break;
			}
		}
	}
	
	/// <summary>
	/// 1_High, 2_Middle and 3_Low map to 50, 20 and 0 players.
	/// </summary>
	public void PeopleNum_Click(SettingsToggle toggle) {
		
		if (toggle.Get()) {
		
			switch (toggle.gameObject.name) {
				case "1_High":
					
						SelectLimit_50();
					break;
					
				case "2_Middle":
					
						SelectLimit_20();
					
					break;
					
				case "3_Low":
					
						SelectLimit_0();
					
					break;
			}
		}
		
	}
	
	/// <summary>
	/// GetInt gives 0 for a missing key, and 0 means open despite the key names, so unset music
	/// shows the Open toggles. Values other than 0 and 1 select neither toggle.
	/// </summary>
	void CheckAllSound() {
		if (PlayerPrefs.GetInt("isGameMusicOn") == 0) {
			mGameMusicOpen.Set(true);
		} else if (PlayerPrefs.GetInt("isGameMusicOn") == 1) {
			mGameMusicClose.Set(true);
		}
		
		if(PlayerPrefs.GetInt("isIncidentalMusicOn") == 0) {
			mIncidentalMusicOpen.Set(true);
		} else if(PlayerPrefs.GetInt("isIncidentalMusicOn") == 1) {
			mIncidentalMusicClose.Set(true);
		}
		
		ChangeMusic();
	}
	
	/// <summary>
	/// ChangeMusic still runs when the name matches neither case.
	/// </summary>
	public void GameMusic_Click(SettingsToggle toggle) {
		if (!toggle.Get())
			return;
		switch (toggle.gameObject.name)
		{
			case "1_Open":
				PlayerPrefs.SetInt("isGameMusicOn", 0);
				break;
			case "2_Close":
				PlayerPrefs.SetInt("isGameMusicOn", 1);
				break;
		}
		ChangeMusic();
	}

	public void IncidentalMusic_Click(SettingsToggle toggle) {
		if (!toggle.Get())
			return;
		switch (toggle.gameObject.name)
		{
			case "1_Open":
				PlayerPrefs.SetInt("isIncidentalMusicOn", 0);
				
				break;
				
			case "2_Close":
				PlayerPrefs.SetInt("isIncidentalMusicOn", 1);
				
				break;
		}
		ChangeMusic();
	}
	
	
	/// <summary>
	/// isAllMusicOff is 1 only when both keys store 1 (closed), so game 1 with incidental 0 gives
	/// 0. SoundInit is called after the flag is written.
	/// </summary>
	void ChangeMusic() {
		if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1 && PlayerPrefs.GetInt("isGameMusicOn") == 1) {
		
				PlayerPrefs.SetInt("isAllMusicOff", 1);
				
		} else {
		
				PlayerPrefs.SetInt("isAllMusicOff", 0);
	
		}
		
		Global.uiMsgReceive.SoundInit();
	}
	
	public void ButtonSound()
	{
	   Global.OpenCloseSound();		
	}
}
