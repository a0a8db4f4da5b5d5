/*
 * Sets up a logged-in account and the data that the menu's loading page would fetch, then opens
 * each screen through the call its caller makes and checks the screen's root and one label in the
 * dump. Opens clears all UI and resets awakeLayer after every check, so screens open one at a time
 * on an empty stack. The last steps load the game scene and the AR scene, whose screens depend on
 * objects those scenes create.
 */
using System;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // Each new screen opens through BaseUI from its caller's own call and shows its labels.
    public class ScreenTests
    {
        /// <summary>
        /// The dump line "[name] UI Root/name" places the screen under the UI root, and the label
        /// may appear anywhere in the dump; ClearAll and awakeLayer = 0 return the manager to
        /// empty, and two frames pass before the next open.
        /// </summary>
        static void Opens(GameRun run, string screen, string label, Action open)
        {
            open();
            run.Until(() => { string dump = run.Dump(); return dump.Contains("[" + screen + "] UI Root/" + screen) && dump.Contains(label); }, 5, screen + " with " + label);
            GameManager.UIMgr.ClearAll();
            GameManager.UIMgr.awakeLayer = 0;
            run.Player.Frames(2);
        }

        [Fact]
        public void NewScreensOpenFromTheirCallers()
        {
            using var run = FrameworkTests.Launched();
            // The login screen is closed and a WeiXin account is set by hand in place of the QR
            // login, so the screens see a player with id 100001.
            GameManager.UIMgr.Close<MenuFirstScene>();
            GameManager.Ins.CurLoginMode = LoginMode.WeiXin;
            GameManager.Ins.AccountMgr.Set(new GameUserData { id = 100001, nickName = "舞者小明", icon = "" });
            // What the menu's loading page fetches before these screens are reached.
            var data = GameManager.StaticDataMgr;
            // The body data is set by the last callback, the detail for 1001, so its being
            // non-null marks the batch done.
            NetworkTests.Batch(run, () => GameManager.m_BodyData != null,
                () => DanceNetwork.Get_AskDanceType(t => data.DanceTypesList = t),
                () => DanceNetwork.Get_AskDanceTypeWithMode("ar", t => data.RhythmTypesList = t),
                () => DanceNetwork.Post_AskClassicDanceList(1, 1, 20, (l, p) => data.DanceConfigs["type_hot"] = l.DanceStaticConfig),
                () => DanceNetwork.Get_SendChallengePlans(p => GameManager.CaloriesMgr.m_CalEvent_ChallengePlans = p),
                () => DanceNetwork.Get_SendChallengeSet(s => GameManager.CaloriesMgr.m_CalEvent_ChallengeSet = s),
                () => DanceNetwork.Get_AskDanceDetail("1001", (d, b, e) => { GameManager.m_DanceSelect = d; GameManager.m_EventData = e; GameManager.m_BodyData = b; }));

            Opens(run, "MenuClassicDance", "舞力全开", () => GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "主页面", "主页面_舞力全开"));
            Opens(run, "MenuChildrenDance", "哈比型动", () => GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童舞曲列表页", "主页面", "主页面_哈比型动"));
            Opens(run, "MenuPayPage", "您还不是会员", () => GameManager.Ins.ShowPayPage(() => GameManager.UIMgr.Add<MenuPayPage>().SetBackAction(null)));
            Opens(run, "MenuUserCenter", "ID:100001", () => GameManager.UIMgr.Add<MenuUserCenter>());
            Opens(run, "MenuMedalPage", "勋章升级", () => GameManager.UIMgr.Add<MenuMedalPage>());
            Opens(run, "MenuDanceChoose", "热门", () => GameManager.UIMgr.Add<MenuDanceChoose>());
            // With an empty label, only the screen's root is checked.
            Opens(run, "MenuRhythmChoose", "", () => GameManager.UIMgr.Add<MenuRhythmChoose>());
            Opens(run, "MenuResultReward", "本次收获", () => GameManager.UIMgr.Add<MenuResultReward>());
            Opens(run, "MenuSettlement", "满分", () => GameManager.UIMgr.Add<MenuSettlement>());
            Opens(run, "MenuTeaching", "玩法教学", () => MenuTeaching.OpenIt(null));
            Opens(run, "MenuCameraVerify", "舞曲无得分", () => MenuCameraVerify.OpenIt("舞曲无得分，请您确定摄像机是否正常运行"));
            Opens(run, "MenuShowNetTexture", "常见问题请扫码查看", () => MenuShowNetTexture.OpenIt("常见问题请扫码查看", GlobalGameConfig.Ins.HelpQrCodeAddress));
            Opens(run, "MenuUsbMoreDance", "U盘专区", () => MenuUsbMoreDance.OpenIt(MenuUsbMoreDance.ShowTypeId.DanceCountState, VipType.None));
            // The game scene opens its ready page; the AR scene's screens need its InterlockingMgr.
            Opens(run, "MenuReadyPage", "开始", () => { SceneManager.LoadScene("S_InGame"); run.Until(() => GameManager.UIMgr.Get<MenuReadyPage>() != null, 5, "ready page"); });
            // The rhythm dance is chosen before the AR scene loads.
            GameManager.Ins.SelectRhythmConfig(new RhythmDanceCls { id = "3001", materialNo = "R3001", materialName = "节拍奔跑" });
            SceneManager.LoadScene("S_ArInGame");
            run.Until(() => InterlockingMgr.Ins != null, 5, "AR scene");
            var ar = GameManager.UIMgr.Add<MenuArInGame>();   // shown for a frame, then hands over to the rhythm screen
            Assert.Contains("[MenuArInGame] UI Root/MenuArInGame", run.Dump());
            run.Player.Frames(3);
            // Unity's == compares a destroyed object as equal to null, so this checks that the
            // screen was destroyed within three frames.
            Assert.True(ar == null);
            Opens(run, "MenuInterLockingResult", "节奏舞台 结算", () => GameManager.UIMgr.Add<MenuInterLockingResult>());
        }
    }
}
