using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A run of the game as the host joins it: fresh data folder, the server stand-in in-process,
    /// the host's scene builders, frames run as fast as they go.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly GameServer Server;
        public readonly Player Player = new Player();
        public readonly string DataFolder;
        readonly string skeletonFrames = Environment.GetEnvironmentVariable("SKELETON_FRAMES");

        public GameRun(string dataFolder = null)
        {
            EngineHost.Reset();
            // A fresh process has fresh screen and round managers: none listed, no layer raised.
            GameManager.UIMgr = new GameUIMgr();
            GameManager.ProcessMgr = new GameProcessMgr();
            typeof(GameProcessMgr).GetField("OnGameFinished", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and no account logged in yet (LoginUI keeps its one instance in a private static).
            typeof(LoginUI).GetField("ins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and no console yet (it hooks itself to the first ShowConsole only).
            typeof(ConsoleDisplay).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and the classic library opens on its first tag, not on the one of a dance entered before.
            typeof(MenuDanceLibrary<MenuClassicDance>).GetField("lastTagNo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Server = GameServer.Start();
            Server.Log = _ => { };
            UnityWebRequest.ServerOverride = Server.Url;
            // The repository (Resources/) is found from the working folder, which is the build output's when
            // the tests build outside the repository (--artifacts-path).
            Directory.SetCurrentDirectory(RepoDir());
            Player.Setup(DataFolder);
        }

        public static string RepoDir([System.Runtime.CompilerServices.CallerFilePath] string file = null) =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

        public GameRun Start(string scene = Scenes.Launch) { Player.Start(scene); return this; }

        /// <summary>Runs frames until the condition holds; fails after the given game seconds.</summary>
        public void Until(Func<bool> condition, float seconds = 20f, string what = null)
        {
            for (int frames = (int)(seconds / EngineHost.FrameTime); frames > 0; frames--)
            {
                if (condition()) return;
                Player.Frames(1);
                if (!condition()) System.Threading.Thread.Sleep(1);
            }
            Assert.True(condition(), "timed out waiting for " + (what ?? "condition") + "\n" + ScreenDump.Dump());
        }

        public void Press(string key) => Player.Press(key);

        /// <summary>Presses the keys of a space-separated list in turn.</summary>
        public void Keys(string keys)
        {
            foreach (var key in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Press(key);
        }

        /// <summary>True while the screen of that type is listed and shown.</summary>
        public static bool Open<T>() where T : BaseUI
        {
            var ui = GameManager.UIMgr.Get<T>();
            return ui != null && ui.isActiveAndEnabled;
        }

        /// <summary>Starts the game, accepts the agreement and waits on the login page until it takes keys.</summary>
        public GameRun AtLoginPage()
        {
            Start();
            Player.Seconds(2);
            Press("ok"); // the agreement panel's default button agrees
            Until(() => Open<MenuFirstScene>(), 30, "login page");
            Player.Seconds(1);
            return this;
        }

        static readonly System.Reflection.FieldInfo gettingCoupon =
            typeof(MenuMainPage).GetField("isGettingCoupon", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        /// <summary>Logs in by WeChat (the stand-in answers the QR at once); waits on the main menu until it takes keys: a new
        /// player who is not a member is offered a coupon first.</summary>
        public GameRun LogIn()
        {
            AtLoginPage();
            Press("ok");
            Until(() => Open<MenuMainPage>() && !(bool)gettingCoupon.GetValue(GameManager.UIMgr.Get<MenuMainPage>()), 60, "main menu");
            return this;
        }

        /// <summary>Logged in on the main menu, the coupon pop-up closed.</summary>
        public GameRun LoggedIn()
        {
            LogIn();
            if (!Open<MenuGetCoupon>()) return this;
            Press("ok");
            Until(() => !Open<MenuGetCoupon>(), 5, "coupon closed");
            return this;
        }

        /// <summary>Logs in by WeChat (the stand-in's account is not a member) and opens the free first dance's ready page.</summary>
        public GameRun AccountAtReadyPage() => LoggedIn().FirstDanceReadyPage();

        /// <summary>Plays as a guest up to the ready page of the library's first dance (舞动青春, free).</summary>
        public GameRun AtReadyPage()
        {
            AtLoginPage();
            Keys("right ok");                             // guest
            Until(() => Open<MenuMainPage>(), 30, "main menu");
            return FirstDanceReadyPage();
        }

        GameRun FirstDanceReadyPage()
        {
            Keys("ok");
            Until(() => Open<MenuClassicDance>(), 30, "classic library");
            Keys("ok ok");                                // the first tile: its menu, then enter
            Until(() => Open<MenuReadyPage>(), 30, "ready page");
            return this;
        }

        /// <summary>From the ready page with the device connected: start, identify, dance to the settlement.</summary>
        public void DanceToSettlement()
        {
            Keys("ok");
            Until(() => Open<MenuIdentifyingPlayer>(), 30, "identify page");
            Keys("ok ok");                                // the first-time teaching page, then the next button
            Until(() => Open<MenuInGame>(), 30, "in game");
            Until(() => Open<MenuSettlement>(), 60, "settlement");
        }

        readonly System.Collections.Generic.List<(string name, string value)> settings = new System.Collections.Generic.List<(string, string)>();

        /// <summary>Sets a stand-in's setting (an environment variable) for this run; Dispose puts it back.</summary>
        public GameRun Set(string name, string value)
        {
            settings.Add((name, Environment.GetEnvironmentVariable(name)));
            Environment.SetEnvironmentVariable(name, value);
            return this;
        }

        // The native phone-controller library reads SKELETON_FRAMES with getenv once, when it first loads; the managed
        // Environment.SetEnvironmentVariable does not reach getenv, so the process environment is set directly. If an
        // earlier test already loaded the library, nobody is seen and every mark is judged a miss.
        [System.Runtime.InteropServices.DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

        /// <summary>Points the phone controller and the Kinect stand-in (it reads the setting when its scene starts,
        /// put back at the end of the run) at the sample skeleton recording.</summary>
        public void UseSampleSkeleton()
        {
            setenv("SKELETON_FRAMES", Path.GetFullPath("stubs/native/sample-frames.txt"), 1);
            Environment.SetEnvironmentVariable("SKELETON_FRAMES", Path.GetFullPath("stubs/native/sample-frames.txt"));
        }

        public string Dump() => ScreenDump.Dump();

        public void Dispose()
        {
            EngineHost.Reset();
            Environment.SetEnvironmentVariable("SKELETON_FRAMES", skeletonFrames);
            UnityWebRequest.ServerOverride = null;
            Server.Stop();
            settings.Reverse();
            foreach (var (name, value) in settings) Environment.SetEnvironmentVariable(name, value);
        }
    }
}
