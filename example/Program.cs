// The host: builds the scene, runs the frames at 20 per second and reads typed commands from stdin.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        string server = "127.0.0.1", dir = "save";
        int port = 7868, httpPort = 8080;
        // Arguments are read as flag and value pairs. An unknown flag is skipped together with its
        // value, and a last flag with no value is ignored. A port that is not a number makes
        // int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--server": server = args[i + 1]; break;
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--http-port": httpPort = int.Parse(args[i + 1]); break;
                case "--save": dir = args[i + 1]; break;
            }
        }
        GameHost host = GameHost.Build(server, port, httpPort, dir);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        // The reader blocks on stdin so the frame loop never waits for input. At end of input it
        // queues "quit" so the loop still shuts down.
        Thread reader = new Thread(() =>
        {
            string l;
            while ((l = Console.ReadLine()) != null) lines.Add(l);
            lines.Add("quit");
        });
        // As a background thread, a ReadLine that is still blocked does not keep the process alive
        // after Main returns.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        while (true)
        {
            string line;
            while (lines.TryTake(out line))
            {
                if (line.Trim() == "quit")
                {
                    host.Game.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
                    Global.mInterClient.Close();
                    return;
                }
                Console.Write(host.Run(line));
            }
            Host.Frame();
            frames++;
            // Frames are paced against the start time rather than the last frame, so late frames
            // catch up. Frame 10 is due at 500 ms: if 470 ms have passed the loop sleeps 30 ms,
            // and at 520 ms it does not sleep.
            long due = frames * 50 - clock.ElapsedMilliseconds;
            if (due > 0) Thread.Sleep((int)due);
        }
    }
}
