/*
 * End-to-end checks that drive a running game scene through GameScene by sending it text commands
 * (open, click, wait, show) and server messages, then reading its UI tree printout or the server's
 * log. Results that arrive over later frames are awaited with Shows, Until or ServerGot, and the
 * checks that follow such a wait read the current Do("show") output. Each test builds its own
 * scene in a using block, so no session state carries between tests.
 */
using System.IO;
using System.Text;
using Xunit;

public class StartTests
{
    [Fact]
    public void P0_SceneConnectsAndMenuShellOpensPagesOfItsTable()
    {
        using (GameScene s = new GameScene())
        {
            // The client must have reached the server before any UI check means anything.
            Assert.True(s.ServerGot("client connected"));
            Assert.Same(Global.uiMsgReceive.gameObject, Global.mUIReceive);
            // A page name missing from the menu table must open nothing, even after a wait.
            s.Do("open 不存在");
            Assert.DoesNotContain("UI/afmenu", s.Do("wait 1") + s.Do("show"));
            // A listed page fills the menu's title and builds its content under Content.
            s.Do("open 设置");
            Assert.True(s.Shows("UI/afmenu/Title \"设置\""));
            Assert.Contains("UI/afmenu/Content/设置", s.Do("show"));
            s.Do("click UI/afmenu/CloseButton");
            // The menu may close over several frames, so the check polls until it is gone.
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/afmenu")));
        }
    }

    [Fact]
    public void P0_NetLoadDataReadsTheLocalCopyElseTheServersFileElseNull()
    {
        using (GameScene s = new GameScene())
        {
            // A file written under the save path must be read locally in preference to any server
            // copy.
            Directory.CreateDirectory(InterSource.StaticData.SavePath + "data");
            File.WriteAllText(InterSource.StaticData.SavePath + "data/local.txt", "local");
            var got = new System.Collections.Generic.Dictionary<object, object>();
            // There are three cases: a local file, a file only the server has, and a file nowhere.
            // The path is passed as the callback parameter, so each result is keyed by its own
            // path.
            foreach (string path in new[] { "data/local.txt", "asset/csby/data/json/Detect/openlevel.txt", "data/none.txt" })
                Global.netload.LoadData(path, (bytes, param) => got[param] = bytes, path);
            // Every load must call back, including the one that finds nothing.
            Assert.True(s.Until(() => got.Count == 3));
            Assert.Equal("local", Encoding.UTF8.GetString((byte[])got["data/local.txt"]));
            Assert.StartsWith("30#", Encoding.UTF8.GetString((byte[])got["asset/csby/data/json/Detect/openlevel.txt"]));
            // A file found in neither place arrives as null rather than as an empty array.
            Assert.Null(got["data/none.txt"]);
        }
    }

    [Fact]
    public void P1_HpMpFromTheCharacterAndFeatureButtonsCheckTheLevel()
    {
        using (GameScene s = new GameScene())
        {
            // These starting labels come from the sample character the server sends.
            Assert.True(s.Shows("UI/DownController/Hp/Label \"83%\""));
            Assert.Contains("UI/DownController/Mp/Label \"100%\"", s.Do("show"));
            // Message 16145 must redraw both labels.
            s.Server.Send("16145 u:1001 i:30 i:10 i:0");
            Assert.True(s.Shows("UI/DownController/Hp/Label \"25%\""));
            Assert.Contains("UI/DownController/Mp/Label \"20%\"", s.Do("show"));
            // A feature button below its opening level shows the level tip and opens no menu page.
            s.Do("click UI/DownController/buttons/ChiBang");
            Assert.True(s.Shows("UI/Tips \"翅膀功能40级开启，赶快去升级吧!\""));
            Assert.DoesNotContain("UI/afmenu", s.Do("show"));
            s.Do("click UI/DownController/buttons/JiNeng");
            Assert.True(s.Shows("UI/afmenu/Title \"技能\""));
        }
    }

    [Fact]
    public void P1_SwitchStillAnswersAfterTheBarIsHiddenMidSwitch()
    {
        using (GameScene s = new GameScene())
        {
            // Opening the buttons hides the little chat; closing brings it back after the 0.6 s slide.
            // Hidden and shown again within that slide, the bar finishes it and answers the next tap.
            Assert.True(s.Shows("UI/DownController/Hp/Label \"83%\""));
            // The first tap opens the buttons and hides the little chat at once.
            s.Do("click UI/DownController/SwitchBtn");
            Assert.DoesNotContain("UI/DownController/LittleChat", s.Do("show"));
            s.Do("wait 20");
            s.Do("click UI/DownController/SwitchBtn");
            s.Do("wait 2");
            // Toggling the bar inactive and active again mid-slide is the case under test.
            UnityEngine.GameObject bar = GameHost.Find("UI/DownController");
            bar.SetActive(false);
            bar.SetActive(true);
            Assert.True(s.Shows("UI/DownController/LittleChat"));
            s.Do("wait 20");
            s.Do("click UI/DownController/SwitchBtn");
            Assert.DoesNotContain("UI/DownController/LittleChat", s.Do("show"));
        }
    }

    [Fact]
    public void P2_TopLeftShowsTheCharacterAndThePickerSendsTheAttackMode()
    {
        // The name's server tag 【1区】 is left out, also when a level-up redraws it.
        using (GameScene s = new GameScene(File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/sample.script")).Replace("s:勇士", "s:【1区】勇士")))
        {
            Assert.True(s.Shows("UI/LeftTopController/Name \"勇士\""));
            Assert.True(s.Shows("UI/LeftTopController/Level \"10\""));
            // Message 16148 raises the level, which redraws the name, and the tag must stay
            // stripped.
            s.Server.Send("16148 i:11 u:0");
            Assert.True(s.Shows("UI/LeftTopController/Level \"11\""));
            Assert.Contains("UI/LeftTopController/Name \"勇士\"", s.Do("show"));
            Assert.Contains("UI/LeftTopController/Jinbi \"1000\"", s.Do("show"));
            Assert.Contains("UI/LeftTopController/Portrait [MaleSoldiers]", s.Do("show"));
            // The picker is a cloned panel with six numbered mode buttons.
            s.Do("click UI/LeftTopController/AttackMode");
            string picker = "UI/LeftTopController/othermodelpanel(Clone)/";
            Assert.True(s.Shows(picker + "5.AllButton"));
            foreach (string b in new[] { "0.PeaceButton", "1.EvilButton", "2.CampButton", "3.GuildButton", "4.TeamButton" })
                Assert.Contains(picker + b, s.Do("show"));
            s.Do("click " + picker + "4.TeamButton");
            // Choosing Team sends message 13056 with the enum's integer value, and the picker then
            // closes.
            Assert.True(s.ServerGot("recv 13056 i:" + (int)AttackMode.Team));
            Assert.True(s.Until(() => !s.Do("show").Contains(picker)));
        }
    }

    [Fact]
    public void P3_ExpBarRisesToTheServersExperience()
    {
        using (GameScene s = new GameScene())
        {
            Assert.True(s.Shows("UI/ExpController/Tip \"45%\""));
            // The tip is the first value over the second as a percentage, so 80 of 100 shows 80%.
            s.Server.Send("16147 u:80 u:100 i:35 i:1");
            Assert.True(s.Shows("UI/ExpController/Tip \"80%\""));
            // Hidden while it rises, and news arriving while hidden: shown again, it goes on to the news.
            int got = 0;
            // Added after the first send, this counter sees only the next two 16147 messages.
            ZalvaNo.MsgDispatch.AddListener(16147, m => got++);
            s.Server.Send("16147 u:95 u:100 i:15 i:1");
            // 85% is an intermediate step on the way to 95%, so the bar is caught while still
            // rising.
            Assert.True(s.Shows("UI/ExpController/Tip \"85%\""));
            UnityEngine.GameObject bar = GameHost.Find("UI/ExpController");
            bar.SetActive(false);
            s.Server.Send("16147 u:30 u:100 i:35 i:1");
            // Both messages must be dispatched while the bar is hidden.
            Assert.True(s.Until(() => got == 2));
            bar.SetActive(true);
            Assert.True(s.Shows("UI/ExpController/Tip \"30%\""));
        }
    }
}
