using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The activity reminder, the quests, the badges and the push reminders, through the scene and
// stubs/GameServer/hud.script (a level-45 soldier whose server time is 20:15 UTC, two quests).
public class HudTests
{
    static string Script(int time = 1699992900)
    {
        // The reminder reads the server time in the machine's zone: keep it 20:15 (or the time given) there.
        int offset = (int)TimeZone.CurrentTimeZone.GetUtcOffset(new DateTime(1970, 1, 1)).TotalSeconds;
        return File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/hud.script")).Replace("i:1699992900", "i:" + (time - offset));
    }

    [Fact]
    public void P4_CountdownOfTheOpenActivityAndItsClickPostsTheActivity()
    {
        // 19:30, the first minute of 19:30-21:00: 90 minutes left.
        using (GameScene s = new GameScene(Script(1699992900 - 45 * 60)))
        {
            List<string> posted = new List<string>();
            ZalvaNo.MsgDispatch.AddListener((int)NetMsgType.NMT_HDTSACTIVITY, m => posted.Add((string)m));
            Assert.True(s.Until(() => System.Text.RegularExpressions.Regex.IsMatch(s.Do("show"), "HDTSButton/Time \"(90:00|89:[0-5][0-9])\""), 200));
            Assert.Equal(5, PlayerPrefs.GetInt("ActivityVersion"));
            Assert.True(File.Exists(InterSource.StaticData.SavePath + "cache/data/xml/TesewanfaXml/rchd.xml"));
            Assert.True(s.Until(() => posted.Count > 0));
            posted.Clear();
            s.Do("click UI/HDTSController/HDTSButton");
            Assert.True(s.Until(() => posted.Count > 0));
            Assert.Equal("1#3#120#85#武林盟主#武林争霸#local:1.png#经验,元宝?||Local_Msg", posted[0]);
            Assert.Equal(-1, HDTS.HDTSSeed);
        }
    }

    [Fact]
    public void P4_NoCountdownBelowTheActivityLevel()
    {
        using (GameScene s = new GameScene(Script().Replace("u:500 i:45", "u:500 i:30")))
        {
            string cache = InterSource.StaticData.SavePath + "cache/data/xml/";
            Assert.True(s.Until(() => File.Exists(cache + "TesewanfaXml/rchd.xml") && File.Exists(cache + "BossXml/boss.xml"), 200));
            s.Do("wait 10");
            Assert.DoesNotContain("HDTSButton", s.Do("show"));
        }
    }

    [Fact]
    public void P5_PanelListsTheQuestsWithTheSelectedOnesDescriptionAndGoDoesIt()
    {
        // Quest 101 arrives before the main quest 150, which the panel still lists and selects first.
        string script = Script();
        int a = script.IndexOf("connect 16146 i:150"), b = script.IndexOf("connect 16146 i:101"), e = script.IndexOf("connect 12353");
        using (GameScene s = new GameScene(script.Substring(0, a) + script.Substring(b, e - b) + script.Substring(a, b - a) + script.Substring(e)))
        {
            Assert.True(s.Until(() => XmlDataParse.mInstance.mTaskCount == 2 && XmlDataParse.mInstance.mTaskMap[150].mDesp != ""));
            s.Do("open taskpanel");
            string panel = "UI/taskpanel(Clone)/";
            Assert.True(s.Shows(panel + "TaskList/01/Name \"[ff0000][主线][-] 拜见盟主\""));
            string show = s.Do("show");
            Assert.Contains(panel + "Describe/Name \"拜见盟主(进行中)\"", show);
            Assert.Contains(panel + "TaskList/02/Name \"[b600ff][经验][-] 除魔\"", show);
            Assert.Contains(panel + "Describe/Desc \"[url=event:task150]拜见武林盟主[/url]\"", show);
            Assert.Contains(panel + "Describe/Desc/RewardItem(Clone)/Name \"经验\"", show);
            Assert.Contains(panel + "Describe/Desc/RewardItem(Clone)/Num \"1000\"", show);

            s.Do("click " + panel + "TaskList/02");
            Assert.True(s.Shows(panel + "Describe/Desc/RewardItem(Clone)/Name \"金创药\""));
            Assert.True(s.Until(() => !s.Do("show").Contains("RewardItem(Clone)/Name \"经验\"")));
            Assert.True(s.Shows(panel + "GoButton"));
            s.Do("click " + panel + "GoButton");
            Assert.True(s.ServerGot("recv 13312 i:0 s:task101"));
            Assert.True(s.Until(() => !s.Do("show").Contains(panel)));
        }
    }

    [Fact]
    public void P5_TrackerShowsTheQuestsByKindAndAClickDoesIt()
    {
        using (GameScene s = new GameScene(Script()))
        {
            // The main quest (dialog kind) on the first line, the experience quest on the second.
            Assert.True(s.Shows("UI/MiniTaskPanel/Task1 \"[url=event:task101]击杀半兽人[/url] 0/10\""));
            Assert.Contains("UI/MiniTaskPanel/Task0 \"[url=event:task150]拜见武林盟主[/url]\"", s.Do("show"));
            Assert.Contains("UI/MiniTaskPanel/Task2 \"\"", s.Do("show"));
            s.Do("click UI/MiniTaskPanel/Task0");
            Assert.True(s.ServerGot("recv 13312 i:0 s:task150"));
            Func<int> runs = () => { lock (s.Server.Log) return s.Server.Log.FindAll(l => l == "recv 13312 i:0 s:task150").Count; };

            // A description that asks to be done runs its quest once, and not again on news of another quest.
            s.Server.Send("13137 i:150 h:0 \"s:{'taskdesp':{'doing':'true','label':{'text':'[url=event:task150]拜见武林盟主[/url]'}}}\"");
            Assert.True(s.Until(() => runs() == 2));
            // A new description of a shown quest replaces its line.
            s.Server.Send("13137 i:101 h:0 \"s:{'taskdesp':{'label':{'text':'击杀半兽人 10/10'}}}\"");
            Assert.True(s.Shows("UI/MiniTaskPanel/Task1 \"击杀半兽人 10/10\""));
            s.Do("wait 5");
            Assert.Equal(2, runs());

            // A material quest goes to the third line. Chosen in the panel, it takes the first line and the
            // main quest its line, and its new progress shows there.
            s.Server.Send("16146 i:100 i:0 h:1 h:0 h:0 h:0 i:0 s:采集(进行中) s:采集");
            s.Server.Send("13137 i:100 h:0 \"s:{'taskdesp':{'label':{'text':'采集草药 0/5'}}}\"");
            Assert.True(s.Shows("UI/MiniTaskPanel/Task2 \"采集草药 0/5\""));
            s.Do("open taskpanel");
            Assert.True(s.Shows("UI/taskpanel(Clone)/TaskList/03"));
            s.Do("click UI/taskpanel(Clone)/TaskList/03");
            Assert.True(s.Shows("UI/MiniTaskPanel/Task0 \"采集草药 0/5\""));
            Assert.Contains("UI/MiniTaskPanel/Task2 \"[url=event:task150]拜见武林盟主[/url]\"", s.Do("show"));
            s.Do("click UI/taskpanel(Clone)/CloseButton");
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/taskpanel(Clone)")));
            s.Server.Send("13137 i:100 h:0 \"s:{'taskdesp':{'label':{'text':'采集草药 1/5'}}}\"");
            Assert.True(s.Shows("UI/MiniTaskPanel/Task0 \"采集草药 1/5\""));
            Assert.Contains("UI/MiniTaskPanel/Task2 \"[url=event:task150]拜见武林盟主[/url]\"", s.Do("show"));
        }
    }

    [Fact]
    public void P5_PanelOpenedWithAGuideQuestPointsAtItsRow()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // Two quests fit without the scrollbar: the hint points at the second one's row.
            using (GameScene s = new GameScene(Script()))
            {
                Assert.True(s.Until(() => XmlDataParse.mInstance.mTaskCount == 2));
                s.Do("open taskpanel 101");
                Assert.True(s.Until(() => output.ToString().Contains("guide: Click Task at 02")));
            }

            // Seven quests, the main quest last to arrive: sorted first, the list scrolls to its row at the top.
            string script = Script();
            int e = script.IndexOf("connect 12353");
            string more = "";
            foreach (int id in new[] { 103, 106, 107, 110, 111 })
                more += "connect 16146 i:" + id + " i:0 h:1 h:0 h:0 h:0 i:0 s:日常(进行中) s:日常\n";
            int a = script.IndexOf("connect 16146 i:150"), b = script.IndexOf("connect 16146 i:101");
            using (GameScene s = new GameScene(script.Substring(0, a) + script.Substring(b, e - b) + more + script.Substring(a, b - a) + script.Substring(e)))
            {
                Assert.True(s.Until(() => XmlDataParse.mInstance.mTaskCount == 7));
                s.Do("open taskpanel 150");
                Assert.True(s.Until(() => output.ToString().Contains("guide: Click Task at 01")));
                Assert.Contains("UI/taskpanel(Clone)/ArrowDown [jiantou_xia]", s.Do("show"));
            }
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void P20_BadgeCountsTheEnabledDailyWindowsNotVisitedToday()
    {
        using (GameScene s = new GameScene(Script()))
        {
            // 119 and 121 are enabled and not visited today: 1 each under the parent 10001.
            Assert.True(s.Shows("UI/HDTSController/Tip10001/Num \"2\""));
            Assert.Contains("UI/HDTSController/Tip10001/BG [hongdian]", s.Do("show"));
        }
    }

    [Fact]
    public void P20_VisitedTodayStaysOffAndActivityCountsRaiseTheBadge()
    {
        try
        {
            using (GameScene s = new GameScene(Script()))
            {
                PlayerPrefs.SetString("119勇士", DateTime.Now.ToShortDateString());
                // RefreshAll after the arrival goes by the badges, not by positions in the counts.
                LittleMap.mActivityNum[121] = 3;
                Assert.True(s.Shows("UI/HDTSController/Tip10001/Num \"3\""));
            }
        }
        finally
        {
            LittleMap.mActivityNum.Clear();
        }
    }

    [Fact]
    public void P20_PushRemindersGoToTheSdk()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            using (GameScene s = new GameScene(Script()))
            {
                s.Do("wait 2");
                string text = output.ToString();
                Assert.Contains("push at 12:5 Game: 武林争霸即将开始", text);
                Assert.Contains("push at 18:25 Game: 3倍挂机经验", text);
                Assert.Equal(2, text.Split("push at 20:5 Game:").Length - 1);

                Global.eightDiagramsLeftMin = 30;
                s.Do("pause");
                Assert.Contains("push enabled: True\npush cleared\npush in 30 min Game: 八卦宝藏已聚满，请尽快领取！\n", output.ToString().Replace("\r", ""));
                s.Do("resume");
                Assert.EndsWith("push enabled: False\n", output.ToString().Replace("\r", ""));
            }
        }
        finally
        {
            Global.eightDiagramsLeftMin = 0;
            Console.SetOut(console);
        }
    }
}
