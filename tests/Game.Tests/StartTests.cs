/*
 * Starts the game from nothing and checks the launch: the agreement panel on GlobalGameConfig, the
 * login screen MenuFirstScene, QR and stored logins, and a stopped server. State carries from
 * start to start through PlayerPrefs: the agreement key and the two tokens decide whether the
 * agreement shows and whether the login screen offers a stored login. One test reuses a data
 * directory across two runs so the second sees the first one's values, and others seed PlayerPrefs
 * or the server's seed file before Start.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start: launch and config, the user agreement, the account login, and a second start.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// The panel lives under GlobalGameConfig's object, so it can be found only once
        /// GlobalGameConfig.Ins is set; every wait below tests Ins first.
        /// </summary>
        static GameObject AgreementPanel => GlobalGameConfig.Ins.transform.Find("LaunchUserProtocol").gameObject;

        static MenuFirstScene First => GameManager.UIMgr.Get<MenuFirstScene>();

        /// <summary>
        /// A child under an inactive parent counts as hidden, as does a missing child or a null
        /// screen.
        /// </summary>
        static bool Shown(BaseUI ui, string path)
        {
            var t = ui == null ? null : ui.transform.Find(path);
            return t != null && t.gameObject.activeInHierarchy;
        }

        static void Agree(GameRun run)
        {
            run.Until(() => GlobalGameConfig.Ins != null && AgreementPanel.activeSelf, 10, "agreement panel");
            // ok on the panel's default button agrees.
            run.Press("ok");
        }

        [Fact]
        public void FirstStart_AgreementThenLoginScreenOnItsDefaultButton()
        {
            using var run = new GameRun().Start();
            Agree(run);
            // Agreeing stores HasReadProtocolKey.
            Assert.True(PlayerPrefs.HasKey(MenuUserProtocol.HasReadProtocolKey));
            run.Until(() => First != null, 20, "login screen");

            Assert.False(AgreementPanel.activeSelf);
            Assert.Equal(3, GlobalGameConfig.Ins.remoteConfig.giveVipday);          // the server's config.json
            // First start: focus on the start button, the guest button shown, and the start button
            // labelled as the WeChat login.
            Assert.True(Shown(First, "btnStart/focus"));
            Assert.True(Shown(First, "btnGuest"));
            Assert.Contains("btnStart/lb: 微信登录", run.Dump());
        }

        [Fact]
        public void Launch_WithoutServer_ReadsTheLocalConfig()
        {
            using var run = new GameRun();
            // Every request goes to port 9 on loopback, so the config fetches fail and the launch
            // uses its local config: giveVipday is 0 there, against 3 from the server.
            UnityWebRequest.ServerOverride = "http://127.0.0.1:9";
            run.Start();
            Agree(run);
            run.Until(() => First != null, 30, "login screen");
            Assert.Equal(0, GlobalGameConfig.Ins.remoteConfig.giveVipday);          // Resources/LuaTable/config
        }

        [Theory]
        [InlineData("right ok")]                    // the panel's own Disagree
        [InlineData("right right ok left ok")]      // Disagree on the agreement page it opens
        public void Disagreeing_Quits(string keys)
        {
            using var run = new GameRun().Start();
            run.Until(() => GlobalGameConfig.Ins != null && AgreementPanel.activeSelf, 10, "agreement panel");
            // Keys go one at a time with two frames each, so the panel and the page it opens can
            // react before the next key.
            foreach (var key in keys.Split(' '))
            {
                run.Press(key);
                run.Player.Frames(2);
            }
            Assert.True(EngineHost.QuitRequested);
            // Disagreeing stores no agreement key.
            Assert.False(PlayerPrefs.HasKey(MenuUserProtocol.HasReadProtocolKey));
        }

        [Fact]
        public void ReadingTheAgreement_AgreeOnItsPage_LetsTheLaunchGoOn()
        {
            using var run = new GameRun().Start();
            run.Until(() => GlobalGameConfig.Ins != null && AgreementPanel.activeSelf, 10, "agreement panel");
            // Right twice reaches the button that opens the agreement page, and ok on that page
            // agrees.
            run.Press("right");
            run.Press("right");
            run.Press("ok");
            run.Until(() => GameManager.UIMgr.Get<MenuUserProtocol>() != null, 5, "agreement page");
            run.Press("ok");
            run.Until(() => First != null, 20, "login screen");
            Assert.True(PlayerPrefs.HasKey(MenuUserProtocol.HasReadProtocolKey));
            // Agreeing on the page also closes it.
            Assert.Null(GameManager.UIMgr.Get<MenuUserProtocol>());
        }

        [Theory]
        [InlineData("ok")]          // start
        [InlineData("right ok")]    // guest
        public void LoginBeforeAgreeing_ShowsTheReadTipAndFocusesTheAgreement(string keys)
        {
            using var run = new GameRun().Start();
            Agree(run);
            run.Until(() => First != null, 20, "login screen");
            // The login screen as it stands while the agreement is not accepted.
            GlobalGameConfig.Ins.HasReadProtocol = false;
            First.CheckTreaty();
            run.Player.Frames(2);

            foreach (var key in keys.Split(' ')) run.Press(key);
            // Start and guest are both refused: the tip and the focus move to the agreement line,
            // no login page opens, and the mode stays None.
            Assert.True(Shown(First, "treaty/readTip"));
            Assert.True(Shown(First, "treaty/focus"));
            Assert.False(Shown(First, "btnStart/focus"));
            Assert.Null(GameManager.UIMgr.Get<MenuLoginPage>());
            Assert.Equal(LoginMode.None, GameManager.Ins.CurLoginMode);

            run.Press("ok");                                    // the agreement page
            run.Until(() => GameManager.UIMgr.Get<MenuUserProtocol>() != null, 5, "agreement page");
            run.Press("ok");                                    // agree
            run.Until(() => GameManager.UIMgr.Get<MenuUserProtocol>() == null, 5, "agreement page closed");
            Assert.True(Shown(First, "treaty/hasRead"));
            Assert.False(Shown(First, "treaty/readTip"));
            Assert.True(Shown(First, "btnStart/focus"));

            // Once agreed, ok on start either opens the QR page or, with a stored login, is
            // already logged in.
            run.Press("ok");
            run.Until(() => GameManager.UIMgr.Get<MenuLoginPage>() != null || LoginUI.Ins.IsLogined, 10, "login");
        }

        static void LogIn(GameRun run)
        {
            run.Until(() => First != null, 20, "login screen");
            run.Player.Frames(10);
            run.Press("ok");
        }

        [Fact]
        public void AccountLogin_QrTokensSaved_MainMenuWithTheAccountsData()
        {
            using var run = new GameRun().Start();
            Agree(run);
            LogIn(run);
            // The QR page, then the loading page for today's challenges, then the menu; each wait
            // starts only after the one before it ends.
            run.Until(() => GameManager.UIMgr.Get<MenuLoginPage>() != null, 5, "QR login page");
            run.Until(() => GameManager.UIMgr.Get<MenuTodayChallenges>() != null, 10, "today's data loading");
            run.Until(() => GameManager.UIMgr.Get<MenuMainPage>() != null, 30, "main menu");

            // One QR fetch, and both tokens stored with their at- and rt- prefixes.
            Assert.Equal(1, run.Server.Hits("/getMxQrImg"));
            Assert.StartsWith("at-", PlayerPrefs.GetString("tokenAccess"));
            Assert.StartsWith("rt-", PlayerPrefs.GetString("tokenRefresh"));
            Assert.Equal(LoginMode.WeiXin, GameManager.Ins.CurLoginMode);
            Assert.Equal("S_InMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal("舞者小明", GameManager.Ins.AccountMgr.userData.nickName);
            Assert.Equal("舞者小明", PlayerPrefs.GetString("playerName"));
            Assert.NotNull(GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList);
            Assert.NotEmpty(GameManager.StaticDataMgr.ClassicMainTagList);
            // The login page and the loading page are both closed once the menu shows.
            Assert.Null(GameManager.UIMgr.Get<MenuLoginPage>());
            Assert.Null(GameManager.UIMgr.Get<MenuTodayChallenges>());
        }

        [Fact]
        public void SecondStart_NoAgreement_StoredLoginLayout_LogsInWithoutTheQr()
        {
            // One directory for both runs, so the second start sees the first one's agreement and
            // tokens.
            var data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            using (var first = new GameRun(data).Start())
            {
                Agree(first);
                LogIn(first);
                first.Until(() => GameManager.UIMgr.Get<MenuMainPage>() != null, 40, "main menu");
            }

            using var run = new GameRun(data).Start();
            bool agreementShown = false;
            // The flag is ORed in on every poll, so a panel seen on any polled frame is caught.
            run.Until(() => { agreementShown |= GlobalGameConfig.Ins != null && AgreementPanel.activeSelf; return First != null; }, 20, "login screen");
            Assert.False(agreementShown);
            // Stored-login layout: no agreement line, no guest button, the start button relabelled
            // and centred at x 0.
            Assert.False(Shown(First, "treaty"));
            Assert.False(Shown(First, "btnGuest"));
            Assert.Contains("btnStart/lb: 登录", run.Dump());
            Assert.Equal(0f, First.transform.Find("btnStart").localPosition.x);

            bool qrShown = false;
            run.Player.Frames(10);
            run.Press("ok");
            // Same pattern as the agreement check: a QR page seen on any poll fails the test.
            run.Until(() => { qrShown |= GameManager.UIMgr.Get<MenuLoginPage>() != null; return GameManager.UIMgr.Get<MenuMainPage>() != null; }, 30, "main menu");
            Assert.False(qrShown);
            // Exactly one token refresh and no QR fetch.
            Assert.Equal(1, run.Server.Hits("/oauth/wx/refreshToken"));
            Assert.Equal(0, run.Server.Hits("/getMxQrImg"));
        }

        [Fact]
        public void StoppedServer_ShowsTheBulletin_BackRightOkQuits()
        {
            // A copy of the seed with isStopServer set to -1 is passed through SERVER_SEED while
            // the GameRun is built; the variable is cleared in finally so later runs get the
            // normal seed.
            string seed = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(seed, File.ReadAllText(Path.Combine(GameRun.RepoDir(), "stubs", "GameServer", "seed.json"))
                .Replace("\"isStopServer\": \"0\"", "\"isStopServer\": \"-1\""));
            Environment.SetEnvironmentVariable("SERVER_SEED", seed);
            GameRun started;
            try { started = new GameRun(); }
            finally { Environment.SetEnvironmentVariable("SERVER_SEED", null); }
            using var run = started.Start();
            Agree(run);
            run.Until(() => run.Dump().Contains("ServerBulletin/root/label: 服务器维护公告"), 20, "bulletin");
            // Back on the bulletin opens the quit dialog, and right ok then quits.
            run.Keys("back");
            run.Until(() => run.Dump().Contains("popupRoot/lbContent: 是否退出应用？"), 5, "quit dialog");
            run.Keys("right ok");
            run.Until(() => EngineHost.QuitRequested, 5, "quit");
            // The login screen never opened.
            Assert.Null(First);
        }

        [Fact]
        public void OneStoredToken_IsNoStoredLogin()
        {
            using var run = new GameRun();
            // The agreement is marked read but only the access token is stored, so the start shows
            // the first-start layout, with the guest button and the WeChat label.
            PlayerPrefs.SetInt(MenuUserProtocol.HasReadProtocolKey, 1);
            PlayerPrefs.SetString("tokenAccess", "at-old");
            PlayerPrefs.Save();
            run.Start();
            run.Until(() => First != null, 20, "login screen");
            Assert.True(Shown(First, "btnGuest"));
            Assert.Contains("btnStart/lb: 微信登录", run.Dump());
        }
    }
}
