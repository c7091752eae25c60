// Test helper: the scene example/ builds, run against the stand-in server in-process with a script.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

public sealed class GameScene : IDisposable
{
    public readonly GameServer Server;
    public readonly GameHost Game;
    /// <summary>Every Global.Alert text, in order.</summary>
    public readonly List<string> Alerts = new List<string>();

    /// <summary>
    /// Starts the server with the script (null: stubs/GameServer/sample.script) and builds the scene,
    /// its downloads and settings in saveDir (null: a new folder).
    /// </summary>
    public GameScene(string script = null, string saveDir = null)
    {
        Host.Reset();
        // The game's own singletons hold objects of the last scene.
        foreach (var f in new[] { (typeof(ZalvaNo.Engine), "the_engine"), (typeof(ZalvaNo.MsgDispatch), "_instance"),
                                  (typeof(ZalvaNo.Loader), "the_instance"), (typeof(AFUIManager), "instance") })
            f.Item1.GetField(f.Item2, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        string repo = Repo();
        Server = GameServer.FromScript(script ?? File.ReadAllText(Path.Combine(repo, "stubs/GameServer/sample.script")));
        Server.Root = Path.Combine(repo, "stubs/GameServer/root");
        OnFreePort(port => { Server.Stop(); Server.HttpPort = port; Server.Start(); });
        Game = GameHost.Build("127.0.0.1", Server.Port, Server.HttpPort, saveDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        ZalvaNo.MsgDispatch.AddListener(32834, msg => Alerts.Add((string)msg));
    }

    /// <summary>Runs frames until done() holds; false if it does not within the frames.</summary>
    public bool Until(Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames; i++)
        {
            if (done()) return true;
            Host.Frame();
            Thread.Sleep(10);
        }
        return done();
    }

    /// <summary>Runs a typed command (open, click, type, show, wait) and returns what it prints.</summary>
    public string Do(string command)
    {
        return Game.Run(command);
    }

    /// <summary>Runs frames until `show` prints the text.</summary>
    public bool Shows(string text, int frames = 300)
    {
        return Until(() => Do("show").Contains(text), frames);
    }

    /// <summary>Runs frames until the server has printed a line starting with the text (e.g. "recv 13056 i:1").</summary>
    public bool ServerGot(string line, int frames = 300)
    {
        return Until(() => { lock (Server.Log) return Server.Log.Exists(l => l.StartsWith(line)); }, frames);
    }

    public void Dispose()
    {
        if (Global.mInterClient != null) Global.mInterClient.Close();
        Server.Stop();
        Host.Reset();
    }

    public static string Repo()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "Game.sln"))) d = d.Parent;
        return d.FullName;
    }

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs start with a free port, and again with another while the port was taken before start bound it.</summary>
    public static void OnFreePort(Action<int> start)
    {
        for (int tries = 1; ; tries++)
        {
            try { start(FreePort()); return; }
            catch (HttpListenerException) when (tries < 5) { }
        }
    }
}
