/*
 * Drives the bottom HUD bar: it shows the main character's HP and MP as fill amounts and
 * whole-number percentages, slides a group of entry-button panels in or out with iTween, and opens
 * feature tabs of the "afmenu" window after a level check. Awake publishes the static Instance and
 * registers message listeners. Level-up refreshes the bars, and returning to login or character
 * select collapses the bar. ShowButtons is the one path for expanding or collapsing. It blocks
 * overlapping toggles with isSwitching for the 0.6 s the tweens take, and snaps to the collapsed
 * layout through QuickReset when the object is inactive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZalvaNo;

/// <summary>
/// 底部UI控制器
/// </summary>
public class DownController : MonoBehaviour {

    //引用
    public static DownController Instance;

    public UISprite spriteHp;//Hp进度
    public UISprite spriteMp;//Mp进度
    public UILabel labelHp;//Hp百分比
    public UILabel labelMp;//Mp百分比
    public Transform switchBtn;//切换按钮
    public GameObject joystickOffset;//摇杆
    public GameObject newFunctionPanel;//新功能入口
    public GameObject littleChatPanel;//聊天
    public GameObject smallAssistant;//助手
    public GameObject bagW;//背包
    public GameObject buttons;
    public GameObject rightDownPanel;
    //入口按钮列表
    public List<DownCenterButton> buttonList;
    //是否显示了下方按钮
    [HideInInspector]
    public bool nowShowButton = false;
    /// <summary>
    /// True from the start of a toggle until DelayToResetSwitching clears it 0.6 s later; while
    /// true, ShowButtons ignores every call.
    /// </summary>
    private bool isSwitching = false;



    //初始化
    void Awake() {
        // A single static slot, so the last DownController to wake replaces any earlier one.
        Instance = this;
        MsgDispatch.AddListener(SysMsg.MMSGID_MAIN_UPDATE_LEVELUP, OnLevelup);
        MsgDispatch.AddListener(SysMsg.MSGID_LOGIN_BACK_LOGIN_2_C, OnBackLogin);
        MsgDispatch.AddListener(SysMsg.MSGID_LOGIN_BACK_SELECT_CHAR_2_C, OnBackSelectChar);
    }

    // The engine stops a switch's coroutines when the bar is hidden; shown again, they run anew.
    void OnEnable() {
        if (isSwitching) {
            StartCoroutine(DelayToResetSwitching());
            // On show the side panels were hidden at once; on hide they come back only through
            // DelayToSetLittleChatPanel. If that coroutine was lost while collapsed, restarting it
            // restores them.
            if (!nowShowButton)
                StartCoroutine(DelayToSetLittleChatPanel());
        }
    }

    // Use this for initialization
    void Start() {
        // InitButton indexes buttonList up to 10, so the list needs at least 11 entries or Start
        // throws before UpdateHpMp runs.
        InitButton();
        UpdateHpMp();
    }


    //监听升级事件
    private void OnLevelup(object param) {
        UpdateHpMp();
    }
    //返回登录
    private void OnBackLogin(object param) {
        ShowButtons(false);
    }
    //返回选角
    private void OnBackSelectChar(object param) {
        ShowButtons(false);
        AFUIManager.GetInstance().CloseAll();
        AFUIManager.GetInstance().Open("newcharacter", null);
    }
    /// <summary>
    /// 初始化按钮上方的小文字
    /// </summary>
    private void InitButton() {
        // Fixed order: the label at each index must match the button placed at that index in the
        // inspector.
        buttonList[0].Init("角色");
        buttonList[1].Init("技能");
        buttonList[2].Init("翅膀");
        buttonList[3].Init("坐骑");
        buttonList[4].Init("锻造");
        buttonList[5].Init("社交");
        buttonList[6].Init("公会");
        buttonList[7].Init("排行");
        buttonList[8].Init("神炉");
        buttonList[9].Init("背包");
        buttonList[10].Init("设置");
    }


    //更新血条
    public void UpdateHpMp() {
        // The division runs before the zero checks; a zero max gives infinity or NaN in float,
        // which the checks below overwrite with 0.
        float hp = (float)Global.mInterClient.mMainCharacter.mHp / (float)Global.mInterClient.mMainCharacter.mMaxHp;
        float mp = (float)Global.mInterClient.mMainCharacter.mMp / (float)Global.mInterClient.mMainCharacter.mMaxMp;
        if (Global.mInterClient.mMainCharacter.mMaxHp == 0) {
            hp = 0;
        }
        if (Global.mInterClient.mMainCharacter.mMaxMp == 0) {
            mp = 0;
        }

        // Example: mHp 350, mMaxHp 1000 gives 0.35, so the fill is 0.35 and the label reads "35%".
        spriteHp.fillAmount = hp;
        spriteMp.fillAmount = mp;

        // The int cast truncates, so 0.999 shows "99%", not "100%".
        labelHp.text = ((int)(hp * 100)).ToString() + "%";
        labelMp.text = ((int)(mp * 100)).ToString() + "%";
    }

    /// <summary>
    /// 切换开关
    /// </summary>
    public void SwitchButtons() {
        ShowButtons(!nowShowButton);
    }

    /// <summary>
    /// 显示与否底部按钮
    /// </summary>
    public void ShowButtons(bool isShow) {
        // Coroutines cannot start on an inactive object, so a hide request snaps straight to the
        // collapsed layout and a show request is dropped.
        if (!this.gameObject.activeInHierarchy) {
            if (!isShow)
                QuickReset();
            return;
        }

        if (isSwitching)
            return;

        isSwitching = true;
        StartCoroutine(DelayToResetSwitching());

        // Set to the target state at once, before the tweens end, so the next SwitchButtons
        // toggles from where the bar is heading.
        nowShowButton = isShow;
        if (isShow)//显示按钮
        {
            RedPointTipsData.ClearCharacterRedPoint();
            // The switch ends at 180° when expanded and at 360° when collapsed; QuickReset writes
            // the same 360.
            iTween.RotateTo(switchBtn.gameObject, iTween.Hash("z", 180, "time", 0.6f, "islocal", true));
            PlayiTweenOutBack(joystickOffset, new Vector3(0, 80, 0));
            PlayiTweenOutBack(newFunctionPanel, new Vector3(36.5f, -148, 0));
            PlayiTweenOutBack(buttons, new Vector3(-45, 34, 0));
            PlayiTweenOutBack(rightDownPanel, new Vector3(-13, 46, 0));
            // These three panels hide immediately on show but reappear only after the 0.6 s
            // collapse tween, through DelayToSetLittleChatPanel.
            smallAssistant.SetActive(false);
            bagW.SetActive(false);
            littleChatPanel.SetActive(false);
        } else {
            iTween.RotateTo(switchBtn.gameObject, iTween.Hash("z", 360, "time", 0.6f, "islocal", true));
            PlayiTweenInBack(joystickOffset, new Vector3(0, 0, 0));
            PlayiTweenInBack(newFunctionPanel, new Vector3(36.5f, -132, 0));
            PlayiTweenInBack(buttons, new Vector3(-45, -110, 0));
            PlayiTweenInBack(rightDownPanel, new Vector3(-13, -44, 0));
            StartCoroutine(DelayToSetLittleChatPanel());
        }
    }

    //立刻还原到关闭按钮的状态
    private void QuickReset() {
        // Writes the same collapsed positions that the InBack targets in ShowButtons reach, so
        // both paths end in one layout; keep these Y values in step with those targets.
        iTween.Stop(newFunctionPanel);
        TransformUtil.SetEulerAnglesZ(switchBtn, 360);
        TransformUtil.SetY(newFunctionPanel.transform, -132);
        TransformUtil.SetY(buttons.transform, -110);
        TransformUtil.SetY(rightDownPanel.transform, -44);
        TransformUtil.SetY(joystickOffset.transform, 0);
        littleChatPanel.SetActive(true);
        smallAssistant.SetActive(true);
        bagW.SetActive(true);
        nowShowButton = false;
    }

    //倒弹出
    private void PlayiTweenOutBack(GameObject obj, Vector3 position) {
        // easeOutBack overshoots the local target and settles back, over the same 0.6 s used by
        // the coroutine delays.
        iTween.MoveTo(
            obj,
            iTween.Hash("position", position, "time", 0.6f, "islocal", true, "EaseType", iTween.EaseType.easeOutBack)
        );
    }
    //倒收回
    private void PlayiTweenInBack(GameObject obj, Vector3 position) {
        // easeInBack pulls slightly away before moving to the local target.
        iTween.MoveTo(
            obj,
            iTween.Hash("position", position, "time", 0.6f, "islocal", true, "EaseType", iTween.EaseType.easeInBack)
        );
    }

    //延迟显示聊天窗口
    IEnumerator DelayToSetLittleChatPanel() {
        // The wait matches the 0.6 s collapse tween, so the panels reappear only once the buttons
        // have slid away.
        yield return new WaitForSeconds(0.6f);
        littleChatPanel.SetActive(true);
        smallAssistant.SetActive(true);
        bagW.SetActive(true);
    }
    //延迟设置状态
    IEnumerator DelayToResetSwitching() {
        yield return new WaitForSeconds(0.6f);
        isSwitching = false;
    }

    /// <summary>
    /// 打开角色
    /// </summary>
    public void OnJueSe() {
        // The red point is cleared before the level check, so it clears even when the feature
        // stays locked.
        RedPointTipsData.DownRedPoint2To1("角色Module");
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("属性"));
    }
    /// <summary>
    /// 打开技能
    /// </summary>
    public void OnJiNeng() {
        RedPointTipsData.DownRedPoint2To1("技能Module");
        if (CheckLevel("技能"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("技能"));
    }
    /// <summary>
    /// 打开背包
    /// </summary>
    public void OnBeiBao() {
        // Bag opens with no red-point clearing and no level check.
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("背包"));
    }
    /// <summary>
    /// 打开翅膀
    /// </summary>
    public void OnChiBang() {
        RedPointTipsData.DownRedPoint2To1("翅膀Module");
        if (CheckLevel("翅膀"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("翅膀升阶"));
    }
    /// <summary>
    /// 打开坐骑
    /// </summary>
    public void OnZuoQi() {
        RedPointTipsData.DownRedPoint2To1("坐骑Module");
        if (CheckLevel("坐骑"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("坐骑"));
    }
    /// <summary>
    /// 打开锻造
    /// </summary>
    public void OnDuanZao() {
        RedPointTipsData.DownRedPoint2To1("锻造Module");
        if (CheckLevel("锻造"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("强化"));//锻造小按钮跳转到强化，大按钮强化里面是大的锻造
    }
    /// <summary>
    /// 打开社交
    /// </summary>
    public void OnLiaoTian() {
        RedPointTipsData.DownRedPoint2To1("社交Module");
        // alert is false, so a locked friends tab falls back to the mail tab without a message.
        if (CheckLevel("好友", false))//邮件与好友合并
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("好友"));
        else
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("邮件"));
    }
    /// <summary>
    /// 打开公会
    /// </summary>
    public void OnGongHui() {
        RedPointTipsData.DownRedPoint2To1("公会Module");
        if (CheckLevel("公会"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("我的公会"));
    }
    /// <summary>
    /// 打开排行
    /// </summary>
    public void OnPaiHang() {
        RedPointTipsData.DownRedPoint2To1("排行Module");
        if (CheckLevel("排行"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("战力榜"));
    }
    /// <summary>
    /// 打开神炉
    /// </summary>
    public void OnShenLu() {
        // Unlike the other gated entries, no red point is cleared here.
        if (CheckLevel("神炉"))
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("血符"));//神炉小按钮跳转到血符，大按钮神炉面板里面是各种大的神炉
    }
    public void OpenSetting() {
        RedPointTipsData.DownRedPoint2To1("设置Module");
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("设置"));
    }
    public void OpenChat() {
        AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("聊天"));
    }

    /// <summary>
    /// 检查等级是否满足
    /// </summary>
    /// <param name="typeName">打开项目名</param>
    /// <param name="alert">true表示在控制器内提示不满足</param>
    /// <returns></returns>
    private bool CheckLevel(string typeName, bool alert=true) {
        // With no character loaded the level cannot be read, so every gate fails silently.
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null) return false;//未进入游戏之前，没有加载角色信息，不能判断等级，return
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0) return true;//已转生则全部开启

        if (DisplayGround.FunctionLevel != null) {
            if (DisplayGround.FunctionLevel.ContainsKey(typeName)) {
                int level = Global.mInterClient.mMainCharacter.mLevel;
                int needLevel = DisplayGround.FunctionLevel[typeName];
                // Values of 100 or more count rebirths in hundreds: needLevel 200 gives reborn 2,
                // and the message asks for 2 rebirths. Below 100 it is a plain level: level 45
                // against 60 gives "60级开启".
                int reborn = needLevel / 100;
                if (level >= needLevel)//等级大于等于开启等级
                    return true;
                else {
                    if (needLevel >= 100) {
                        if (alert)
                            Global.Alert(typeName + "功能" + reborn + "转开启，赶快去升级吧!");
                    } else {
                        if (alert)
                            Global.Alert(typeName + "功能" + needLevel + "级开启，赶快去升级吧!");
                    }
                }
            }
        }
        // A null table or a name missing from FunctionLevel also fails, with no alert.
        return false;
    }
}
