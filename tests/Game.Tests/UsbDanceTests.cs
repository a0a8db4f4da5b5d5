using System;
using System.IO;
using System.Linq;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The classic library's U盘专区: the dances on a USB stick (the media-controller stand-in's USB_STICK folder), the
    // account's capacity, and a stick pulled mid-dance.
    public sealed class UsbDanceTests : IDisposable
    {
        readonly string stick = Path.Combine(Path.GetTempPath(), "game-stick-" + Guid.NewGuid().ToString("N"));

        public UsbDanceTests() => Environment.SetEnvironmentVariable("USB_STICK", stick);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("USB_STICK", null);
            if (Directory.Exists(stick)) Directory.Delete(stick, true);
        }

        // Puts the files on the stick; a new stick is reported mounted on the media controller's next poll.
        void OnStick(params string[] files)
        {
            Directory.CreateDirectory(stick);
            foreach (var file in files) File.WriteAllText(Path.Combine(stick, file), "");
        }

        static int Tiles(GameRun run) => run.Dump().Split('\n').Count(l => l.Contains("usb_songs/pageRoot/grid/ItemDance(Clone)/danceName: "));

        // From the main menu: the classic library, its U盘专区 tag (after 今日推荐, 我的收藏, 热门, 新歌), its first tile.
        static void OpenUsbArea(GameRun run)
        {
            run.Keys("ok");
            run.Until(() => Open<MenuClassicDance>(), 30, "classic library");
            run.Player.Seconds(1);
            run.Keys("left down down down down right");
            run.Until(() => run.Dump().Contains("tagTitle: U盘专区"), 5, "the USB area");
        }

        static void Dance(GameRun run)
        {
            run.Keys("ok");                                   // a stick dance is entered at once
            run.Until(() => Open<MenuReadyPage>(), 30, "ready page");
            run.Keys("ok");
            run.Until(() => Open<MenuIdentifyingPlayer>(), 30, "identify page");
            run.Keys("ok ok");
            run.Until(() => Open<MenuInGame>(), 30, "in game");
        }

        [Fact]
        public void StickDancesFillTheUsbAreaAndOnePlaysFromTheStickAndIsScored()
        {
            OnStick("wudongqingchun_2k.mp4", "huolipaidui_common.mp4", "holiday.mp4");
            using var run = new GameRun();
            run.UseSampleSkeleton();
            run.LoggedIn();
            OpenUsbArea(run);
            Assert.Equal(2, Tiles(run));
            Assert.Contains("danceName: 舞动青春", run.Dump());
            Assert.Contains("danceName: 活力派对", run.Dump());

            Dance(run);
            Assert.True(GameManager.m_DanceSelect.IsUsb);
            run.Until(() => ImiMediaView.Instance.mediaPath == Path.Combine(stick, "huolipaidui_common.mp4"), 10, "the video played from the stick");
            run.Until(() => Open<MenuSettlement>(), 60, "settlement");
            var marks = GameManager.DataMgr.GetData(PlayerNameType.Player1);
            Assert.True(marks.m_FrequencyMiss + marks.m_FrequencyOK + marks.m_FrequencyGood + marks.m_FrequencyGreat + marks.m_FrequencyPerfect > 0);
            Assert.Equal(1, run.Server.Hits("dance/score/save"));
        }

        [Fact]
        public void BeyondTheCapacityTheAreaEndsInTheMoreDancesTileThatOpensTheCapacity()
        {
            using var run = new GameRun();
            run.Server.SetMember(true);
            run.LoggedIn();
            // The main menu asks for the membership, whose answer sets the capacity again (over the loopback, in real
            // time); then the capacity is made smaller.
            run.Until(() => run.Server.Hits("imiuser/player/getMember") > 0, 10, "the membership asked");
            var asked = DateTime.UtcNow;
            run.Until(() => DateTime.UtcNow - asked > TimeSpan.FromMilliseconds(500), 60, "the membership answer");
            GameManager.Ins.AccountMgr.userData.materialNum = 2;
            OnStick("wudongqingchun_2k.mp4", "huolipaidui_common.mp4", "kuailejiepai_4k.mp4");
            run.Until(() => DanceNetwork.UsbDanceCount == 3, 5, "the stick reported");
            OpenUsbArea(run);
            Assert.Equal(3, Tiles(run));
            Assert.Contains("danceName: 更多舞曲(1首)", run.Dump());
            Assert.Contains("cover0: cover_wudongqingchun", run.Dump());

            run.Keys("right right ok");
            run.Until(() => Open<MenuUsbMoreDance>(), 5, "the capacity pop-up");
            Assert.Contains("curDanceCount: 专区容量 2/2首", run.Dump());
        }

        [Fact]
        public void PullingTheStickMidDanceStopsItAndLeavesForTheLibrary()
        {
            OnStick("huolipaidui_common.mp4");
            using var run = new GameRun();
            run.LoggedIn();
            OpenUsbArea(run);
            Dance(run);
            run.Until(() => GameManager.VideoMgr.Time > 3, 20, "the video playing");

            Directory.Delete(stick, true);
            run.Until(() => Open<MenuPopupBox>(), 5, "the pulled-stick notice");
            Assert.Contains("Tip_UninstallUsb", run.Dump());
            run.Player.Seconds(30);                           // past the video's end: the dance does not finish
            Assert.False(Open<MenuSettlement>());
            Assert.Equal(0, run.Server.Hits("dance/score/save"));

            run.Keys("ok");
            run.Until(() => Open<MenuClassicDance>(), 30, "library again");
            Assert.Equal(0, Tiles(run));
        }
    }
}
