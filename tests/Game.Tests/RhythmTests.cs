using System;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The rhythm (AR) stage, as the main menu opens it when the launch scene switches AR on (GlobalGameConfig.IsOpenArMode,
    // off in this build's launch scene): account login loads the AR library -> Up on the main menu -> AR identify page ->
    // the one-player rhythm screen, its points judged by the hands of the phone skeleton -> result -> back to the menu.
    public class RhythmTests
    {
        static bool seen;   // someone was seen during the round

        static GameRun PlayARoundToTheResult()
        {
            var run = new GameRun();
            run.UseSampleSkeleton();
            run.Start();
            run.Until(() => GlobalGameConfig.Ins != null, 10, "launch config");
            GlobalGameConfig.Ins.IsOpenArMode = true;
            run.Player.Seconds(2);
            run.Press("ok");                                   // agree
            run.Until(() => Open<MenuFirstScene>(), 30, "login page");
            run.Player.Seconds(1);
            run.Press("ok");                                   // WeChat login: the stand-in answers the QR at once
            run.Until(() => Open<MenuMainPage>() && Open<MenuGetCoupon>(), 60, "main menu with the new player's coupon");
            run.Press("ok");                                   // closes the coupon
            run.Player.Seconds(1);
            run.Press("up");                                   // the AR button
            run.Until(() => Open<MenuInterLockingIdentify>(), 30, "AR identify page");
            run.Press("ok");                                   // the first-time teaching page
            run.Player.Seconds(1);
            run.Press("ok");                                   // start
            run.Until(() => Open<MenuInterLockingPlayer>(), 10, "rhythm screen");
            seen = false;
            run.Until(() => { seen |= IMIPlayerManager.Instance.GetMainPlayerId() > 0; return Open<MenuInterLockingResult>(); }, 60, "result");
            return run;
        }

        [Fact]
        public void LoggedInPlayerPlaysARhythmRoundToTheResultAndBack()
        {
            using var run = PlayARoundToTheResult();
            Assert.Equal(1, run.Server.Hits("dance/ar/detail"));
            var marks = InterlockingMgr.Ins.GetData(0);           // a miss is judged PoorJudge, which no counter keeps
            int hits = marks.m_FrequencyPerfect + marks.m_FrequencyGood;
            Assert.True(marks.m_totalTimes > hits, "no point was missed");
            // The hands hit only while someone is seen.
            Assert.Equal(seen, hits > 0);
            run.Until(() => run.Dump().Contains("lb_score: " + InterlockingMgr.Ins.GetScore(0)), 10, "the score shown");
            run.Player.Seconds(1);                             // the button takes clicks after 1 s
            run.Press("ok");
            run.Until(() => Open<MenuMainPage>(), 3, "main menu again");
        }

        [Fact]
        public void TheResultGoesBackByItselfAfterItsCountdown()
        {
            using var run = PlayARoundToTheResult();
            run.Until(() => run.Dump().Contains("m_CountDown: 5"), 1, "the countdown");
            run.Player.Seconds(4);
            Assert.True(Open<MenuInterLockingResult>());
            run.Until(() => Open<MenuMainPage>(), 5, "main menu again");
        }
    }
}
