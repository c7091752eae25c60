/*
 * Sets the left/right direction setting and the UI and game camera sizes from two sliders, keeping
 * each in PlayerPrefs. Slider callbacks only raise a flag and dim windows. Update applies the
 * flagged size once and clears the flag, and the drag-finished handler runs a last Update and
 * restores opacity. InitSlider maps stored sizes back to slider positions under a guard, so those
 * writes are not taken as input.
 */
using UnityEngine;
using ZalvaNo;

public class UISettingPanel : MonoBehaviour
{
    /// <summary>
    /// Lowest game camera size, and also the window alpha used while a slider moves.
    /// </summary>
    private const float DIAPHANEITY = 0.2f;
    public static float mUICameraMaxSize = 1.3f;
    public static float mUICameraMinSize = 0.8f;
	public static bool isLeftDir = true;
    public int SettingsPanelStatus;
    public Transform dirPanel;
    public static bool isCheckJoystatic = false;
    private bool isChangDir = false;

    private GamePanelController gameController;

    public UISlider GameSlider;
    public UISlider UISlider;
    public UILabel mLeftOrRightSP;
    bool initializingSlider;
    private bool GameSliderFirstChange = true;
    private bool UISliderFirstChange = true;
    bool isDragUI;
	
	bool isDragGame;

    void Start()
    {
        gameController = FindObjectOfType(typeof(GamePanelController)) as GamePanelController;
        isChangDir = false;
        isCheckJoystatic = false;
        InitSlider();
        
        // A stored 1 sets isLeftDir false with no Y rotation. Any other value, including a missing
        // key, sets it true and turns dirPanel 180 degrees.
        if (PlayerPrefs.GetInt("isLeftDir") == 1)
        {
            isLeftDir = false;
            TransformUtil.SetEulerAnglesY(dirPanel, 0);
            mLeftOrRightSP.text = "切换右手习惯";
        }
        else
        {
            isLeftDir = true;
            TransformUtil.SetEulerAnglesY(dirPanel, 180);
            mLeftOrRightSP.text = "切换左手习惯";
        }
	    GameSlider.onDragFinished += onSliderDragFinished;
	    UISlider.onDragFinished += onSliderDragFinished;
    }

    void onSliderDragFinished()
    {
        // A change made in the frame of the release is applied before the flags are cleared.
        Update();
        isDragUI = isDragGame = false;
        AfWindowMgr.Instance.ChangeTransparent(1);
    }

    void OnDestroy()
    {
        
		isDragUI = isDragGame = false;
        GameSlider.onDragFinished -= onSliderDragFinished;
		UISlider.onDragFinished -= onSliderDragFinished;
		ZalvaNo.MsgDispatch.SendMsg(LocalMsgType.CHANGE_UI_SIZE, null, false);
        
    }

    void Update()
    {
        // isLeftDir was already flipped by ChangDirButton_Click, so this block only saves and
        // shows the new side.
        if (isChangDir)
        {
            if (!isLeftDir)
            {
                PlayerPrefs.SetInt("isLeftDir", 1);
                TransformUtil.SetEulerAnglesY(dirPanel, 0);
                mLeftOrRightSP.text = "切换右手习惯";
            }
            else
            {
                PlayerPrefs.SetInt("isLeftDir", 0);
                TransformUtil.SetEulerAnglesY(dirPanel, 180);
                mLeftOrRightSP.text = "切换左手习惯";
            }
            isChangDir = false;
        }

        if (isDragUI)
        {
            // The slider's 0 to 1 maps to sizes 0.8 to 1.3; value 0.6 gives 0.3 + 0.8 = 1.1.
            UICamera.mainCamera.orthographicSize = UISlider.value / 2 + mUICameraMinSize;
            PlayerPrefs.SetFloat("UICameraSize", UISlider.value / 2 + mUICameraMinSize);
            DisplayMap.ChangeCameraParam = PlayerPrefs.GetFloat("UICameraSize");
            DisplayMap.UICameraSize = DisplayMap.ChangeCameraParam;
            AfWindowMgr.Instance.SetScaleSize(DisplayMap.UICameraSize);
            isDragUI = false;
        }

        if (isDragGame)
        {
                // value * 10 * 0.05 is value * 0.5, so 0 to 1 maps to 0.2 to 0.7 and 0.8 gives
                // 0.6. The minimap camera is set to twice that size.
                Camera.main.orthographicSize = GameSlider.value * 10 * 0.05f + DIAPHANEITY;
                DisplayMap.GameCameraSize = Camera.main.orthographicSize;
                Global.mGameReceive.GetComponent<GameMsgReceive>().littleMapCamera.GetComponent<Camera>().orthographicSize = DisplayMap.GameCameraSize * 2;
                PlayerPrefs.SetFloat("GameCameraSize", GameSlider.value * 10 * 0.05f + DIAPHANEITY);
            isDragGame = false;
        }
    }

	public void ChangDirButton_Click () {
	    isChangDir = true;
	    isLeftDir = !isLeftDir;
	    gameController.SendMessage("ChangJoystaic", isLeftDir);
	}
	
	
	public void comeback_Click() {
	    
        // Toggling only when isLeftDir is false returns the side to left. The UI size resets to
        // 1.3 when Global.IsIpadScreen() is true, else 1.1.
        if (!isLeftDir) 
        {
            ChangDirButton_Click();
        }
        if (Global.IsIpadScreen())
        {
            DisplayMap.ChangeCameraParam = 1.3f;
            DisplayMap.UICameraSize = 1.3f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }
        else
        {
            DisplayMap.ChangeCameraParam = 1.1f;
            DisplayMap.UICameraSize = 1.1f;
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.ChangeCameraParam);
        }

        

        // Taller screens get smaller sizes, clamped to 0.3 to 0.7; height 1120 gives 1120 / 7 / 80
        // = 2, and 0.6 / 2 = 0.3.
        DisplayMap.GameCameraSize = 0.6f / (Screen.height / 7.0f / 80.0f);
        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize > 0.7f ? 0.7f : DisplayMap.GameCameraSize;
        DisplayMap.GameCameraSize = DisplayMap.GameCameraSize < 0.3f ? 0.3f : DisplayMap.GameCameraSize;
        PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);
        
        InitSlider();
		// Raising both flags makes the next Update push the new slider positions to the cameras
		// and prefs.
		isDragUI = isDragGame = true;
		

	}
    
	 public void ButtonSound()
    {
		Global.OpenCloseSound();
        		
    }
	 public void OnGameSliderValueChange()
	 {
	     if (initializingSlider)
	         return;
         // The first change each slider reports after creation is ignored.
         if (GameSliderFirstChange)
         {
             GameSliderFirstChange = false;
             return;
         }
	     
	     isDragGame = true;
         AfWindowMgr.Instance.ChangeTransparent(DIAPHANEITY);
	 }

    public void OnUISliderValueChange()
    {
        if (initializingSlider)
            return;
        if (UISliderFirstChange)
        {
            UISliderFirstChange = false;
            return;
        }
        isDragUI = true;
        AfWindowMgr.Instance.ChangeTransparent(DIAPHANEITY);
    }

    private void InitSlider()
    {
        initializingSlider = true;
        // A stored game size outside 0.2 to 0.7, including 0 from a missing key, is replaced by
        // DisplayMap.GameCameraSize. The slider position inverts Update's mapping, so 0.6 gives
        // (0.6 - 0.2) / 0.05 / 10 = 0.8.
        if (PlayerPrefs.GetFloat("GameCameraSize") > 0.7f || PlayerPrefs.GetFloat("GameCameraSize") < DIAPHANEITY)
        {
            PlayerPrefs.SetFloat("GameCameraSize", DisplayMap.GameCameraSize);
            GameSlider.value = (DisplayMap.GameCameraSize - DIAPHANEITY)/0.05f / 10;
        }
        else
        {
            GameSlider.value = (PlayerPrefs.GetFloat("GameCameraSize") - DIAPHANEITY) / 0.05f/10;
        }

        // The UI size uses the range 0.8 to 1.3, so 1.1 gives (1.1 - 0.8) * 2 = 0.6.
        if (PlayerPrefs.GetFloat("UICameraSize") > mUICameraMaxSize || PlayerPrefs.GetFloat("UICameraSize") < mUICameraMinSize)
        {
            PlayerPrefs.SetFloat("UICameraSize", DisplayMap.UICameraSize);
            UISlider.value = (DisplayMap.UICameraSize - mUICameraMinSize) * 2;
        }
        else
        {
            UISlider.value = (PlayerPrefs.GetFloat("UICameraSize") - mUICameraMinSize) * 2;
        }
        initializingSlider = false;
    }
}
