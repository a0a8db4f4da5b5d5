using System;
using System.Linq;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    // The developer tools: log upload and the console in the launch scene.
    public class ToolTests
    {
        [Fact]
        public void MenuMarksTheLogAndTheNextStartUploadsIt()
        {
            string folder;
            using (var run = new GameRun())
            {
                folder = run.DataFolder;
                run.AtLoginPage();                            // the remote config has been read by now
                Assert.DoesNotContain("已标记错误日志", run.Dump());
                run.Press("menu");
                run.Until(() => run.Dump().Contains("已标记错误日志"), 5, "the notice faded in");
            }
            // This session's log file is named after the second it was opened in: the next start comes in a later one.
            for (int second = DateTime.Now.Second; DateTime.Now.Second == second; ) Thread.Sleep(20);
            using var next = new GameRun(folder).Start();
            next.Until(() => next.Server.Logs.Any(log => log.Contains("上报错误日志")), 10, "the marked log uploaded");
        }

        [Fact]
        public void TheConsoleShowsWithTheMiddleButton()
        {
            using var run = new GameRun().Start();
            run.Player.Seconds(2);
            Assert.DoesNotContain("  gui ", run.Dump());
            run.Press("middle");
            Assert.Contains("  gui ", run.Dump());
            run.Press("middle");
            Assert.DoesNotContain("  gui ", run.Dump());
        }
    }
}
