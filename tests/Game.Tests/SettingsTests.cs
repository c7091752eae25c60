/*
 * Checks the settings page (设置), the notice board (公告), character selection, the request list
 * panel and a dungeon task row. Each test runs in a GameScene backed by settings.script. The first
 * test opens two scenes on the same save folder to prove that choices survive a restart. The
 * notice board tests watch the server log and the cache under Global.APP_Path to tell a server
 * load from a cached one. The last two tests feed the panels directly through JYLPanel.AddParam
 * and FBTaskWidget.SetData instead of through server messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    const string Page = "UI/afmenu/Content/设置/";
    const string Board = "UI/afmenu/Content/公告/";
    /// <summary>
    /// Read fresh on each use, so every scene gets the script as it is on disk.
    /// </summary>
    static string Script { get { return File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/settings.script")); } }

    [Fact]
    public void P8_TabsSwitchAndTheChoicesAreKeptOverARestart()
    {
        // A unique temp folder keeps saves from other runs out. Passing it to the second scene
        // makes that scene load what the first one saved.
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        using (GameScene s = new GameScene(Script, save))
        {
            s.Do("open 设置");
            Assert.True(s.Shows(Page + "UISetting/ChangeDir/Label \"切换左手习惯\""));
            s.Do("click " + Page + "UISetting/ChangeDir");
            Assert.True(s.Shows(Page + "UISetting/ChangeDir/Label \"切换右手习惯\""));
            // The toggle must also reach the GamePanelController instance, not just the label.
            Assert.False(((GamePanelController)UnityEngine.Object.FindObjectOfType(typeof(GamePanelController))).isLeftDir);
            s.Do("click " + Page + "Tabs/Performance");
            Assert.True(s.Shows(Page + "Tabs/Performance [shangan_hong]"));
            // "wait 1" runs before the dump, so the hidden UISetting tab has time to go away.
            Assert.DoesNotContain(Page + "UISetting", s.Do("wait 1") + s.Do("show"));
            s.Do("click " + Page + "PerformanceSetting/Blue");
            s.Do("click " + Page + "PerformanceSetting/PeopleNum/2_Middle");
            Assert.False(DisplayMap.mBlueEffectFlag);
            Assert.Equal(20, DisplayMap.mShowPlayerNum);
            s.Do("click " + Page + "Tabs/Hook");
            Assert.True(s.Shows(Page + "HookSetting"));
            s.Do("click " + Page + "Tabs/Push");
            Assert.True(s.Shows("context \"上线提醒\""));
            s.Do("click " + Page + "PushSetting/Grid/PushSettingItem(Clone)/Off");
        }
        // Putting the static back to 50 before the restart proves the 20 checked later comes from
        // the save, not from a leftover value.
        DisplayMap.mShowPlayerNum = 50;
        using (GameScene s = new GameScene(Script, save))
        {
            s.Do("open 设置");
            Assert.True(s.Shows(Page + "UISetting/ChangeDir/Label \"切换右手习惯\""));
            s.Do("click " + Page + "Tabs/Performance");
            s.Do("wait 1");
            Assert.True(s.Shows(Page + "PerformanceSetting/Purple/On"));
            Assert.DoesNotContain(Page + "PerformanceSetting/Blue/On", s.Do("show"));
            Assert.Equal(20, DisplayMap.mShowPlayerNum);
            s.Do("click " + Page + "Tabs/Push");
            Assert.True(s.Shows(Page + "PushSetting/Grid/PushSettingItem(Clone)/OFFObj"));
        }
    }

    [Fact]
    public void P8_SlidersSizeTheCamerasRestoreUndoesThemAndTheAccountButtonsSendTheirMessages()
    {
        using (GameScene s = new GameScene(Script))
        {
            s.Do("open 设置");
            Assert.True(s.Shows(Page + "UISetting/UISlider"));
            s.Do("wait 1");
            // The slider values are set directly, and "wait 1" lets the page apply them. The UI
            // slider at 1 gives size 1.3 on the UI camera and the menu scale, and stores it in
            // PlayerPrefs. The game slider at 0.2 gives 0.3 on the main camera and 0.6 on the
            // little map camera.
            GameHost.Find(Page + "UISetting/UISlider").GetComponent<UISlider>().value = 1f;
            GameHost.Find(Page + "UISetting/GameSlider").GetComponent<UISlider>().value = 0.2f;
            s.Do("wait 1");
            Assert.Equal(1.3f, UICamera.mainCamera.orthographicSize, 3);
            Assert.Equal(1.3f, GameHost.Find("UI/afmenu").transform.localScale.x, 3);
            Assert.Equal(0.3f, Camera.main.orthographicSize, 3);
            Assert.Equal(0.6f, GameHost.Find("LittleMapCamera").GetComponent<Camera>().orthographicSize, 3);
            Assert.Equal(1.3f, PlayerPrefs.GetFloat("UICameraSize"), 3);
            // Restore sets both the live camera and the stored value back to 1.1.
            s.Do("click " + Page + "Buttons/Restore");
            s.Do("wait 1");
            Assert.Equal(1.1f, UICamera.mainCamera.orthographicSize, 3);
            Assert.Equal(1.1f, PlayerPrefs.GetFloat("UICameraSize"), 3);

            List<object> sent = new List<object>();
            // ChangeRole must raise BACKSELECTCHAR, then ChangeAccount raises BACKLOGIN with true
            // and turns off auto login.
            ZalvaNo.MsgDispatch.AddListener(LocalMsgType.BACKSELECTCHAR, p => sent.Add("role"));
            ZalvaNo.MsgDispatch.AddListener(LocalMsgType.BACKLOGIN, p => sent.Add(p));
            s.Do("click " + Page + "Buttons/ChangeRole");
            s.Do("click " + Page + "Buttons/ChangeAccount");
            Assert.True(s.Until(() => sent.Count == 2));
            Assert.Equal(new object[] { "role", true }, sent);
            Assert.False(DisplayMap.mIsAutoLogin);
        }
    }

    [Fact]
    public void P9_NoticeBoardListsNewestFirstAndLoadsTheDetailAndCachesTheFaq()
    {
        using (GameScene s = new GameScene(Script))
        {
            s.Do("notice " + Path.Combine(GameScene.Repo(), "stubs/GameServer/notices.json"));
            Assert.True(s.Shows(Board + "List/Common/BullebtinPrefab(Clone)#2/Text/Name \"停机维护公告\""));
            string list = s.Do("show");
            // The later notice is listed first, so its text comes before 停机维护公告 in the dump.
            Assert.True(list.IndexOf("双倍经验活动\n周末开启") < list.IndexOf("停机维护公告"));
            s.Do("click " + Board + "List/Common/BullebtinPrefab(Clone)/Text/Check");
            Assert.True(s.Shows("维护期间无法登录游戏"));
            string detail = s.Do("show");
            Assert.Contains(Board + "Detail/Time \"2026-12-12 ~ 2026-12-14\"", detail);
            Assert.DoesNotContain("UI/JiaZai", detail);
            // The detail is loaded by a post with ggid=102. The loading cover must be gone once it
            // shows.
            Assert.True(s.ServerGot("post /server/getjson.php func=getNoticeContent operating= platform= ggid=102"));

            s.Do("click " + Board + "Tabs/FAQ");
            Assert.True(s.Shows(Board + "Detail/Title \"常见问题\""));
            // Opening FAQ writes its text into the cache as 3.txt.
            Assert.True(s.Until(() => File.Exists(Global.APP_Path + "/cache/data/notice/faq/3.txt")));
            // FAQ and About of two pages each: the FAQ's layout cut short by the About tab adds no page.
            File.WriteAllText(Global.APP_Path + "/cache/data/notice/faq/3.txt", new string('问', 3900 * 2));
            Directory.CreateDirectory(Global.APP_Path + "/cache/data/notice/aboutgame");
            File.WriteAllText(Global.APP_Path + "/cache/data/notice/aboutgame/1.txt", new string('关', 3900 * 2));
            s.Do("click " + Board + "Tabs/GongGao");
            Assert.True(s.Shows(Board + "List/Common"));
            s.Do("click " + Board + "Tabs/FAQ");
            Assert.True(s.Shows(Board + "Detail/Content/BullentinLabel(Clone)/mContent"));
            // Only one ggid=901 request exists, so the second FAQ visit read from the cache and
            // not from the server.
            lock (s.Server.Log) Assert.Single(s.Server.Log, l => l.Contains("ggid=901"));
            s.Do("click " + Board + "Tabs/About");
            s.Do("wait 10");
            // The regex counts the first page clone and the one named with "#2".
            Assert.Equal(2, Regex.Matches(s.Do("show"), "Detail/Content/BullentinLabel\\(Clone\\)(#2)?\n").Count);
            // The second page starts below the whole first page.
            Transform first = GameHost.Find(Board + "Detail/Content/BullentinLabel(Clone)").transform;
            Assert.Equal(first.localPosition.y - first.GetComponent<BullentinLabel>().mContent.height, GameHost.Find(Board + "Detail/Content/BullentinLabel(Clone)#2").transform.localPosition.y);

            // A notice opened and left for About before it loads, and FAQ left for a notice, show only the last choice.
            Func<int> notices = () => { lock (s.Server.Log) return s.Server.Log.FindAll(l => l.Contains("ggid=102")).Count; };
            // The loads are counted by ggid=102 lines, so the wait proves the second notice load
            // really went out before About was shown.
            s.Do("click " + Board + "Tabs/GongGao");
            s.Do("click " + Board + "List/Common/BullebtinPrefab(Clone)/Text/Check");
            s.Do("click " + Board + "Tabs/About");
            Assert.True(s.Until(() => notices() == 2));
            s.Do("wait 10");
            Assert.Contains(Board + "Detail/Title \"关于游戏\"", s.Do("show"));
            // With the cache file deleted, FAQ must load from the server again before the notice
            // is chosen.
            File.Delete(Global.APP_Path + "/cache/data/notice/faq/3.txt");
            s.Do("click " + Board + "Tabs/FAQ");
            s.Do("click " + Board + "Tabs/GongGao");
            s.Do("click " + Board + "List/Common/BullebtinPrefab(Clone)/Text/Check");
            Assert.True(s.Until(() => notices() == 3));
            s.Do("wait 10");
            // Only one page remains, the notice's, so nothing left behind by FAQ or About is
            // drawn.
            Assert.Single(Regex.Matches(s.Do("show"), "Detail/Content/BullentinLabel\\(Clone\\)(#2)?\n"));
        }
    }

    [Fact]
    public void P9_NoticeBoardLowersTheLoadingCoverWhenTheContentDoesNotLoad()
    {
        using (GameScene s = new GameScene(Script))
        {
            s.Do("notice " + Path.Combine(GameScene.Repo(), "stubs/GameServer/notices.json"));
            Assert.True(s.Shows(Board + "List/Common/BullebtinPrefab(Clone)/Text/Check"));
            // The notice server no longer has the content: each load fails.
            s.Server.Root = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            s.Do("click " + Board + "List/Common/BullebtinPrefab(Clone)/Text/Check");
            Assert.True(s.ServerGot("post /server/getjson.php func=getNoticeContent operating= platform= ggid=102"));
            // After the failed notice load the loading cover must come down. FAQ then raises it
            // again until its own failed load ends.
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/JiaZai")));
            s.Do("click " + Board + "Tabs/FAQ");
            Assert.Contains("UI/JiaZai", s.Do("show"));
            Assert.True(s.ServerGot("post /server/getjson.php func=getNoticeContent operating= platform= ggid=901"));
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/JiaZai")));
        }
    }

    [Fact]
    public void P19_CharacterSlotsFillFromTheServersListAndSelect()
    {
        const string C = "UI/NewCharacter(Clone)/Slots/";
        using (GameScene s = new GameScene(Script))
        {
            // Two characters must arrive from the server before the select screen can fill its
            // slots.
            Assert.True(s.Until(() => Global.mInterClient.mCharList.Count == 2));
            // 设置's 换角色 leaves the menu for the character select.
            s.Do("open 设置");
            s.Do("click " + Page + "Buttons/ChangeRole");
            Assert.True(s.Shows(C + "Char0/CharName \"勇士\""));
            Assert.DoesNotContain("UI/afmenu", s.Do("show"));
            string show = s.Do("show");
            Assert.Contains(C + "Char0/CharBG [hanniu]", show);
            // The level text also carries the reborn count. The third slot, with no character,
            // offers creation instead.
            Assert.Contains(C + "Char1/CharLevel \"Lv . 60 [2转]\"", show);
            Assert.Contains(C + "Char2/CharName \"创建角色\"", show);
            s.Do("click " + C + "Char1");
            Assert.True(s.Shows(C + "Char1/CharBG [hanniu]"));
            Assert.Contains(C + "Char1/Mage", s.Do("show"));
            s.Do("click " + C + "Char2");
            // Clicking the empty slot opens the creation panel.
            Assert.True(s.Shows("UI/NewCharacter(Clone)/mCreatPanel"));
        }
    }

    /// <summary>
    /// Wraps a '#'-separated row and its seed into a panel parameter and queues it before the panel
    /// is opened.
    /// </summary>
    static void Add(int seed, string row)
    {
        JYLPanel.AddParam(JYLPanel.MakeJYLPanelParam(new Dictionary<object, object> { { "seed", seed } }, row));
    }

    [Fact]
    public void P19_RequestListRunsTheClickedRowsLinkWithItsSeedOrSendsTheCancel()
    {
        using (GameScene s = new GameScene(Script))
        {
            Add(7, "head1#张三#50#1#邀请你组队#event:team_yes");
            Add(8, "head2#李四#60#0#请求加入公会#event:guild_yes");
            Add(9, "head1#张三#51#1#再次邀请#event:team_again");
            s.Do("open jylpanel");
            // Three rows are queued but the count shows 2. The test expects the repeated sender to
            // appear once, with the Lv.51 row from its later entry.
            Assert.True(s.Shows("UI/JYLPanel(Clone)/labelNumber \"[ff0000]2[-]/10\""));
            Assert.Contains("labelName \"张三\nLv.51[1转]\"", s.Do("show"));
            s.Do("click UI/JYLPanel(Clone)/Items/JYLItem(Clone)");
            // Clicking the row sends 13312 with that row's seed (9) and the text after "event:".
            // The panel then closes.
            Assert.True(s.ServerGot("recv 13312 i:9 s:team_again"));
            Assert.True(s.Until(() => !s.Do("show").Contains("JYLPanel")));

            Add(3, "head2#李四#60#0#请求加入公会#event:guild_yes");
            s.Do("open jylpanel");
            Assert.True(s.Shows("UI/JYLPanel(Clone)/labelNumber \"[ff0000]1[-]/10\""));
            s.Do("click UI/JYLPanel(Clone)/Close");
            // Closing without choosing sends the cancel link with seed 0.
            Assert.True(s.ServerGot("recv 13312 i:0 s:clienttalk_cancel10112"));
        }
    }

    [Fact]
    public void P19_DungeonTaskRowShowsTheTitleAndOneRewardPerId()
    {
        using (GameScene s = new GameScene(Script))
        {
            GameObject row = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/FBTaskItemRow"));
            FBTaskWidget widget = row.GetComponent<FBTaskWidget>();
            // The text before [item] is dropped from the title. The ids after the colon give one
            // item cell each, so two cells.
            widget.SetData("击杀首领[item]通关奖励:1001,1002[-]");
            Assert.Equal("[deb608]通关奖励:[-]", ((FBTaskItemRow)widget).labelTitle.text);
            List<Transform> items = new List<Transform>();
            foreach (Transform t in ((FBTaskItemRow)widget).itemGrid.transform) items.Add(t);
            Assert.Equal(2, items.Count);
            // The second cell is scaled to 0.7. Building the row also sends a 13440 request for
            // 1002.
            Assert.Equal(0.7f, items[1].localScale.x, 3);
            Assert.True(s.ServerGot("recv 13440 i:1002"));
        }
    }
}
