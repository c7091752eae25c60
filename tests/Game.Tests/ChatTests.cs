/*
 * Tests the chat window against a GameScene that loads chat.script: the world, private, team,
 * guild and common channels, the VIP faces, the length limit and the name menu. Open logs in,
 * opens the window and waits for its input. Send picks a channel and types and sends a line. The
 * tests then check the server's request log, the rendered message lines and the alerts. Chat's
 * world cooldown, VIP time and the last channel are statics, so the constructor resets them before
 * each test. Later moves the frame clock forward for the cooldown.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

public class ChatTests
{
    const string P = "UI/afmenu/Content/聊天/";

    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every one. A time of -30
    /// puts the last world line more than the twenty-second wait in the past.
    /// </summary>
    public ChatTests()
    {
        // The world channel's cooldown and repeat count are statics of the window: a new session starts them afresh.
        foreach (var f in new (string, object)[] { ("LastWorldChatIndex", 0), ("LastWorldChatMessage", string.Empty), ("LastWorldChatTime", -30f) })
            typeof(Chat).GetField(f.Item1, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, f.Item2);
        Global.lastChatType = 0;
        VIP.VIPTIME = 0;
    }

    static GameScene Open()
    {
        GameScene s = new GameScene(File.ReadAllText(Path.Combine(GameScene.Repo(), "stubs/GameServer/chat.script")));
        // The player's name on the HUD shows the login has finished before the chat button is
        // clicked.
        Assert.True(s.Shows("UI/LeftTopController/Name \"勇士\""));
        s.Do("click UI/DownController/LittleChat");
        Assert.True(s.Shows(P + "input"));
        return s;
    }

    static void Send(GameScene s, string channel, string text)
    {
        // A null channel sends on whatever channel is already selected.
        if (channel != null) s.Do("click " + P + "chanels/" + channel);
        s.Do("type " + P + "input " + text);
        s.Do("click " + P + "send");
    }

    [Fact]
    public void P7_WorldAndPrivateChatShowOwnAndOtherLinesAndUploadTheLog()
    {
        using (GameScene s = Open())
        {
            Send(s, "world", "大家好");
            // The world request carries the text followed by int.MaxValue.
            Assert.True(s.ServerGot("recv 12640 s:大家好 i:2147483647"));
            Assert.True(s.Shows(P + "messages/line0 \"[fa6104][世界] [url=event:local_name_勇士][00FF00][ 勇士 ][-][/url]  : 大家好[-]\""));
            Assert.True(s.Shows(P + "messages/line1 \"[fa6104][世界] [url=event:local_name_路人甲][00FF00][ 路人甲 ][-][/url] [ff9900] [VIP][-]  : 世界你好[-]\""));
            // The sent line is also posted to chat.php as a log, with type 1 for the world
            // channel.
            Assert.True(s.ServerGot("post /chat/chat.php uid= uname=勇士 type=1 zoneid=0 content=大家好 is_demo=0 r="));

            // The other player's name opens the name menu; its private chat button sets the target.
            s.Do("click " + P + "messages/line1 at 路人甲");
            Assert.True(s.Shows(P + "buttonPanel(Clone)/siliao"));
            s.Do("click " + P + "buttonPanel(Clone)/siliao");
            // The private target fills the input as "/name " followed by the message to type.
            Assert.True(s.Shows(P + "input/Label \"/路人甲 \""));
            Send(s, null, "/路人甲 你好");
            Assert.True(s.ServerGot("recv 12560 s:路人甲 s:你好 i:2147483647"));
            Assert.True(s.Shows(P + "messages/line2 \"[8144fc][私聊] 你对[url=event:local_name_路人甲][00FF00][ 路人甲 ][-][/url] 说: 你好[-]\""));
            Assert.True(s.Shows(P + "messages/line3 \"[8144fc][私聊] [url=event:local_name_路人甲][00FF00][ 路人甲 ][-][/url] 对你说: 看我的[url=event:local_item_裁决之杖,20001][ffff00][裁决之杖][-][/url][-]\""));
            // His item's link, not his name's, opens the item's tip.
            s.Do("click " + P + "messages/line3 at 裁决之杖");
            Assert.True(s.ServerGot("recv 13440 i:20001 s:裁决之杖"));
            Assert.True(s.Shows("UI/ItemTipPanel/mName \"[fffa00]裁决之杖[-]\""));
            // A private line is logged as type 5, with the target's uid and name added.
            Assert.True(s.ServerGot("post /chat/chat.php uid= uname=勇士 type=5 zoneid=0 content=你好 is_demo=0 to_uid=demo to_uname=路人甲 r="));

            // The history outlives the window.
            s.Do("click UI/afmenu/CloseButton");
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/afmenu")));
            s.Do("open 聊天");
            Assert.True(s.Shows(P + "messages/line3"));

            // The name menu's friend and team buttons send their requests; its equipment button opens the character page.
            foreach (string b in new[] { "jwhy", "yqzd", "ckzb" })
            {
                // The name menu closes after each button, so it is opened again for each of the
                // three buttons.
                s.Do("click " + P + "messages/line1 at 路人甲");
                Assert.True(s.Shows(P + "buttonPanel(Clone)/" + b));
                s.Do("click " + P + "buttonPanel(Clone)/" + b);
                s.Do("wait 2");
            }
            Assert.True(s.ServerGot("recv 14592 s:路人甲"));
            Assert.True(s.ServerGot("recv 14336 s:路人甲"));
            Assert.True(s.Shows("UI/afmenu/Title \"角色信息\""));
        }
    }

    [Fact]
    public void WorldChannelWaitsTwentySecondsAndRefusesAFifthRepeat()
    {
        using (GameScene s = Open())
        {
            Send(s, "world", "一");
            Assert.True(s.ServerGot("recv 12640 s:一"));
            Send(s, "world", "二");
            // The second world line comes straight after the first, so the cooldown refuses it
            // with an alert.
            Assert.True(s.Until(() => s.Alerts.Exists(a => a.StartsWith("世界频道发言还需间隔"))));
            // Each pass moves the clock forward 21 seconds, past the cooldown. The first four
            // repeats of "二" are sent and the fifth is refused.
            for (int i = 0; i < 5; i++)
            {
                Later(21);
                Send(s, "world", "二");
            }
            Assert.True(s.Until(() => s.Alerts.Contains("您已经重复说过同一句话了，换一句吧？")));
            Assert.True(s.Until(() => { lock (s.Server.Log) return s.Server.Log.FindAll(l => l.StartsWith("recv 12640 s:二")).Count == 4; }));
            s.Do("wait 5");
            // After five more seconds the count is still 4, so the refused repeat was not sent
            // late.
            lock (s.Server.Log) Assert.Equal(4, s.Server.Log.FindAll(l => l.StartsWith("recv 12640 s:二")).Count);
        }
    }

    [Fact]
    public void TextOver496Utf8BytesIsNotSent()
    {
        using (GameScene s = Open())
        {
            // 166 characters of '汉' take 3 UTF-8 bytes each, 498 in all, over 496, so the alert
            // shows.
            Send(s, "common", new string('汉', 166));
            Assert.True(s.Until(() => s.Alerts.Contains("发送字数超过限制，请重新输入！")));
            // 496 ASCII letters are exactly 496 bytes, the largest length that is still sent.
            Send(s, "common", new string('a', 496));
            Assert.True(s.ServerGot("recv 12608 s:" + new string('a', 496)));
            // Only the ASCII line reached the server; the over-long one never did.
            lock (s.Server.Log) Assert.Single(s.Server.Log.FindAll(l => l.StartsWith("recv 12608")));
        }
    }

    [Fact]
    public void FacesAbove20AreForVipOnly()
    {
        using (GameScene s = Open())
        {
            List<object> buyVip = new List<object>();
            // Clicking a face above 20 without VIP raises this event once instead of inserting the
            // face.
            ZalvaNo.MsgDispatch.AddListener((int)FIT.GUI.eFAEvents.FAE_ChatAndPriceUpdate, buyVip.Add);
            s.Do("click " + P + "chanels/common");
            s.Do("click " + P + "face");
            s.Do("click " + P + "mFacePanel/1");
            s.Do("click " + P + "mFacePanel/21");
            Assert.True(s.Until(() => buyVip.Count == 1));
            Assert.Contains(P + "input/Label \"[%1%]\"", s.Do("show"));
            // Typed text holding a VIP face is refused whole and the input is cleared.
            Send(s, null, "[%1%][%21%]");
            Assert.True(s.Until(() => s.Alerts.Contains("不能发送VIP表情，请重新输入！")));
            Assert.Contains(P + "input/Label \"\"", s.Do("show"));

            // Any VIPTIME above zero counts as VIP here, so face 21 is inserted and sent.
            VIP.VIPTIME = 1;
            s.Do("click " + P + "face");
            s.Do("click " + P + "mFacePanel/21");
            Assert.Contains(P + "input/Label \"[%21%]\"", s.Do("show"));
            s.Do("click " + P + "send");
            Assert.True(s.ServerGot("recv 12608 s:[%21%]"));
            lock (s.Server.Log) Assert.Single(s.Server.Log.FindAll(l => l.StartsWith("recv 12608")));
        }
    }

    [Fact]
    public void TeamChatNeedsATeamAndGuildChatAGuild()
    {
        using (GameScene s = Open())
        {
            InterMsg.InterMainCharacter me = Global.mInterClient.mMainCharacter;
            Send(s, "team", "队友们");
            Assert.True(s.Until(() => s.Alerts.Contains("您未加入任何队伍，不能发言")));
            // One group member is enough for the team channel to send.
            me.mGroupMembers.Add(new Dictionary<object, object> { { "name", "路人甲" } });
            Send(s, "team", "队友们");
            Assert.True(s.ServerGot("recv 12592 s:队友们"));

            // A pending guild request counts as no guild; title 0 is treated as a member.
            me.mGuildTitle = (int)InterMsg.GUILD_JOB.JOB_GUILD_REQUEST;
            Send(s, "guild", "会友们");
            Assert.True(s.Until(() => s.Alerts.Contains("您还未加入任何公会")));
            me.mGuildTitle = 0;
            Send(s, "guild", "会友们");
            Assert.True(s.ServerGot("recv 12576 s:会友们"));
            lock (s.Server.Log) Assert.Equal(2, s.Server.Log.FindAll(l => l.StartsWith("recv 12592") || l.StartsWith("recv 12576")).Count);
        }
    }

    [Fact]
    public void PrivateChatToOneselfIsRefused()
    {
        using (GameScene s = Open())
        {
            s.Do("click UI/afmenu/CloseButton");
            Assert.True(s.Until(() => !s.Do("show").Contains("UI/afmenu")));
            Global.lastChatType = (int)ChatEventHandler.CHANEL_TYPE.TO_WORLD;
            // A private chat aimed at the player's own name falls back to the last channel, world,
            // and leaves the input empty.
            AFUIManager.GetInstance().Open("afmenu", new FullShieldWindowMsg("聊天", null,
                new Dictionary<string, string> { { "way", "私聊" }, { "name", "勇士" } }));
            Assert.True(s.Shows(P + "chanel/Label \"世  界\""));
            Assert.Contains(P + "input/Label \"\"", s.Do("show"));
        }
    }

    /// <summary>
    /// Runs one frame with a long delta to move the game clock forward, then restores the normal
    /// 0.05-second step for later frames.
    /// </summary>
    static void Later(float seconds)
    {
        UnityEngine.Host.DeltaTime = seconds;
        UnityEngine.Host.Frame();
        UnityEngine.Host.DeltaTime = 0.05f;
    }
}
