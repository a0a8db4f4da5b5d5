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

        public GameRun(string dataFolder = null)
        {
            EngineHost.Reset();
            // A fresh process has fresh screen and round managers: none listed, no layer raised.
            GameManager.UIMgr = new GameUIMgr();
            GameManager.ProcessMgr = new GameProcessMgr();
            // ...and no account logged in yet (LoginUI keeps its one instance in a private static).
            typeof(LoginUI).GetField("ins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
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

        static string RepoDir([System.Runtime.CompilerServices.CallerFilePath] string file = null) =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", ".."));

        public GameRun Start() { Player.Start(); return this; }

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

        /// <summary>Logs in with WeChat (the server stand-in answers the QR at once) and waits on the main menu until it
        /// takes keys: a non-member is offered a coupon first.</summary>
        public GameRun LoggedIn()
        {
            AtLoginPage();
            Press("ok");
            Until(() => Open<MenuMainPage>(), 60, "main menu");
            Player.Seconds(1);
            Until(() => !(bool)gettingCoupon.GetValue(GameManager.UIMgr.Get<MenuMainPage>()), 10, "coupon answer");
            return this;
        }

        // The native phone-controller library reads SKELETON_FRAMES with getenv once, when it first loads; the managed
        // Environment.SetEnvironmentVariable does not reach getenv, so the process environment is set directly. If an
        // earlier test already loaded the library, nobody is seen and every mark is judged a miss.
        [System.Runtime.InteropServices.DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

        /// <summary>Points the phone controller at the sample skeleton recording.</summary>
        public void UseSampleSkeleton() => setenv("SKELETON_FRAMES", Path.GetFullPath("stubs/native/sample-frames.txt"), 1);

        public string Dump() => ScreenDump.Dump();

        public void Dispose()
        {
            EngineHost.Reset();
            UnityWebRequest.ServerOverride = null;
            Server.Stop();
        }
    }
}
