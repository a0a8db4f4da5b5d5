using System;
using System.IO;
using System.Runtime.InteropServices;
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
            typeof(GameProcessMgr).GetField("OnGameFinished", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and no account logged in yet (LoginUI keeps its one instance in a private static).
            typeof(LoginUI).GetField("ins", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and no console yet (it hooks itself to the first ShowConsole only).
            typeof(ConsoleDisplay).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // ...and no dance remembered by the classic library (it keeps the one last entered in statics).
            typeof(MenuDanceLibrary<MenuClassicDance>).GetField("lastTagNo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(MenuDanceLibrary<MenuClassicDance>).GetField("lastDanceIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
            // ...and no dance chosen or fetched yet (the dance scene's screens read these statics).
            GameManager.m_DanceSelect = new DanceStaticConfig();
            GameManager.m_BodyData = GameManager.m_EventData = null;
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

        /// <summary>Starts the game and goes to the classic library, as a guest or with the WeChat login.</summary>
        public GameRun AtClassicLibrary(bool account)
        {
            if (account) LoggedIn();
            else
            {
                AtLoginPage();
                Keys("right ok");                             // guest
                Until(() => Open<MenuMainPage>(), 30, "main menu");
            }
            Keys("ok");
            Until(() => Open<MenuClassicDance>(), 30, "classic library");
            return this;
        }

        /// <summary>The ready page of the library's first dance (舞动青春, free), as a guest or with the WeChat login.</summary>
        public GameRun AtReadyPage(bool account = false)
        {
            AtClassicLibrary(account);
            Keys("ok ok");                                    // the tile's menu, then enter
            Until(() => Open<MenuReadyPage>(), 30, "ready page");
            return this;
        }

        /// <summary>From the library, plays the dance under the focus to the settlement.</summary>
        public void DanceToTheSettlement()
        {
            Keys("ok ok");
            Until(() => Open<MenuReadyPage>(), 30, "ready page");
            StartToTheSettlement();
        }

        /// <summary>From the ready page with the device connected: start, the first-time teaching page if it shows, the
        /// identify page's next button, then the dance to the settlement.</summary>
        public void StartToTheSettlement()
        {
            Keys("ok");
            Until(() => Open<MenuIdentifyingPlayer>(), 30, "identify page");
            if (Open<MenuTeaching>()) Press("ok");
            Press("ok");
            Until(() => Open<MenuInGame>(), 30, "in game");
            Until(() => Open<MenuSettlement>(), 90, "settlement");
        }

        /// <summary>From the settlement, once it takes keys (the ranking updated), back to the library.</summary>
        public void BackToTheLibrary()
        {
            Until(() => GameManager.UIMgr.Get<MenuSettlement>().m_Settlement.IsUpdatedRank, 10, "ranking updated");
            Press("ok");
            Until(() => Open<MenuClassicDance>(), 30, "library again");
        }

        readonly System.Collections.Generic.List<(string name, string value)> settings = new System.Collections.Generic.List<(string, string)>();

        /// <summary>Sets a stand-in's setting (an environment variable) for this run; Dispose puts it back.</summary>
        public GameRun Set(string name, string value)
        {
            settings.Add((name, Environment.GetEnvironmentVariable(name)));
            Environment.SetEnvironmentVariable(name, value);
            return this;
        }

        // The native phone-controller library reads its settings with getenv (again whenever they change); the managed
        // Environment.SetEnvironmentVariable does not reach getenv, so the process environment is set directly.
        [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
        [DllImport("libc")] static extern int unsetenv(string name);
        [DllImport("libc")] static extern IntPtr getenv(string name);
        static readonly string[] SkeletonSettings = { "SKELETON_FRAMES", "SKELETON_SECOND_DANCER" };
        string[] savedSkeleton;

        /// <summary>Points the phone controller at the sample skeleton recording, with the same dancer again shifted
        /// secondDancer pixels to the right if given.</summary>
        public void UseSampleSkeleton(string secondDancer = null) => UseSkeleton(Path.GetFullPath("stubs/native/sample-frames.txt"), secondDancer);

        /// <summary>Points the phone controller (and the Kinect stand-in, which plays through it) at a
        /// skeleton recording; Dispose puts the settings back.</summary>
        public void UseSkeleton(string frames, string secondDancer = null)
        {
            savedSkeleton ??= Array.ConvertAll(SkeletonSettings, name => Marshal.PtrToStringUTF8(getenv(name)));
            SetOrUnset(SkeletonSettings[0], frames);
            SetOrUnset(SkeletonSettings[1], secondDancer);
        }

        static void SetOrUnset(string name, string value)
        {
            if (value == null) unsetenv(name); else setenv(name, value, 1);
        }

        public string Dump() => ScreenDump.Dump();

        public void Dispose()
        {
            if (savedSkeleton != null) for (int i = 0; i < SkeletonSettings.Length; i++) SetOrUnset(SkeletonSettings[i], savedSkeleton[i]);
            EngineHost.Reset();
            UnityWebRequest.ServerOverride = null;
            Server.Stop();
            settings.Reverse();
            foreach (var (name, value) in settings) Environment.SetEnvironmentVariable(name, value);
        }
    }
}
