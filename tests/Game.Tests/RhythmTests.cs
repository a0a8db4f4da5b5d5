using System.Text.RegularExpressions;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The rhythm (AR) stage, as the launch scene switches it on: account login loads the AR library -> Up on the main menu's
    // top row -> AR identify page -> the rhythm screen, its points judged by the hands of the phone skeleton -> result -> menu.
    public class RhythmTests
    {
        /// <summary>Logged in, nobody in front of the camera: Up twice on the main menu; as the AR page's teaching page opens, the
        /// sample dancer (and the second one, if given) steps in, so the recording runs the same against the round every
        /// time; the teaching page closed.</summary>
        static GameRun AtArPage(bool dancer = true, string secondDancer = null)
        {
            var run = new GameRun();
            run.UseSkeleton(null);
            run.LoggedIn();
            run.Keys("up up");
            run.Until(() => Open<MenuInterLockingIdentify>() && Open<MenuTeaching>(), 30, "AR page with its teaching page");
            if (dancer) run.UseSampleSkeleton(secondDancer);
            run.Press("ok");
            run.Player.Seconds(1);
            return run;
        }

        /// <summary>Start on the AR page, the round played to its result (or the two players' ranking).</summary>
        static void StartToTheResult(GameRun run)
        {
            run.Press("ok");
            run.Until(() => Open<MenuInterLockingPlayer>() || Open<MenuInterLockingPlayerDuos>(), 10, "rhythm screen");
            run.Until(() => Open<MenuInterLockingResult>() || Open<MenuInterLockingRanking>(), 60, "result");
        }

        /// <summary>Waits for the result's panel to roll up to its score, then checks its lit stars follow the score.</summary>
        static void ShowsScoreAndStars(GameRun run, string panel, int score)
        {
            run.Until(() => run.Dump().Contains(panel + "/ScoreRoot/lb_score: " + score), 3, "the score shown");
            run.Player.Seconds(1);
            string dump = run.Dump();
            int stars = GameManager.Ins.GetScoreToStar(score, GameMode.RhythmMode);
            Assert.Equal(stars, Stars(dump, panel, "m_Light"));
            Assert.Equal(5 - stars, Stars(dump, panel, "m_Dark"));
        }

        static int Stars(string dump, string panel, string kind) => Regex.Matches(dump, panel + @"/star\d/" + kind + ":").Count;

        [Fact]
        public void LockedDifficultyIsRefusedAndTheFirstPlaysToAScoredResultKeptAsTheHighest()
        {
            using var run = AtArPage();
            run.Keys("left ok");                               // difficulty 2
            Assert.Contains("lbDiffLock: 难度1达到2", run.Dump());
            run.Keys("right ok");                              // start is refused
            Assert.False(Open<MenuInterLockingPlayer>());
            run.Keys("left ok ok ok right");                   // difficulties 3, 4, back to 1, then start
            StartToTheResult(run);
            Assert.Equal(1, run.Server.Hits("dance/ar/detail"));
            var marks = InterlockingMgr.Ins.GetData(0);        // a miss is judged PoorJudge, which no counter keeps
            int hits = marks.m_FrequencyPerfect + marks.m_FrequencyGood, score = InterlockingMgr.Ins.GetScore(0);
            Assert.True(hits > 0 && marks.m_totalTimes > hits, $"{hits} of {marks.m_totalTimes} points hit");
            ShowsScoreAndStars(run, "m_Score1", score);
            Assert.DoesNotContain("m_Score2", run.Dump());
            run.Press("ok");
            run.Until(() => Open<MenuMainPage>(), 5, "main menu again");
            run.Player.Seconds(1);
            run.Keys("up up");
            run.Until(() => Open<MenuInterLockingIdentify>(), 30, "AR page again");
            Assert.Contains("highestScore: " + score, run.Dump());
        }

        [Fact]
        public void NobodySeenScoresNoStarAndTheResultGoesBackByItself()
        {
            using var run = AtArPage(dancer: false);
            StartToTheResult(run);
            Assert.Equal(0, InterlockingMgr.Ins.GetScore(0));
            ShowsScoreAndStars(run, "m_Score1", 0);
            run.Player.Seconds(2);
            Assert.True(Open<MenuInterLockingResult>());
            run.Until(() => Open<MenuMainPage>(), 5, "main menu again");
        }

        [Fact]
        public void TwoDancersAreBothScoredInTheTwoPlayerRound()
        {
            using var run = AtArPage(secondDancer: "160");
            run.Keys("left left ok right right");              // the players button: two players, then back to start
            run.Player.Seconds(6);                             // the recording at a point where both dancers meet the round's points
            StartToTheResult(run);
            Assert.True(Open<MenuInterLockingRanking>());
            Assert.True(InterlockingMgr.Ins.GetScore(0) > 0 && InterlockingMgr.Ins.GetScore(1) > 0,
                InterlockingMgr.Ins.GetScore(0) + " : " + InterlockingMgr.Ins.GetScore(1));
            run.Until(() => run.Dump().Contains("congratulations"), 3, "the winner");
            run.Press("ok");
            run.Until(() => Open<MenuInterLockingResult>(), 3, "result");
            ShowsScoreAndStars(run, "m_Score1", InterlockingMgr.Ins.GetScore(0));
            ShowsScoreAndStars(run, "m_Score2", InterlockingMgr.Ins.GetScore(1));
        }

        [Fact]
        public void UpReachesTheTopRowThenAsksAGuestToLogInForTheArMode()
        {
            using var run = new GameRun();
            run.AtLoginPage();
            run.Keys("right ok");                              // guest
            run.Until(() => Open<MenuMainPage>(), 30, "main menu");
            run.Player.Seconds(1);
            run.Press("up");                                   // 舞力全开 -> the top row
            Assert.Contains("btnUserCenter/focus", run.Dump());
            Assert.False(Open<MenuPopupBox>());
            run.Press("up");
            run.Until(() => Open<MenuPopupBox>(), 3, "login prompt");
            Assert.Contains("需要微信登录", run.Dump());
            Assert.False(Open<MenuInterLockingIdentify>());
        }
    }
}
