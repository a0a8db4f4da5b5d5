/*
 * Drives the game's developer tools through GameRun sessions, which start a scene, advance time in
 * seconds or frames, send keys and clicks, and read state back from Dump text, singleton instances
 * and files under Application.dataPath. The editor test saves body and event files and then passes
 * them to a new DanceComparer, so its last check depends on the save working first. Two tests open
 * a second GameRun on the first one's DataFolder, so what one session leaves behind for the next
 * is what they check. The shared state changed here, GameManager.m_DanceSelect and the
 * Debug.MessageLogged handler, is put back in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The developer tools: log upload and the console in the launch scene, the dance checkpoint editor, the skeleton
    // recorder, player and comparer in their own scenes.
    public class ToolTests
    {
        [Fact]
        public void TheEditorReadsASeededDanceMovesWithItsKeysAndSavesFilesTheComparerReads()
        {
            using var run = new GameRun().Start(Scenes.DanceTool);
            run.Player.Seconds(1);
            var editor = MonoSingleton<DanceToolEditor>.instance;
            var rows = editor.uictrl.m_NodeUiManager.m_NodeUiList;
            Assert.Equal(241, rows.Count);                      // one checkpoint row a body sample of the 24 s dance
            run.Keys("space");                                  // play
            run.Player.Seconds(1);
            run.Keys("space");                                  // pause
            // The pause time is the base for the half-second seek check below.
            double paused = editor.vPlayer.time;
            Assert.True(paused > 1);
            Assert.NotEqual(Vector3.zero, editor.mDancerBody.m_skeleton[3].localPosition);
            run.Keys("right w r");                              // half a second on, sync +0.01 s, rebuild the rows
            // The last argument compares the two times rounded to three decimal places, which
            // leaves room for frame timing.
            Assert.Equal(paused + 0.5, editor.vPlayer.time, 3);
            // Rebuilding the rows with r must give the same 241 checkpoints, not add to them.
            Assert.Equal(241, rows.Count);
            Assert.Contains("UI/inputDelay: 0.01", run.Dump());

            string body = Path.Combine(Application.dataPath, "wudongqingchun_BodyData.txt");
            string events = Path.Combine(Application.dataPath, "zzzDanceTxt", "wudongqingchunEvent.txt");
            // Saving twice and comparing the line counts checks that a save rewrites the body file
            // and does not append to it.
            run.Player.Click("DanceToolEditor/UI/btnSave");
            int lines = File.ReadAllLines(body).Length;
            run.Player.Click("DanceToolEditor/UI/btnSave");
            Assert.Equal(lines, File.ReadAllLines(body).Length);
            // The 0.01 s sync set with the w key must reach the saved events file as m_Deviation.
            Assert.Contains("\"m_Deviation\":\"0.01\"", File.ReadAllText(events));

            // m_DanceSelect is global, so the current value is kept and restored in finally. The
            // replacement, set before the comparer is built, gives each weight and limit a single
            // element.
            var select = GameManager.m_DanceSelect;
            GameManager.m_DanceSelect = new DanceStaticConfig
            {
                OKWeight = new[] { 1 }, GoodWeight = new[] { 1 }, GreatWeight = new[] { 1 }, PerfectWeight = new[] { 1 },
                SpineSpdLMT = new[] { 1f }, HipCSpdLMT = new[] { 1f }, HeadSpdLMT = new[] { 1f },
                SpineAdd = new[] { 1 }, HipCAdd = new[] { 1 }, HeadAdd = new[] { 1 }, MotionDelayTime = "0", IsThird = "0",
            };
            try
            {
                var comparer = new GameObject("comparer").AddComponent<DanceComparer>();
                // Both ready flags, 241 bone samples and 241 logic entries show the comparer
                // parsed the same checkpoints the editor wrote.
                comparer.Init(true, 0, File.ReadAllText(body), File.ReadAllText(events));
                Assert.True(comparer.isReadyBone && comparer.isReadyLogic);
                Assert.Equal(241, comparer.bonePos.Count);
                Assert.Equal(241, comparer.data.m_DanceLogicList.Count);
            }
            finally { GameManager.m_DanceSelect = select; }
        }

        [Fact]
        public void TheRecorderRecordsTheFramesThePlayerPlaysThemBackAndTheComparerScores()
        {
            string folder;
            // The first session is disposed at the end of its block, before the second one opens
            // the same data folder.
            using (var run = new GameRun())
            {
                folder = run.DataFolder;
                run.UseSampleSkeleton();
                run.Start("S_Recorder");
                run.Player.Seconds(1);
                run.Player.Click("Recorder/Recorder/btnStart");
                // Until polls the dump for the recorder's start text for up to 5 seconds.
                run.Until(() => run.Dump().Contains("开始记录数据"), 5, "the countdown over");
                // The recording runs on the wall clock: two seconds of frames at their real pace.
                for (int frame = 0; frame < 60; frame++) { run.Player.Frames(1); Thread.Sleep(33); }
                run.Player.Click("Recorder/Recorder/btnStop");
                var lines = File.ReadAllLines(Path.Combine(Application.dataPath, "BodyData.txt"));
                // Two seconds of recording must give at least 5 lines; the message reports the
                // actual count.
                Assert.True(lines.Length >= 5, lines.Length + " lines");
                Assert.Equal(25, lines[0].Split('#')[1].Split('&').Length);   // time#x,y,z&... of the Kinect's 25 joints
            }
            // The player reads the recording when its scene starts.
            using var next = new GameRun(folder);
            next.UseSampleSkeleton();
            next.Start("S_Recorder");
            next.Player.Seconds(1);
            var shown = FENRELIO.Recorder.BodyDataShow.instance.m_bodyShow.m_skeleton[3];
            // Before playback the shown joint is still at the origin, so the check after playback
            // shows that the recorded frames moved it.
            Assert.Equal(Vector3.zero, shown.localPosition);
            next.Player.Click("Recorder/Tog_Play");
            next.Player.Click("Recorder/Player/btnPlay");
            next.Until(() => next.Dump().Contains("播放结束"), 10, "played to the end");
            Assert.NotEqual(Vector3.zero, shown.localPosition);
            next.Player.Click("Recorder/Player/btnStop");
            next.Player.Click("Recorder/Player/btnAddEvent");     // the frame shown last is a comparison point
            next.Player.Click("Recorder/Tog_Compare");
            next.Player.Click("Recorder/Compareer/btnStart");
            // The wait ends once the total label no longer shows a score of 0. The pattern then
            // needs a two-digit score from 10 to 99.
            next.Until(() => !next.Dump().Contains("lbTotal: 得分：0"), 15, "a score");
            Assert.Matches("lbTotal:  得分：[1-9][0-9]", next.Dump());   // one comparison point: 14 to 70
        }

        [Fact]
        public void TheRecordPlayerStepsWithNothingRecorded()
        {
            var exceptions = new System.Collections.Generic.List<string>();
            // Only Exception entries are collected, because a failing click is logged and not
            // thrown into the test. The handler is removed in finally so it stops collecting after
            // this test.
            Action<string, string, LogType> logged = (message, _, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Debug.MessageLogged += logged;
            try
            {
                using var run = new GameRun().Start("S_Recorder");    // a fresh data folder: no BodyData.txt
                run.Player.Seconds(1);
                run.Player.Click("Recorder/Tog_Play");
                run.Player.Click("Recorder/Player/btnForward");
                run.Player.Click("Recorder/Player/btnBack");
                Assert.Empty(exceptions);                           // a click's exception is only logged
            }
            finally { Debug.MessageLogged -= logged; }
        }

        [Fact]
        public void MenuMarksTheLogAndTheNextStartUploadsIt()
        {
            string folder;
            using (var run = new GameRun())
            {
                folder = run.DataFolder;
                // The mark notice must not be present yet, so that seeing it after the menu press
                // shows the press caused it.
                run.AtLoginPage();                            // the remote config has been read by now
                Assert.DoesNotContain("已标记错误日志", run.Dump());
                run.Press("menu");
                run.Until(() => run.Dump().Contains("已标记错误日志"), 5, "the notice faded in");
            }
            // This session's log file is named after the second it was opened in: the next start comes in a later one.
            for (int second = DateTime.Now.Second; DateTime.Now.Second == second; ) Thread.Sleep(20);
            // The second session reuses the first one's folder, where the marked log was left, and
            // waits up to 30 seconds for the fake server to receive the upload.
            using var next = new GameRun(folder).Start();
            next.Until(() => next.Server.Logs.Any(log => log.Contains("上报错误日志")), 30, "the marked log uploaded");
        }

        [Fact]
        public void TheConsoleShowsWithTheMiddleButton()
        {
            using var run = new GameRun().Start();
            run.Player.Seconds(2);
            // The "  gui " entry appears in the dump only while the console is open, so two
            // presses of the middle button show it and then hide it.
            Assert.DoesNotContain("  gui ", run.Dump());
            run.Press("middle");
            Assert.Contains("  gui ", run.Dump());
            run.Press("middle");
            Assert.DoesNotContain("  gui ", run.Dump());
        }
    }
}
