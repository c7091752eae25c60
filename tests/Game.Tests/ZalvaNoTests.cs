/*
 * Unit tests for the ZalvaNo layer on the test host: the panel manager's open, hide and close
 * rules, the typed event system, the frame-queued message dispatcher and the asset loader. Each
 * test instance starts a fresh session. The constructor resets the host, clears the engine and
 * panel-manager singletons by reflection, and points the host's resources folder at a new temp
 * directory, which Dispose deletes. Panels are defined by writing a JSON table and small JSON
 * prefabs into that folder, and FramesUntil steps host frames until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using ZalvaNo;

public class TestPanel : AFUI
{
    public GameObject title;
    public object initParam;
    public bool awoken, startedBeforeInit;
    bool started;
    void Awake() { awoken = true; }
    void Start() { started = true; }
    public override void AFUIInit(object param) { initParam = param; startedBeforeInit = started; }
}

/// <summary>
/// A MonoBehaviour, so destroying its GameObject turns its registered handler into a dead listener.
/// </summary>
public class Receiver : MonoBehaviour
{
    public List<object> got = new List<object>();
    public void On(object o) { got.Add(o); }
}

public class ZalvaNoTests : IDisposable
{
    /// <summary>
    /// Unique per test instance, so parallel or repeated runs never share files.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "zalvano-" + Guid.NewGuid().ToString("N"));

    /// <summary>A new session: empty scene, and the game's singletons created anew on first use.</summary>
    public ZalvaNoTests()
    {
        Host.Reset();
        // The private static singletons are nulled so the next GetInstance builds new ones. The
        // field names must match the private fields exactly, or GetField returns null and SetValue
        // throws.
        typeof(Engine).GetField("the_engine", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(AFUIManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Directory.CreateDirectory(Path.Combine(dir, "ui"));
        Host.ResourcesFolder = dir;
    }

    public void Dispose() { Directory.Delete(dir, true); }

    /// <summary>
    /// This allows up to 2000 frames with a 5 ms sleep each, roughly ten seconds plus frame time.
    /// The final assert turns a timeout into a test failure.
    /// </summary>
    static void FramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++) { Host.Frame(); Thread.Sleep(5); }
        Assert.True(done());
    }

    /// <summary>
    /// One panel table entry. cond and parents are inserted raw as the contents of JSON arrays, so
    /// callers pass already-quoted JSON fragments or empty strings.
    /// </summary>
    static string Panel(string name, string cond, string parents) =>
        "{\"Name\":\"" + name + "\",\"Depth\":1,\"Path\":\"" + name + ".prefab\",\"Conditions\":[" + cond + "],\"Parents\":[" + parents + "]}";

    /// <summary>
    /// One condition of type 1 with its value and compare operator.
    /// </summary>
    static string Cond(int value, string op) => "{\"ConditionType\":1,\"Value\":" + value + ",\"CompareType\":\"" + op + "\"}";

    AFUIManager InitManager(Transform root, params string[] panels)
    {
        File.WriteAllText(Path.Combine(dir, "ui/panels.json"), "[" + string.Join(",", panels) + "]");
        foreach (string p in new[] { "main", "sub", "bag", "shop", "a", "b" })
            File.WriteAllText(Path.Combine(dir, p + ".prefab"),
                "{\"name\":\"" + p + "\",\"components\":[{\"type\":\"TestPanel\",\"fields\":{\"title\":\"@Title\"}}],\"children\":[{\"name\":\"Title\"}]}");
        AFUIManager m = AFUIManager.GetInstance();
        Loader.Instance.Init(Path.Combine(dir, "cache"));
        m.Init("ui/panels", root, (url, cb, param, save) =>
            Loader.Instance.Load(new LoadInfo(url, WWWEnum.MAIN_ASSET, 0) { Callback = cb, Param = param, IsSaveFile = save }), "file://" + dir + "/");
        return m;
    }

    [Fact]
    public void PanelManagerOpensHidesClosesAndShieldsTheMenu()
    {
        GameObject root = new GameObject("UI");
        AFUIManager m = InitManager(root.transform, Panel("main", "", ""), Panel("sub", "", "\"main\""),
            Panel("bag", Cond(9, "=="), ""), Panel("afmenu", Cond(5, "=="), ""), Panel("shop", Cond(3, "<"), ""));
        List<object> shield = new List<object>();
        m.SetFullShiledOpenImpl(p => shield.Add(p));
        m.SetFullShiledCloseImpl(() => shield.Add("closed"));

        GameObject main = null;
        // Opening is asynchronous, and the callback fires after later frames.
        m.Open("main", "p1", go => main = go);
        FramesUntil(() => main != null);
        TestPanel tp = main.GetComponent<TestPanel>();
        Assert.Same(root.transform, main.transform.parent);
        Assert.Equal("p1", tp.initParam);
        Assert.True(tp.awoken);
        // AFUIInit must run before the panel's first Start.
        Assert.False(tp.startedBeforeInit);
        Assert.Same(main.transform.FindChild("Title").gameObject, tp.title);

        GameObject sub = null;
        m.Open("sub", null, go => sub = go);
        // Opening a panel whose parent is main hides main immediately, before sub has loaded.
        Assert.False(main.activeSelf);
        FramesUntil(() => sub != null);
        m.Close("sub");
        // Closing sub re-activates main at once, and sub itself is destroyed by the next frame.
        Assert.True(main.activeSelf);
        Host.Frame();
        Assert.True(sub == null);

        GameObject bag = null;
        m.Open("bag", null, go => bag = go);
        FramesUntil(() => bag != null);
        // Opening afmenu passes its parameter to the full-shield open hook.
        m.Open("afmenu", "menu");
        Assert.Equal(new object[] { "menu" }, shield);
        // shop's condition "3 <" holds against bag's value 9 and afmenu's value 5, so opening shop
        // closes both, and closing afmenu calls the shield close hook.
        m.Open("shop", null);
        Host.Frame();
        Assert.True(bag == null);
        Assert.Equal(new object[] { "menu", "closed" }, shield);
        m.Close("afmenu");
        // Closing an already closed menu does not call the shield again.
        Assert.Equal(2, shield.Count);
        m.Open("afmenu", "menu2");
        m.CloseAll();
        // CloseAll also closes the open menu through the shield hook.
        Assert.Equal(new object[] { "menu", "closed", "menu2", "closed" }, shield);
        Host.Frame();
        Assert.True(main == null);
    }

    [Fact]
    public void PanelManagerRestoresTheMenusParentsAndTracksEachPanelOnce()
    {
        AFUIManager m = InitManager(new GameObject("UI").transform, Panel("main", "", ""), Panel("sub", "", "\"main\""),
            Panel("afmenu", "", "\"main\""), Panel("bag", "", "\"afmenu\""));
        List<object> shield = new List<object>();
        m.SetFullShiledOpenImpl(p => shield.Add(p));
        m.SetFullShiledCloseImpl(() => shield.Add("closed"));

        GameObject main = null;
        m.Open("main", null, go => main = go);
        FramesUntil(() => main != null);
        // afmenu lists main as its parent, so the menu hides main until it closes.
        m.Open("afmenu", "menu");
        Assert.False(main.activeSelf);
        m.Close("afmenu");
        Assert.True(main.activeSelf);

        List<GameObject> bags = new List<GameObject>();
        m.Open("afmenu", "menu");
        // A second open of the menu calls the shield open hook again, but a single close ends it.
        m.Open("afmenu", "menu2");
        m.Open("bag", null, bags.Add);
        // Two opens of bag may deliver one or two objects, and a single Close must destroy every
        // one of them.
        m.Open("bag", null, bags.Add);
        FramesUntil(() => bags.Count > 0);
        m.Close("bag");
        Host.Frame();
        Assert.All(bags, b => Assert.True(b == null));
        m.Close("afmenu");
        Assert.Equal(new object[] { "menu", "closed", "menu", "menu2", "closed" }, shield);
        Assert.True(main.activeSelf);

        GameObject sub = null, main2 = null;
        m.Open("sub", null, go => sub = go);
        FramesUntil(() => sub != null);
        // main is opened again while its first instance still exists; by the next frame after both
        // closes, neither main object remains.
        m.Open("main", null, go => main2 = go);
        FramesUntil(() => main2 != null);
        m.Close("sub");
        m.Close("main");
        Host.Frame();
        Assert.True(main == null && main2 == null);

        GameObject sub2 = null, main3 = null;
        m.Open("main", null, go => main3 = go);
        FramesUntil(() => main3 != null);
        m.Open("sub", null, go => sub2 = go);
        FramesUntil(() => sub2 != null);
        m.Open("afmenu", "menu3");
        // CloseAll here destroys sub and closes the menu last, while main3 stays alive and active
        // until closed by name.
        m.CloseAll();
        Host.Frame();
        Assert.Equal("closed", shield[shield.Count - 1]);
        Assert.True(sub2 == null && main3 != null && main3.activeSelf);
        m.Close("main");
        Host.Frame();
        Assert.True(main3 == null);
    }

    [Theory]
    [InlineData(">", 5, true)]
    [InlineData(">", 3, false)]
    [InlineData(">=", 3, true)]
    [InlineData("<", 1, true)]
    [InlineData("<=", 4, false)]
    [InlineData("==", 3, true)]
    [InlineData("!=", 3, false)]
    [InlineData("<>", 1, false)]
    [InlineData("?", 1, false)]
    public void ConditionClosesTheOtherPanelByItsCompareType(string op, int value, bool closes)
    {
        // Opening a panel with (v, op) closes an open panel with value w when "v op w" holds.
        // Against b's 3, "> 5" closes because 5 > 3, "<= 4" does not because 4 <= 3 is false, and
        // the unknown operators "<>" and "?" never close.
        AFUIManager m = InitManager(new GameObject("UI").transform, Panel("a", Cond(value, op), ""), Panel("b", Cond(3, "=="), ""));
        GameObject b = null, a = null;
        m.Open("b", null, go => b = go);
        FramesUntil(() => b != null);
        m.Open("a", null, go => a = go);
        FramesUntil(() => a != null);
        Assert.Equal(closes, b == null);
    }

    [Fact]
    public void PanelManagerIgnoresUnknownNamesKeepsTheFirstEntryAndNeedsItsTable()
    {
        GameObject root = new GameObject("UI");
        AFUIManager m = InitManager(root.transform, Panel("main", "", ""));
        // Unknown names are ignored without throwing.
        m.Open("nope", null);
        m.Close("nope");
        File.WriteAllText(Path.Combine(dir, "ui/panels.json"), "[" + Panel("main", "", "").Replace("main.prefab", "missing.prefab") + "]");
        // The second Init points main at missing.prefab, yet main still loads. The first table
        // entry is kept, so the URL still ends in main.prefab. This load function calls back
        // synchronously, so main is set before Open returns.
        m.Init("ui/panels", root.transform, (url, cb, param, save) => { cb(url.EndsWith("main.prefab") ? Resources.Load("main") : null, param); return null; }, "");
        GameObject main = null;
        m.Open("main", null, go => main = go);
        Assert.NotNull(main);
        // A table path with no file behind it makes Init throw.
        Assert.Throws<Exception>(() => m.Init("ui/none", root.transform, null, ""));
    }

    [Fact]
    public void EventsSkipAndPruneDestroyedListenersAndReportTypeErrors()
    {
        EventSystem<object> events = new EventSystem<object>();
        List<string> logged = new List<string>();
        // The logger is static, so it is reset at the end to keep it from leaking into other
        // tests.
        EventSystem<object>.logger = logged.Add;
        Receiver dead = new GameObject("r").AddComponent<Receiver>();
        List<object> got = new List<object>();
        events.AddListener<object>(1, dead.On);
        // A throwing listener is logged and must not stop the listeners after it. Two triggers
        // give two log entries.
        events.AddListener<object>(1, o => throw new InvalidOperationException("boom"));
        events.AddListener<object>(1, got.Add);
        events.Trigger<object>(1, "x");
        UnityEngine.Object.Destroy(dead.gameObject);
        Host.Frame();
        // After the Receiver's object is destroyed, its handler is skipped.
        events.Trigger<object>(1, "y");
        Assert.Equal(new object[] { "x" }, dead.got);
        Assert.Equal(new object[] { "x", "y" }, got);
        Assert.Equal(2, logged.Count);

        events.AddListener<object>(2, dead.On);
        events.Trigger<object>(2, "z");
        // Triggering id 2 pruned its only, dead, listener, so the id's type is free again. It then
        // becomes bound to int.
        events.AddListener<int>(2, i => { });   // the dead listener was pruned, so another type may take the id
        // Once id 2 is bound to int, both registering and triggering with string throw.
        Assert.Throws<Exception>(() => events.AddListener<string>(2, s => { }));
        Assert.Throws<Exception>(() => events.Trigger<string>(2, "wrong"));
        EventSystem<object>.logger = null;
    }

    [Fact]
    public void MessagesArriveOnTheNextFrameInsertedFirstOrAtOnce()
    {
        List<object> got = new List<object>();
        MsgDispatch.AddListener(7, got.Add);
        // SendMsg queues for the next frame, InsertMsg queues ahead of queued messages, and
        // passing true delivers at once.
        MsgDispatch.SendMsg(7, "second");
        MsgDispatch.InsertMsg(7, "first");
        Assert.Empty(got);
        MsgDispatch.SendMsg(7, "now", true);
        Assert.Equal(new object[] { "now" }, got);
        Host.Frame();
        Assert.Equal(new object[] { "now", "first", "second" }, got);
        MsgDispatch.RemoveListener(7, got.Add);
        MsgDispatch.SendMsg(7, "gone");
        Host.Frame();
        Assert.Equal(3, got.Count);

        int replies = 0;
        // A reply sent while handling is queued for the following frame, so each frame delivers
        // only one; the 50 cap ends the chain.
        MsgDispatch.AddListener(8, o => { if (++replies < 50) MsgDispatch.SendMsg(8, null); });
        MsgDispatch.SendMsg(8, null);
        Host.Frame();
        Assert.Equal(1, replies);
        Host.Frame();
        Assert.Equal(2, replies);
    }

    [Fact]
    public void LoaderFetchesOnceCachesHttpFilesKeepsClearStillCallbackAndUnpacks()
    {
        int port = 0;
        HttpListener server = null;
        // The listener is started on the free port handed to the callback.
        GameScene.OnFreePort(p =>
        {
            port = p;
            server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
        });
        int hits = 0;
        // A background thread answers each request with "body of " plus the path and counts the
        // hits. It exits when GetContext throws after Stop.
        new Thread(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext c;
                try { c = server.GetContext(); } catch (Exception) { return; }
                Interlocked.Increment(ref hits);
                byte[] body = System.Text.Encoding.UTF8.GetBytes("body of " + c.Request.Url.AbsolutePath);
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }) { IsBackground = true }.Start();
        try
        {
            string cache = Path.Combine(dir, "cache");
            Loader.Instance.Init(cache);
            string url = "http://127.0.0.1:" + port + "/data/a.txt";
            List<object> got = new List<object>();
            LoadCallback cb = (ret, param) => got.Add(param + ":" + ret);
            // Two loads of one URL share a single request, and both callbacks run in order.
            // IsSaveFile writes the body into the cache under the URL's path.
            Loader.Instance.Load(new LoadInfo(url, WWWEnum.TEXT, 0) { Callback = cb, Param = 1, IsSaveFile = true });
            Loader.Instance.Load(new LoadInfo(url, WWWEnum.TEXT, 0) { Callback = cb, Param = 2 });
            FramesUntil(() => got.Count == 2);
            Assert.Equal(new object[] { "1:body of /data/a.txt", "2:body of /data/a.txt" }, got);
            Assert.Equal(1, hits);
            Assert.True(File.Exists(Path.Combine(cache, "data/a.txt")));

            // The cached copy answers without a new request.
            Loader.Instance.Load(new LoadInfo(url, WWWEnum.TEXT, 0) { Callback = cb, Param = 3 });
            FramesUntil(() => got.Count == 3);
            Assert.Equal("3:body of /data/a.txt", got[2]);
            Assert.Equal(1, hits);

            // ClearQueue(4) drops queued priority-4 loads except those with ClearStillCallback.
            // The query string does not change the path the server echoes.
            Loader.Instance.Load(new LoadInfo(url + "?x", WWWEnum.TEXT, 4) { Callback = cb, Param = "dropped" });
            Loader.Instance.Load(new LoadInfo(url + "?y", WWWEnum.TEXT, 4) { Callback = cb, Param = "kept", ClearStillCallback = true });
            Loader.Instance.ClearQueue(4);
            FramesUntil(() => got.Count == 4);
            // Extra frames make sure the dropped callback never arrives late.
            for (int i = 0; i < 10; i++) Host.Frame();
            Assert.Equal(new object[] { "kept:body of /data/a.txt" }, got.GetRange(3, got.Count - 3));

            Loader.Instance.Load(new LoadInfo(url + "?z", WWWEnum.TEXT, 4) { Callback = cb, Param = "dropped" });
            Loader.Instance.Load(new LoadInfo(url + "?z", WWWEnum.TEXT, 4) { Callback = cb, Param = "waiting", ClearStillCallback = true });
            // After one frame the shared ?z request is under way, and clearing then still calls
            // back only the ClearStillCallback load.
            Host.Frame();
            Loader.Instance.ClearQueue(4);
            FramesUntil(() => got.Count == 5);
            for (int i = 0; i < 10; i++) Host.Frame();
            Assert.Equal(new object[] { "waiting:body of /data/a.txt" }, got.GetRange(4, got.Count - 4));

            File.WriteAllBytes(Path.Combine(dir, "packed.bin"), new byte[] { 11, 21, 31 });
            byte[] raw = null;
            // With NeedDecode the callback gets the decoded bytes, not the file's stored ones.
            Loader.Instance.Load(new LoadInfo("file://" + dir + "/packed.bin", WWWEnum.RAW, 5) { NeedDecode = true, Callback = (ret, p) => raw = (byte[])ret });
            FramesUntil(() => raw != null);
            Assert.Equal(new byte[] { 10, 20, 30 }, raw);

            File.WriteAllText(Path.Combine(dir, "bundle.prefab"), "{\"name\":\"bundle\",\"children\":[]}");
            List<object> assets = new List<object>();
            for (int i = 1; i <= 2; i++)
            {
                // The second load starts only after the first has called back, and each JSON
                // prefab must arrive as a GameObject.
                Loader.Instance.Load(new LoadInfo("file://" + dir + "/bundle.prefab", WWWEnum.MAIN_ASSET, 5) { Callback = (ret, p) => assets.Add(ret) });
                FramesUntil(() => assets.Count == i);
            }
            Assert.All(assets, a => Assert.IsType<GameObject>(a));
        }
        finally { server.Stop(); }
    }
}
