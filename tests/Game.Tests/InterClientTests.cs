// The network client (InterClient) against the stand-in game server over loopback.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using InterMsg;
using Xunit;

public class InterClientTests : IDisposable
{
    /// <summary>
    /// Main character record that the server script sends on connect. The first test reads back the
    /// name 勇士, id 1001, level 10 and max hp 100, so those field positions in the string matter.
    /// </summary>
    const string MainChar = "12291 s:勇士 u:1001 i:100 i:120 i:4 i:0 i:0 i:0 i:0 u:500 i:10 i:100 i:100 i:50 i:50"
        + " i:0 i:1 i:1 i:0 i:0 i:0 i:0 i:0 i:0 i:0 i:0 i:0 u:0";
    /// <summary>
    /// Both fields are set only by Start. Each test calls Start itself, so every test gets its own
    /// scripted server and client.
    /// </summary>
    GameServer server;
    InterClient client;

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public InterClientTests()
    {
        // A new session: the scene is cleared, so the engine object and its message module are made again.
        UnityEngine.Host.Reset();
        // GetField returns null if either static field is renamed, and SetValue then throws. That
        // fails every test here in the constructor.
        typeof(ZalvaNo.Engine).GetField("the_engine", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ZalvaNo.MsgDispatch).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // The message module is made on this thread, as the game's listeners make it at the start.
        ZalvaNo.MsgDispatch.RemoveListener(0, null);
    }

    public void Dispose()
    {
        // These null checks matter when GameServer.FromScript throws and leaves both fields unset.
        // The client is closed before the server is stopped.
        if (client != null) client.Close();
        if (server != null) server.Stop();
    }

    /// <summary>
    /// The server must be started before Connect, because Connect uses server.Port. With the empty
    /// default script the server sends only what a test pushes.
    /// </summary>
    void Start(string script = "")
    {
        server = GameServer.FromScript(script);
        server.Start();
        client = new InterClient();
        client.Connect("127.0.0.1", server.Port);
    }

    /// <summary>
    /// Polls every 5 ms and fails with "timed out" after 5000 ms. The condition is checked before
    /// the first sleep, so one that is already true returns at once.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(sw.ElapsedMilliseconds < 5000, "timed out");
            Thread.Sleep(5);
        }
    }

    /// <summary>Sends the messages, then 16339 as a fence, and waits until the client has decoded them all.</summary>
    void Push(params string[] messages)
    {
        // Waiting for the connect log line first means server.Send has a connected client to write
        // to.
        WaitFor(() => ServerGot("client connected"));
        // Resetting mLastCommand stops a fence left over from an earlier Push from satisfying the
        // wait at once. When 16339 is seen, every earlier message in this Push has been decoded,
        // as long as the client handles them in order.
        client.mLastCommand = 0;
        foreach (string m in messages) server.Send(m);
        server.Send("16339");
        WaitFor(() => client.mLastCommand == 16339);
    }

    /// <summary>
    /// The callback only appends to the list. The tests assert on the list only after
    /// UnityEngine.Host.Frame(), which is when the dispatched payloads are expected to have
    /// arrived.
    /// </summary>
    static List<object> Listen(int id)
    {
        List<object> got = new List<object>();
        ZalvaNo.MsgDispatch.AddListener(id, p => got.Add(p));
        return got;
    }

    /// <summary>
    /// Holds the log's lock for the whole Contains, the same lock the other tests take on
    /// server.Log.
    /// </summary>
    bool ServerGot(string line) { lock (server.Log) return server.Log.Contains(line); }

    /// <summary>
    /// Each entry has a leading space, so Zeros(3) gives " i:0 i:0 i:0" and appends straight after
    /// a field.
    /// </summary>
    static string Zeros(int n) { return string.Concat(Enumerable.Repeat(" i:0", n)); }

    [Fact]
    public void MainCharacterAndMoneyArriveOnConnect()
    {
        // Both connect lines are sent as soon as the client connects. The first three ints of
        // 16144 end up as mGameMoney, mGameMoneyBind and mVCoin, as the asserts below check.
        // Push() with no arguments sends only the fence.
        Start("connect " + MainChar + "\nconnect 16144 i:1000 i:20 i:50 i:5" + Zeros(8));
        Push();
        InterMainCharacter me = client.mMainCharacter;
        Assert.Equal("勇士", me.mName);
        Assert.Equal(1001u, me.mID);
        Assert.Equal(10, me.mLevel);
        Assert.Equal(100, me.mMaxHp);
        // The map's ghost table holds the same main character object, keyed by its id as a string.
        Assert.Same(me, client.mMap.mGhosts["1001"]);
        Assert.Equal(1000, me.mGameMoney);
        Assert.Equal(20, me.mGameMoneyBind);
        Assert.Equal(50, me.mVCoin);
    }

    [Fact]
    public void IconTalkReachesTheServerAndItsTalkWindowReachesTheListener()
    {
        // The reply line fires only when the first string of a 13376 request is BossReliveTime.
        // The second IconTalk below gets no answer, so the listener must receive exactly one
        // payload.
        Start("request 13376 s s s\nreply 13376 when BossReliveTime 13314 u:7 i:550 i:1 s:1|精英|1000|0|0|0|0");
        List<object> got = Listen(13314);
        WaitFor(() => ServerGot("client connected"));
        client.IconTalk("BossReliveTime", "", "1");
        client.IconTalk("other", "", "");
        // This waits for the later request, then checks the earlier one. That relies on requests
        // reaching the server log in the order they were sent.
        WaitFor(() => ServerGot("recv 13376 s:other s: s:"));
        Assert.True(ServerGot("recv 13376 s:BossReliveTime s: s:1"));
        Push();
        UnityEngine.Host.Frame();
        Dictionary<object, object> d = (Dictionary<object, object>)Assert.Single(got);
        Assert.Equal(7u, d["srcid"]);
        Assert.Equal(550, d["windowid"]);
        Assert.Equal(1, d["talkid"]);
        Assert.Equal("1|精英|1000|0|0|0|0", d["msg"]);
    }

    [Fact]
    public void ItemChangeAndItemDescriptionFillTheTables()
    {
        Start();
        List<object> changed = Listen(16134);
        // 16134 stores the item under its first int (slot 3) with type id 30512. 16151 stores a
        // definition in mItemDesp2 under its first int, the same type id 30512.
        Push("16134 i:3 i:30512 i:1 i:2 i:3 i:4 i:1 i:900 i:11 i:12 i:13 i:14 i:1 i:0 i:1 i:0",
            "16151 i:30512 s:布衣 i:2 i:7 i:1005 i:0 i:10 i:0 i:1 i:900 i:0 i:1 i:30 i:15 i:2 i:4 i:0 i:0 i:1 i:3 i:0 i:0 i:0 i:0");
        InterItem it = (InterItem)client.mMainCharacter.mItems[3];
        Assert.Equal(30512, it.mTypeID);
        Assert.Equal(3, it.mPosition);
        Assert.Equal(900, it.mComat_effectiveness);
        Assert.Equal(14, it.mWashPrayAdd4);
        Assert.Equal(1, it.mWashPrayflags3);
        InterItemDef def = client.mItemDesp2[30512];
        Assert.Equal("布衣", def.mName);
        Assert.Equal(1005, def.mResourceID);
        Assert.Equal(900, def.mComatEffectiveness);
        Assert.Equal(4, def.mACMax);
        Assert.Equal(3, def.mDCMax);
        UnityEngine.Host.Frame();
        Assert.Single(changed);
    }

    [Fact]
    public void OwnChatLineComesBackToItsListener()
    {
        Start("request 12608 s i\nreply 12608 12609 s:$1\nrequest 12560 s s i\nreply 12560 12561 s:$1 s:$2");
        List<object> normal = Listen(12609), priv = Listen(12561);
        WaitFor(() => ServerGot("client connected"));
        client.NormalChat("你好 all", int.MaxValue);
        client.PrivateChat("小明", "hi", 3);
        WaitFor(() => ServerGot("recv 12560 s:小明 s:hi i:3"));
        Assert.True(ServerGot("recv 12608 s:你好 all i:2147483647"));
        Push();
        UnityEngine.Host.Frame();
        Assert.Equal("你好 all", Assert.Single(normal));
        Dictionary<object, object> d = (Dictionary<object, object>)Assert.Single(priv);
        Assert.Equal("小明", d["targetname"]);
        Assert.Equal("hi", d["msg"]);
    }

    [Fact]
    public void KeepaliveSendsPingAndTheAnswerClearsTheWatchdog()
    {
        Start();
        // 12353 with 99 leaves the watchdog at 0. With 100 it raises the watchdog to 1 and makes
        // the client send 15120; the server's 15121 answer brings it back to 0.
        Push("12353 i:99");
        Assert.Equal(0, client.mPingWatchDog);
        Push("12353 i:100");
        Assert.Equal(1, client.mPingWatchDog);
        WaitFor(() => ServerGot("recv 15120"));
        Push("15121");
        Assert.Equal(0, client.mPingWatchDog);
    }

    [Fact]
    public void RebornMessageUpdatesMainCharacterOrAKnownGhost()
    {
        Start();
        List<object> got = Listen(16290);
        // The 16153 line makes ghost "55" known, so the later 16290 for id 55 has a ghost to
        // update.
        Push("16290 i:3 i:9" + Zeros(26), "16153 u:55 s:g i:0");
        Assert.Equal(3, client.mMainCharacter.mRebornLevel);
        Assert.Equal(9, client.mMainCharacter.mRebornPropsPoint);
        // In these messages the first int is 100000 plus the level, followed by a u id. Id 0 sets
        // the main character to level 5, id 55 sets the ghost to 7, and id 66 matches no ghost and
        // adds none.
        Push("16290 i:100005 u:0", "16290 i:100007 u:55", "16290 i:100008 u:66");
        Assert.Equal(5, client.mMainCharacter.mRebornLevel);
        Assert.Equal(7, client.mMap.mGhosts["55"].mRebornLevel);
        Assert.False(client.mMap.mGhosts.ContainsKey("66"));
        UnityEngine.Host.Frame();
        // Only two of the four 16290 messages reach the listener: null first, then 55.
        Assert.Equal(new object[] { null, 55u }, got.ToArray());
    }

    [Fact]
    public void MoveResultsAreDispatchedOnlyWhileTheStepsMatch()
    {
        Start();
        List<object> got = Listen(12817);
        Push("12801 i:0 i:2 i:20 i:10");
        Assert.Equal(10, client.mMainCharacter.mX);
        Assert.Equal(20, client.mMainCharacter.mY);
        // mMoveStep is set directly so the moves pushed after it are compared against step 1.
        client.mMoveStep = 1;
        Push("12801 i:-1 i:2 i:21 i:11", "12817 i:12 i:-1 i:3 i:22");
        Assert.Equal(12, client.mMainCharacter.mX);
        Push("12817 i:13 i:1 i:3 i:23", "12801 i:-1 i:4 i:24 i:14");
        Assert.Equal(1, client.mMoveStepRes);
        UnityEngine.Host.Frame();
        Dictionary<object, object>[] d = got.Cast<Dictionary<object, object>>().ToArray();
        Assert.Equal(4, d.Length);
        Assert.Equal(0, d[0]["moveStep"]);
        Assert.Equal(-1, d[1]["moveStep"]);
        Assert.False(d[1].ContainsKey("srcid"));
        Assert.Equal(1, d[2]["moveStep"]);
        // The last dispatch carries srcid, the main character's id, and no moveStep, unlike the
        // three before it.
        Assert.False(d[3].ContainsKey("moveStep"));
        Assert.Equal((object)client.mMainCharacter.mID, d[3]["srcid"]);
    }

    [Fact]
    public void GuildApplyListRemovesAddsReplacesOrKeeps()
    {
        Start();
        // 14257 takes a mode, a count, then the names. Mode 1 adds names without duplicates, so "a
        // b" plus "b c" gives "a b c".
        Push("14257 i:1 i:2 s:a s:b", "14257 i:1 i:2 s:b s:c");
        Assert.Equal(new[] { "a", "b", "c" }, client.applyGuildNameList.ToArray());
        // Mode 0 removes the listed names. "x" is not in the list and is ignored.
        Push("14257 i:0 i:2 s:a s:x");
        Assert.Equal(new[] { "b", "c" }, client.applyGuildNameList.ToArray());
        // An unknown mode (7) leaves the list unchanged. Mode 2 then replaces it with the names
        // given.
        Push("14257 i:7 i:1 s:z");
        Assert.Equal(new[] { "b", "c" }, client.applyGuildNameList.ToArray());
        Push("14257 i:2 i:1 s:z");
        Assert.Equal(new[] { "z" }, client.applyGuildNameList.ToArray());
    }

    [Fact]
    public void ChatHistoryKeepsTheNewest300()
    {
        Start();
        // With 301 lines pushed, "m0" is dropped, so index 0 holds "m1" and the count stays at
        // 300.
        Push(Enumerable.Range(0, 301).Select(i => "16181 i:0 s:n s:m" + i).ToArray());
        Assert.Equal(300, client.mChatHistroy.Count);
        Assert.Equal("m1", client.mChatHistroy[0]["msg"]);
        Assert.Equal(PromptString.cChatNormal, client.mChatHistroy[299]["type"]);
    }

    [Fact]
    public void EmptiedItemSlotLeavesTheItemTable()
    {
        Start();
        // A slot with type id 0 is removed from mItems; slot 5 is untouched.
        Push("16134 i:-4 i:20001" + Zeros(14), "16134 i:5 i:40001" + Zeros(14), "16134 i:-4 i:0");
        Assert.False(client.mMainCharacter.mItems.ContainsKey(-4));
        Assert.Equal(40001, ((InterItem)client.mMainCharacter.mItems[5]).mTypeID);
    }
}
