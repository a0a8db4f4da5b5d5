using System;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // Playing a free classic dance as a guest: library -> loading -> ready -> identify -> in game -> settlement -> library.
    public class DanceTests
    {
        [Fact]
        public void GuestPlaysAFreeDanceToTheSettlementAndBack()
        {
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.AtReadyPage().DanceToSettlement();            // the phone stand-in is connected

            var marks = GameManager.DataMgr.GetData(PlayerNameType.Player1);
            Assert.True(marks.m_FrequencyMiss + marks.m_FrequencyOK + marks.m_FrequencyGood + marks.m_FrequencyGreat + marks.m_FrequencyPerfect > 0);
            Assert.Equal(1, run.Server.Hits("dance/score/save"));
            int best = Math.Max(GameManager.DataMgr.GetScore(0), GameManager.DataMgr.GetScore(1));
            run.Until(() => run.Dump().Contains("scoreCal/scoreLabel: " + best), 10, "the best score shown");

            run.Keys("ok");                                   // back to the library
            run.Until(() => Open<MenuClassicDance>(), 30, "library again");
            run.Until(() => run.Dump().Contains("highestScore: " + best), 5, "the new best score");
        }
    }
}
