using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The ready page's settings (MenuVideoConfig, on with the remote quality and speed switches) as an account that
    // is not a member: the chosen speed reaches the dance, a members-only quality is refused.
    public class DanceSettingsTests
    {
        // Opens the settings from the ready page and closes the decode warning it shows first: one ok closes only the
        // warning, the settings' focus stays on the quality entry of its menu.
        static void OpenSettings(GameRun run)
        {
            run.Keys("left ok");
            run.Until(() => Open<MenuVideoConfig>() && Open<MenuPopupBox>(), 5, "settings and the decode warning");
            run.Keys("ok");
            Assert.False(Open<MenuPopupBox>());
            Assert.Contains("leftMenu/btnQuality/focus", run.Dump());
        }

        [Fact]
        public void ChosenSpeedShowsOnTheReadyPageAndTheDancePlaysTheStandardVideoAtIt()
        {
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.AtReadyPage(account: true);
            OpenSettings(run);
            run.Keys("down right down ok ok ok back back");   // speed, 1.25倍, ok its warning, choose it, leave
            run.Until(() => !Open<MenuVideoConfig>(), 2, "settings closed");
            Assert.Contains("danceDetail/speed: 1.25倍", run.Dump());

            run.Keys("right ok");                             // start
            run.Until(() => Open<MenuIdentifyingPlayer>(), 30, "identify page");
            run.Keys("ok ok");                                // the teaching page, then the next button
            run.Until(() => Open<MenuInGame>(), 30, "in game");
            Assert.Equal(GameManager.m_DanceSelect.mv2kUrl, ImiMediaView.Instance.cacheUrl);
            var game = GameManager.UIMgr.Get<MenuInGame>().classicInGame;
            int Left() => int.Parse(game.timerMinute.text) * 60 + int.Parse(game.timeSecond.text);
            run.Until(() => GameManager.VideoMgr.Time > 1, 30, "the video playing");
            int before = Left();
            run.Player.Seconds(8);
            Assert.InRange(before - Left(), 9, 11);           // 8 s at 1.25 times
        }

        [Fact]
        public void ConfirmingTheSpeedWarningChoosesTheSpeed()
        {
            using var run = new GameRun();
            run.AtReadyPage(account: true);
            OpenSettings(run);
            run.Keys("down right down ok ok back back");       // speed, 1.25倍, ok its warning, leave
            run.Until(() => !Open<MenuVideoConfig>(), 2, "settings closed");
            Assert.Contains("danceDetail/speed: 1.25倍", run.Dump());
        }

        [Fact]
        public void MembersOnlyQualityIsRefused()
        {
            using var run = new GameRun();
            run.AtReadyPage(account: true);
            OpenSettings(run);
            run.Keys("ok ok right ok");                       // quality, hard decode rows, 高清
            Assert.Contains("lbContent: 抱歉，您还不是会员，该画质需要会员权限才能设置", run.Dump());
            run.Keys("ok");
            Assert.False(Open<MenuPopupBox>());
            Assert.True(Open<MenuVideoConfig>());
            string dump = run.Dump();
            Assert.Contains("hard/hd/focus", dump);
            Assert.Contains("hard/standard/chosen", dump);
            Assert.DoesNotContain("hard/hd/chosen", dump);

            run.Keys("back back back");
            run.Until(() => !Open<MenuVideoConfig>(), 2, "settings closed");
            Assert.Contains("danceDetail/quality: 标清", run.Dump());
            Assert.Equal(VideoQuality.Fast, GameManager.Ins.VideoQualityClassic);
        }
    }
}
