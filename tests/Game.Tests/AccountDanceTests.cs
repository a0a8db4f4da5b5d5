using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
    // Playing a free classic dance as a WeChat account: what the game posts (calories, medals, best score) and shows
    // afterwards (settlement calories, the ranking pop-up and the library's ranking, the healthy-life page).
    public class AccountDanceTests
    {
        [Fact]
        public void AccountPlaysAFreeDance_PostsCaloriesMedalsScore_ShowsRankingAndTodaysCalories()
        {
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.AtClassicLibrary(account: true);
            run.DanceToTheSettlement();                       // 舞动青春 (free)

            Assert.Equal(1, run.Server.Hits("dance/calorie/update"));
            Assert.Equal(1, run.Server.Hits("dance/medal/update"));   // one dancer: the one-player post
            Assert.Equal(1, run.Server.Hits("dance/medal/add"));
            Assert.Equal(2, run.Server.Hits("dance/medal/list"));  // at login and after the dance
            Assert.Equal(1, run.Server.Hits("dance/score/save"));
            int today = GameManager.CaloriesMgr.m_CalInfo.calorieOfToday;  // the server's answer to the calories posted
            var settle = GameManager.UIMgr.Get<MenuSettlement>().m_Settlement;
            run.Until(() => settle.IsUpdatedRank, 10, "ranking updated");
            run.Until(() => run.Dump().Contains("todayCalLabel: " + today + "\\n千卡"), 10, "today's calories");
            // A dancer seen: a first score is a new record, saved and ranked with it, a rise over the others pops up,
            // and the library shows the rank.
            int best = System.Math.Max(GameManager.DataMgr.GetScore(0), GameManager.DataMgr.GetScore(1));
            var rank = GameManager.StaticDataMgr.RankingInfoDict[GameManager.m_DanceSelect.NetID];
            Assert.Equal(best, rank.score);
            if (best > 0)
            {
                run.Until(() => run.Dump().Contains("scoreCal/newRecord: "), 10, "the score rolled up: a new record");
                if (GameManager.Ins.RankUpNumStr != "0")
                    run.Until(() => run.Dump().Contains("upNumClassic: " + GameManager.Ins.RankUpNumStr), 2, "the rise pop-up");
            }

            run.Keys("ok");
            run.Until(() => Open<MenuClassicDance>(), 30, "library again");
            if (best > 0)
            {
                run.Until(() => run.Dump().Contains("rankingLabel: " + rank.rank), 5, "the new rank");
                Assert.InRange(rank.exceededPlayersPercent, 0f, 1f);
                Assert.Contains("curPosLabel: 超过" + rank.exceededPlayersPercent * 100 + "%的玩家", run.Dump());
            }

            for (int i = 0; i < 3 && !Open<MenuMainPage>(); i++) run.Keys("back");
            run.Until(() => Open<MenuMainPage>(), 10, "main menu again");
            run.Keys("down right ok");                        // 健康生活
            run.Until(() => Open<MenuCaloriePage>(), 30, "healthy-life page");
            Assert.Contains("today/nowCalories: " + today, run.Dump());
        }
    }
}
