using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace Game.Tests
{
    // Playing a free classic dance as a guest: library -> loading -> ready -> identify -> in game -> settlement -> library.
    public class DanceTests
    {
        // The native phone-controller library reads SKELETON_FRAMES with getenv once, when it first loads; the managed
        // Environment.SetEnvironmentVariable does not reach getenv, so the process environment is set directly. If an
        // earlier test already loaded the library, nobody is seen and every mark is judged a miss: the path still holds.
        [DllImport("libc")] internal static extern int setenv(string name, string value, int overwrite);

        internal static bool Open<T>() where T : BaseUI
        {
            var ui = GameManager.UIMgr.Get<T>();
            return ui != null && ui.isActiveAndEnabled;
        }

        internal static void Keys(GameRun run, string keys)
        {
            foreach (var key in keys.Split(' ', StringSplitOptions.RemoveEmptyEntries)) run.Press(key);
        }

        [Fact]
        public void GuestPlaysAFreeDanceToTheSettlementAndBack()
        {
            using var run = new GameRun();
            setenv("SKELETON_FRAMES", Path.GetFullPath("stubs/native/sample-frames.txt"), 1);
            run.Start();
            run.Player.Seconds(2);
            Keys(run, "ok");                                   // agree
            run.Until(() => Open<MenuFirstScene>(), 30, "login page");
            run.Player.Seconds(1);
            Keys(run, "right ok");                             // guest
            run.Until(() => Open<MenuMainPage>(), 30, "main menu");
            Keys(run, "ok");
            run.Until(() => Open<MenuClassicDance>(), 30, "classic library");
            Keys(run, "ok ok");                                // the first tile (舞动青春, free): its menu, then enter
            run.Until(() => Open<MenuReadyPage>(), 30, "ready page");
            Keys(run, "ok");                                   // start: the phone stand-in is connected
            run.Until(() => Open<MenuIdentifyingPlayer>(), 30, "identify page");
            Keys(run, "ok ok");                                // the first-time teaching page, then the next button
            run.Until(() => Open<MenuInGame>(), 30, "in game");
            run.Until(() => Open<MenuSettlement>(), 60, "settlement");

            var marks = GameManager.DataMgr.GetData(PlayerNameType.Player1);
            Assert.True(marks.m_FrequencyMiss + marks.m_FrequencyOK + marks.m_FrequencyGood + marks.m_FrequencyGreat + marks.m_FrequencyPerfect > 0);
            Assert.Equal(1, run.Server.Hits("dance/score/save"));
            int best = Math.Max(GameManager.DataMgr.GetScore(0), GameManager.DataMgr.GetScore(1));
            run.Until(() => run.Dump().Contains("scoreCal/scoreLabel: " + best), 10, "the best score shown");

            Keys(run, "ok");                                   // back to the library
            run.Until(() => Open<MenuClassicDance>(), 30, "library again");
            run.Until(() => run.Dump().Contains("highestScore: " + best), 5, "the new best score");
        }
    }
}
