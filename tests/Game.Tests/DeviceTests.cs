/*
 * Covers two skeleton-device cases, each set up through environment settings that GameRun.Set
 * restores on Dispose. With PHONE set to none, starting a dance opens the connect prompt over the
 * ready page, and the prompt's focused button leads to the guide video. With a USB camera attached
 * and the TV camera saved as the chosen device, a full dance is judged from the sample recording.
 */
using UnityEngine;
using Xunit;

using static Game.Tests.GameRun;

namespace Game.Tests
{
    // The skeleton devices: no phone connected (the connect prompt), and the TV camera.
    public class DeviceTests
    {
        [Fact]
        public void NoPhone_StartOpensTheConnectPrompt_ItsDefaultButtonShowsTheGuideVideoWaiting()
        {
            // Set runs before AtReadyPage starts the game, so the setting is in place from launch.
            using var run = new GameRun().Set("PHONE", "none").AtReadyPage();
            run.Keys("ok");
            run.Until(() => Open<MenuDetectConnect>(), 5, "connect prompt");
            Assert.True(Open<MenuReadyPage>());
            run.Player.Seconds(1);
            run.Keys("ok");                                   // 观看教学, the button in focus
            run.Until(() => Open<MenuGuideVideo>(), 5, "guide video");
            Assert.Contains("state/connectLabel: 等待连接", run.Dump());
            Assert.False(Open<MenuReadyPage>());
            Assert.False(Open<MenuDetectConnect>());
        }

        [Fact]
        public void SavedCameraChoice_CameraAttached_DanceJudgedFromTheDancer()
        {
            using var run = new GameRun().Set("USB_CAMERA", "attached");
            run.UseSampleSkeleton();
            // The game has not started yet, so the saved choice is already stored when the launch
            // reads it.
            PlayerPrefs.SetInt("DeviceChooseKey", (int)DeviceType.TvCamera);
            run.AtReadyPage().StartToTheSettlement();

            Assert.Equal(DeviceType.TvCamera, GameManager.Ins.CurDeviceType);
            var marks = GameManager.DataMgr.GetData(PlayerNameType.Player1);
            // More perfect judgements than misses shows that the camera path feeds the recorded
            // dancer into scoring.
            Assert.True(marks.m_FrequencyPerfect > marks.m_FrequencyMiss, marks.m_FrequencyPerfect + " perfect, " + marks.m_FrequencyMiss + " miss");
        }
    }
}
