using System;
using System.IO;
using System.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // Playing classic dances: library -> loading -> ready -> identify -> in game -> settlement -> library, and again.
    public class DanceTests
    {
        /// <summary>
        /// Index 0 is the first dancer and 1 the second; the value is read after the settlement
        /// opens.
        /// </summary>
        static int Score(int player) => GameManager.DataMgr.GetScore(player);

        [Fact]
        public void GuestDancesTwiceInARow_EachScoredFromTheLoneDancer_StarsFollowTheScore()
        {
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.AtClassicLibrary(account: false);
            // Running maximum over both dances, since the library shows the best score and not the
            // last one.
            int best = 0;
            for (int dance = 1; dance <= 2; dance++)
            {
                run.DanceToTheSettlement();                   // the first tile: 舞动青春, free
                var marks = GameManager.DataMgr.GetData(PlayerNameType.Player1);
                // Sums every judgement but a miss for the first player; zero means the recording
                // never matched the dance.
                Assert.True(marks.m_FrequencyOK + marks.m_FrequencyGood + marks.m_FrequencyGreat + marks.m_FrequencyPerfect > 0, "dance " + dance + ": all misses");
                Assert.Equal(0, Score(1));                    // one dancer, one player
                // Hits accumulate over the run, so after dance n the count must be n: one save per
                // dance.
                Assert.Equal(dance, run.Server.Hits("dance/score/save"));
                // The label rolls up toward the final score, so the test waits rather than reading
                // it at once.
                run.Until(() => run.Dump().Contains("scoreCal/scoreLabel: " + Score(0)), 10, "the score shown");
                string screen = run.Dump();
                Assert.Contains("settlement/score02: 未参与", screen);
                // Star n counts when the score is strictly above its limit; a score above limits 1
                // to 3 only gives 3, so there must be 3 lines with m_Light and 2 with m_Dark.
                int stars = Enumerable.Range(1, 5).Count(n => Score(0) > GameManager.Ins.GetStarScoreLMT(n));  // as the roll-up lights them
                Assert.Equal(stars, screen.Split('\n').Count(l => l.Contains("scoreCal/star/") && l.Contains("m_Light")));
                Assert.Equal(5 - stars, screen.Split('\n').Count(l => l.Contains("scoreCal/star/") && l.Contains("m_Dark")));

                best = Math.Max(best, Score(0));
                run.BackToTheLibrary();
                // Checked after each dance, so the label must follow the maximum and not fall back
                // after a lower second score.
                run.Until(() => run.Dump().Contains("highestScore: " + best), 5, "the best score");
                Assert.DoesNotContain("backTip", run.Dump());
            }
        }

        [Fact]
        public void LeavingTheSettlementDuringTheScoreRollLogsNoNullReference()
        {
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.AtClassicLibrary(account: false);
            run.DanceToTheSettlement();
            var errors = new System.Collections.Generic.List<string>();
            // Keeps warnings, errors, asserts and exceptions with their stack traces; plain Log
            // messages are ignored.
            Action<string, string, UnityEngine.LogType> logged = (message, stack, type) => { if (type != UnityEngine.LogType.Log) errors.Add(message + stack); };
            UnityEngine.Debug.MessageLogged += logged;
            try
            {
                // 1.5 s falls inside the roll window, so the ok below arrives while the roll is
                // still running.
                run.Player.Seconds(1.5f);                     // the score rolls from 1 s to 3 s
                run.Press("ok");                              // leave mid-roll
                run.Player.Seconds(5);
            }
            finally { UnityEngine.Debug.MessageLogged -= logged; }
            Assert.True(Open<MenuClassicDance>(), "left for the library");
            Assert.DoesNotContain(errors, e => e.Contains("NullReference"));
        }

        [Fact]
        public void TwoDancersPlayTheDuoDanceToATwoScoreSettlement()
        {
            using var run = new GameRun();
            // The second dancer is the same recording moved 160 pixels to the right.
            run.UseSampleSkeleton(secondDancer: "160");
            run.AtClassicLibrary(account: false);
            // Three steps right move the focus from the first tile to the duo dance.
            run.Keys("right right right");                    // 双人恰恰
            run.DanceToTheSettlement();
            // Both scores must be positive, so the second score shows a number rather than 未参与.
            Assert.True(Score(0) > 0 && Score(1) > 0, "scores " + Score(0) + ", " + Score(1));
            run.Until(() => run.Dump().Contains("settlement/score02: " + Score(1)), 10, "the second score");
            Assert.Contains("settlement/score01: " + Score(0), run.Dump());
        }

        [Fact]
        public void AStillDancerScoresBelowTheSampleDancer()
        {
            using var run = new GameRun();
            // A temporary file holds one frame, so the skeleton never moves.
            string still = Path.GetTempFileName();            // the sample's first frame, held
            // Comment lines starting with # are skipped, so the single line kept is the
            // recording's first frame.
            File.WriteAllLines(still, File.ReadLines("stubs/native/sample-frames.txt").Where(l => !l.StartsWith("#")).Take(1));
            run.UseSkeleton(still);
            run.AtClassicLibrary(account: true);
            run.DanceToTheSettlement();
            int stillScore = Score(0);
            run.BackToTheLibrary();
            run.UseSampleSkeleton();
            // Deleted only after the setting points at the sample recording again.
            File.Delete(still);
            run.DanceToTheSettlement();
            // Strictly lower: a still dancer scoring the same as the sample dancer fails the test.
            Assert.True(stillScore < Score(0), "still " + stillScore + ", dancer " + Score(0));
        }
    }
}
