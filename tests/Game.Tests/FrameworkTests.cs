/*
 * Checks the framework rules that the other tests rely on, using a launched game. ProbeScreen
 * records every key routed to it, so a test can tell which screen on which layer receives keys.
 * Launched accepts the agreement and waits until the first scene, device init and the web request
 * singleton are ready. The tests then cover key routing by the awake layer, a pop-up taking and
 * returning the layer, asset lookup by type folder, scene loads through S_Loading, and round-state
 * changes. For the round states, the settlement subscriptions on the private static OnGameFinished
 * event are counted through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using At.Networking;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>A screen that notes the keys it is given.</summary>
    public class ProbeScreen : BaseUI
    {
        /// <summary>
        /// Keys are recorded in arrival order; tests compare the list whole and clear it between
        /// steps.
        /// </summary>
        public readonly List<string> Got = new List<string>();
        /// <summary>
        /// ok arrives as NextPage, back as PrePage, and the arrows through the four Ins_*BtnEvent
        /// handlers.
        /// </summary>
        public override void NextPage() => Got.Add("ok");
        public override void PrePage() => Got.Add("back");
        protected override void Ins_LeftBtnEvent(object s, EventArgs e) => Got.Add("left");
        protected override void Ins_RightBtnEvent(object s, EventArgs e) => Got.Add("right");
        protected override void Ins_UpBtnEvent(object s, EventArgs e) => Got.Add("up");
        protected override void Ins_DownBtnEvent(object s, EventArgs e) => Got.Add("down");
    }

    // The framework rules the jobs rest on: key routing by layer, assets by type, scene loads, round states.
    public class FrameworkTests
    {
        /// <summary>The game launched as a player does it: the agreement accepted, the first scene up.</summary>
        internal static GameRun Launched()
        {
            var run = new GameRun().Start();
            // The agreement panel must exist before ok is pressed, or the key would reach nothing.
            run.Until(() => UnityEngine.Object.FindObjectOfType<LaunchUserProtocol>() != null, 10, "agreement");
            run.Press("ok");
            // The request singleton is also required because later tests call InitHttp and keep it
            // across a scene load.
            run.Until(() => SceneManager.GetActiveScene().name == "S_First" && GameManager.Ins.IsInitDevice && MyUnityWebRequest.Instance != null, 30, "first scene");
            return run;
        }

        // A screen on a layer of its own, so the launch's own screens (layer 0) never take the test's keys.
        static ProbeScreen Probe(int layer)
        {
            var go = new GameObject("ProbeScreen");
            go.transform.SetParent(GameUIRoot.Root.transform);
            var probe = go.AddComponent<ProbeScreen>();
            probe.layer = layer;
            probe.add();
            // The awake layer is raised to the probe's own, so keys reach the probe and not the
            // launch screens on layer 0.
            GameManager.UIMgr.awakeLayer = layer;
            return probe;
        }

        [Fact]
        public void KeysGoOnlyToTheShownScreenOnTheAwakeLayer()
        {
            using var run = Launched();
            var probe = Probe(7);
            foreach (var key in new[] { "left", "right", "up", "down", "ok", "back" }) run.Press(key);
            Assert.Equal(new[] { "left", "right", "up", "down", "ok", "back" }, probe.Got);

            probe.Got.Clear();
            // With the awake layer on 6, the probe on 7 gets nothing: only screens on the awake
            // layer are routed keys.
            GameManager.UIMgr.awakeLayer = 6;
            run.Press("ok");
            Assert.Empty(probe.Got);

            GameManager.UIMgr.awakeLayer = 7;
            GameManager.UIMgr.Close<ProbeScreen>(false);   // hidden, still listed
            run.Press("ok");
            Assert.Empty(probe.Got);
            // Add returns the same hidden instance and shows it again, so keys reach it once more.
            Assert.Same(probe, GameManager.UIMgr.Add<ProbeScreen>());
            run.Press("ok");
            Assert.Equal(new[] { "ok" }, probe.Got);

            // Closing without the flag unlists the screen, so Get returns null and keys stop
            // arriving.
            GameManager.UIMgr.Close<ProbeScreen>();
            run.Press("ok");
            Assert.Single(probe.Got);
            Assert.Null(GameManager.UIMgr.Get<ProbeScreen>());
        }

        [Fact]
        public void PopupTakesTheKeysAndGivesTheLayerBack()
        {
            using var run = Launched();
            var probe = Probe(7);
            int ok = 0, cancel = 0;
            MenuPopupBox.OpenIt("要退出吗？", 11, () => ok++, () => cancel++);
            // The pop-up moves the awake layer to 2, which takes the keys away from the probe on
            // 7.
            Assert.Equal(2, GameManager.UIMgr.awakeLayer);
            Assert.Contains("lbContent: 要退出吗？", run.Dump());
            // Right then left brings the focus back to the confirming button, so ok runs the first
            // callback once.
            run.Press("right");
            run.Press("left");
            run.Press("ok");
            // After confirming, the awake layer returns to the probe's 7.
            Assert.Equal((1, 0, 7), (ok, cancel, GameManager.UIMgr.awakeLayer));
            Assert.Empty(probe.Got);

            MenuPopupBox.OpenIt("要退出吗？", 11, () => ok++, () => cancel++);
            // Right then ok picks cancel; back cancels the third pop-up too, giving a cancel count
            // of 2.
            run.Press("right");
            run.Press("ok");
            MenuPopupBox.OpenIt("要退出吗？", 11, () => ok++, () => cancel++);
            run.Press("back");
            Assert.Equal((1, 2, 7), (ok, cancel, GameManager.UIMgr.awakeLayer));
            // Removal takes frames, so the test waits up to a second before checking the dump.
            run.Until(() => GameManager.UIMgr.Get<MenuPopupBox>() == null, 1, "popup closed");
            Assert.DoesNotContain("要退出吗", run.Dump());

            // With the pop-up gone, the probe receives keys again.
            run.Press("ok");
            Assert.Equal(new[] { "ok" }, probe.Got);
        }

        [Fact]
        public void AssetsLoadFromTheirTypesFolder()
        {
            using var run = new GameRun();
            Assert.NotNull(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance"));
            Assert.NotNull(GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemRhythmJudgeGood"));
            Assert.NotNull(GameAssetMgr.LoadAsset<GameObject>(EAssetType.AudioClip, "Audio_Click_Normal"));
            // The same name under another type is not found, because each type has its own folder.
            Assert.Null(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIPrefab, "ItemDance"));
            Assert.Null(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "NoSuchItem"));
            Assert.Null(BaseUI.Open("NoSuchScreen"));
        }

        [Fact]
        public void ScenesLoadThroughTheLoadingSceneKeepingDontDestroyOnLoad()
        {
            using var run = Launched();
            GameManager.Ins.CurLoginMode = LoginMode.WeiXin;   // logged in: the loading scene asks for the membership
            GameManager.Ins.AccountMgr.Set(new GameUserData { id = 100001 });
            // Objects that must survive the load; afterwards they are compared by identity, not
            // only checked for existence.
            var kept = new UnityEngine.Object[] { Telecontroller.Ins, GlobalGameConfig.Ins, GameManager.Ins, MyUnityWebRequest.Instance };
            // A plain scene object must be destroyed by the load; Unity's overloaded == then
            // reports it as null.
            var sceneOnly = new GameObject("scene only");
            int pre = 0;
            var seen = new HashSet<string>();
            GameManager.SceneAsyncLoading(GameManager.SceneID.S_InMenu, () => pre++);
            Assert.Equal(GameStatus.Loading, GameManager.ProcessMgr.m_CurStatus);
            // Records each frame's active scene, so the pass through S_Loading can be asserted
            // afterwards.
            run.Until(() => { seen.Add(SceneManager.GetActiveScene().name); return SceneManager.GetActiveScene().name == "S_InMenu"; }, 20, "menu scene");
            Assert.Contains("S_Loading", seen);
            Assert.Equal(1, pre);
            Assert.True(sceneOnly == null);
            Assert.Equal(kept, new UnityEngine.Object[] { Telecontroller.Ins, GlobalGameConfig.Ins, GameManager.Ins, MyUnityWebRequest.Instance });
            Assert.All(kept, o => Assert.True(o != null));

            // A direct load closes every screen and drops the layer back to 0.
            MenuPopupBox.OpenIt("?", 10, null, null);
            GameManager.LoadScene(GameManager.SceneID.S_InMenu);
            // Checked right after the call: the direct load resets the layer and the status before
            // any frame runs.
            Assert.Equal((0, GameStatus.InMenu), (GameManager.UIMgr.awakeLayer, GameManager.ProcessMgr.m_CurStatus));
            Assert.Null(GameManager.UIMgr.Get<MenuPopupBox>());
        }

        static int SettlementSubscriptions()
        {
            var field = typeof(GameProcessMgr).GetField("OnGameFinished", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            var handler = (Delegate)field.GetValue(null);
            // Counts only handlers whose target is DataMgr, that is its settlement subscription;
            // an unset event gives 0.
            return handler == null ? 0 : handler.GetInvocationList().Count(d => d.Target == GameManager.DataMgr);
        }

        [Fact]
        public void RoundStatesCreateComparersAndSettleOnce()
        {
            using var run = Launched();
            DanceStaticConfig dance = null;
            // InitHttp, the queued request and SendServer in this order send the detail request;
            // its callback fills the statics that the Ready state reads.
            MyUnityWebRequest.Instance.InitHttp("test");
            DanceNetwork.Get_AskDanceDetail("1004", (d, body, events) => { dance = d; GameManager.m_BodyData = body; GameManager.m_EventData = events; });
            MyUnityWebRequest.Instance.SendServer();
            run.Until(() => dance != null, 10, "dance detail");
            GameManager.m_DanceSelect = dance;
            GameManager.Ins.CurLoginMode = LoginMode.Guest;
            var process = GameManager.ProcessMgr;
            int finished = 0;
            Action count = () => finished++;
            // Counts the finished events independently of DataMgr's own subscription.
            GameProcessMgr.OnGameFinished += count;
            try
            {
                process.ChangeState(GameStatus.Ready);
                Assert.Equal(2, process.comparers.Count);
                Assert.All(process.comparers, c => Assert.True(c.isReadyBone && c.isReadyLogic));
                // Ready builds the comparers but does not subscribe DataMgr yet.
                Assert.Equal(0, SettlementSubscriptions());

                process.ChangeState(GameStatus.Playing);
                process.ChangeState(GameStatus.Paused);
                Assert.Equal(GameStatus.Paused, process.m_CurStatus);
                process.ChangeState(GameStatus.Playing);
                // Pausing and resuming leaves one subscription, not two.
                Assert.Equal((GameStatus.Playing, 1), (process.m_CurStatus, SettlementSubscriptions()));

                process.ChangeState(GameStatus.Break);   // broken off: no settlement, data ended
                // Break fires no finished event and drops the subscription.
                Assert.Equal((GameStatus.Break, 0, 0), (process.m_CurStatus, finished, SettlementSubscriptions()));
                process.ChangeState(GameStatus.Playing);  // only from Ready or Paused
                Assert.Equal(GameStatus.Break, process.m_CurStatus);

                process.ChangeState(GameStatus.Ready);
                process.ChangeState(GameStatus.Playing);
                process.ChangeState(GameStatus.Finished);
                // The second Finished fires nothing more: the count stays 1, and the comparers are
                // cleared.
                process.ChangeState(GameStatus.Finished);
                Assert.Equal((GameStatus.Finished, 1, 0), (process.m_CurStatus, finished, SettlementSubscriptions()));
                Assert.Empty(process.comparers);

                // A dance without scoring data gets one comparer that only waits for the video's end.
                GameManager.m_DanceSelect = new DanceStaticConfig { IsServerDance = false };
                // With IsServerDance false, Ready builds a single comparer that is not bone-ready.
                process.ChangeState(GameStatus.Ready);
                Assert.Single(process.comparers);
                Assert.False(process.comparers[0].isReadyBone);
            }
            finally { GameProcessMgr.OnGameFinished -= count; }
        }
    }
}
