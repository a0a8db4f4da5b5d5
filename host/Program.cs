// The start: does the Unity player's part. Sets the data folder, registers the scene builders,
// loads the launch scene (or the scene named on the command line) and runs the frame loop, taking
// remote-control, key and mouse-button presses from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Player.Setup(Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Player.RepoRoot(), "data"));
            // The game's server stand-in runs in-process unless GAME_SERVER already names one.
            var server = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")) ? GameServer.Start() : null;
            if (server != null) UnityEngine.Networking.UnityWebRequest.ServerOverride = server.Url;
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            var clock = Stopwatch.StartNew();
            long frames = 0;
            var player = new Player(() =>
            {
                frames++;
                var ahead = frames * EngineHost.FrameTime * 1000 - clock.ElapsedMilliseconds;
                if (ahead > 0) Thread.Sleep((int)ahead);
            });
            player.Start(args.Length > 0 ? args[0] : Scenes.Launch);
            while (!EngineHost.QuitRequested)
            {
                if (lines.TryTake(out var cmd, (int)(EngineHost.FrameTime * 1000)))
                {
                    if (!player.Command(cmd, Console.Out)) break;
                }
                else if (lines.IsCompleted) break;
                else player.Frames(1);
            }
            if (!EngineHost.QuitRequested) EngineHost.Quit();
            server?.Stop();
            return 0;
        }
    }
}
