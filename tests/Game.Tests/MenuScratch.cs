using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
    public class MenuScratch
    {
        readonly ITestOutputHelper log;
        public MenuScratch(ITestOutputHelper log) { this.log = log; }

        [Fact]
        public void Scratch()
        {
            System.Action<string, string, LogType> h = (m, s, t) => { if ((t == LogType.Exception && !m.StartsWith("DllNotFound")) || (t == LogType.Warning && m.StartsWith("Prefab"))) log.WriteLine(m + "\n" + s); };
            Debug.MessageLogged += h;
            try
            {
                using var run = new GameRun().Start();
                run.Player.Seconds(2); run.Press("ok");
                run.Until(() => GameManager.UIMgr.Get<MenuFirstScene>() != null, 30, "first scene");
                run.Player.Seconds(1);
                foreach (var k in (System.Environment.GetEnvironmentVariable("KEYS") ?? "").Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
                {
                    if (k == "main") run.Until(() => GameManager.UIMgr.Get<MenuMainPage>() != null, 60, "main");
                    else if (k == "dump") log.WriteLine(run.Dump());
                    else if (k.StartsWith("w")) run.Player.Seconds(float.Parse(k.Substring(1)));
                    else { run.Press(k); log.WriteLine("> " + k); }
                }
            }
            finally { Debug.MessageLogged -= h; }
        }
    }
}
