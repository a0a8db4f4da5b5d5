/*
 * Replays recorded bone lines from GameData.DataLines in step with video playback, with stop,
 * pause and stepping by frameGap lines. InitPlayer loads the lines, and FuncPlay starts
 * BodyDataShow's vixPlayer and resets curIndex. From then on, FixedUpdate compares video.time with
 * the current and next line times: it skips lines the video has passed and shows a line once the
 * video lies strictly between them. Only state 1 advances, and reaching the end sets state 3 and
 * shows a popup. FixedUpdate reads the video field while play, stop and pause act on vixPlayer, so
 * both must refer to the same player.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace FENRELIO.Recorder
{
    /// <summary>
    /// 骨骼数据播放工具
    /// 
    ///     功能：播放、暂停、停止、快进、快退（帧）
    /// </summary>
    public class BodyDataPlayerTool : MonoSingleton<BodyDataPlayerTool>
    {
        /// <summary>
        /// 每次切换数据前进的帧数间隔
        /// </summary>
        public int frameGap = 1;

        /// <summary>
        /// These are static, so every instance shares them and they persist across plays.
        /// </summary>
        public static int curIndex;
        public static int dataCount;
        bool isPaused;
        public VideoPlayer video;
        public float m_StartTime;
        public float m_DeviationValue;
        public int m_ToolState; //0 stoped ; 1 playing ; 2 paused ; 3 finished
        public float m_nextTime;
        public float m_nnexTime;
        public Action compareAct;
        public double videoTime;
        public double boneTime;
        public double nBoneTime;

        /// <summary>
        /// Time of the line last shown, used only in log output.
        /// </summary>
        double curBoneTime;
        void Start()
        {
            InitPlayer();
        }
        void FixedUpdate()
        {
            if (m_ToolState != 1) return;
            if (curIndex < dataCount)
            {
                videoTime = video.time;
                GetBoneTime();
                // Each pass steps to the next line while the video is already past that line's
                // successor. On the last line, GetBoneTime sets state 3, and that ends the loop.
                while (videoTime > nBoneTime && m_ToolState == 1)
                {
                    curIndex++;
                    GetBoneTime();
                    Debug.LogError("skip frame");
                }
                // The video hasn't reached this line yet, so a later FixedUpdate retries it.
                if (videoTime < boneTime)
                {
                    Debug.LogError("Wait to Play");
                    return;
                }
                // The comparisons are strict. With lines at 1.0 and 1.1, video time 1.05 shows the
                // 1.0 line and moves on to the next; a time exactly equal to either bound shows
                // nothing this step.
                if (videoTime > boneTime && videoTime < nBoneTime)
                {
                    SetDataToShow();
                    if (compareAct != null)
                    {
                        compareAct();
                    }
                    curIndex++;
                }
            }
            else
            {
                // Reached once curIndex passes dataCount; setting state 3 stops further
                // FixedUpdate work, so the popup appears once.
                var msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab,GameData.UiRootPath+GameData.UiPopupPrefab, null);
                msg.Init(" 播放结束！！！ ",1f);
                m_ToolState = 3;
            }
        }
        /// <summary>
        /// Reads the current and next line times through StaticFunc.DisposeTime. With no next line,
        /// nBoneTime becomes 0 and playback ends with state 3 and a popup.
        /// </summary>
        public void GetBoneTime()
        {
            if(curIndex < dataCount - 1)
            {
                boneTime = StaticFunc.DisposeTime(GameData.DataLines[curIndex]);
                nBoneTime = StaticFunc.DisposeTime(GameData.DataLines[curIndex+1]);
            }else
            {
                nBoneTime = 0;
                Debug.LogError("finished");
                var msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab,GameData.UiRootPath + GameData.UiPopupPrefab, null);
                msg.Init(" 播放结束！！！ ",1f);
                m_ToolState = 3;
            }
        }
        /// <summary>
        /// Resets to the stopped state, sets GameData.ToolState to 1 so that RefreshSkeletons
        /// applies positions, and reloads every line through WriteAndReadIO.
        /// </summary>
        public void InitPlayer()
        {
            m_StartTime = 0;
            m_DeviationValue = 0;
            m_ToolState = 0;
            GameData.ToolState = 1;
            GameData.DataLines = MonoSingleton<WriteAndReadIO>.instance.ReadLineFromTxt();
        }

        /// <summary>
        /// Needs InitPlayer to have loaded GameData.DataLines, since dataCount is taken from it.
        /// </summary>
        public void FuncPlay()
        {
            MonoSingleton<BodyDataShow>.instance.vixPlayer.Play();
            m_ToolState = 1;
            curIndex = 0;
            dataCount = GameData.DataLines.Length;
        }
        /// <summary>
        /// Only the video and the state stop; curIndex is kept, though FuncPlay resets it to 0
        /// anyway.
        /// </summary>
        public void FuncStop()
        {
            MonoSingleton<BodyDataShow>.instance.vixPlayer.Stop();
            m_ToolState = 0;
        }
        /// <summary>
        /// State 2 halts FixedUpdate's advance until FuncPlay runs again, and FuncPlay restarts
        /// from the first line.
        /// </summary>
        public void FuncPaused()
        {
            Debug.LogError("当前骨骼时间 ：" + curBoneTime + " 视频进度 ： " + MonoSingleton<BodyDataShow>.instance.vixPlayer.time);
            MonoSingleton<BodyDataShow>.instance.vixPlayer.Pause();
            m_ToolState = 2;
        }

        /// <summary>
        /// 开始回放
        /// </summary>
        public void StartPlayer() { FuncPlay(); }
        /// <summary>
        /// 停止回放
        /// </summary>
        public void StopPlayer() { FuncStop(); }
        /// <summary>
        /// 暂定回放
        /// </summary>
        public void PausedPlayer() { FuncPaused(); }
        /// <summary>
        /// 快退
        /// </summary>
        public void BackPlayer()
        {
            // Pausing first stops FixedUpdate from moving curIndex while stepping. The index is
            // clamped at 0; an empty data set shows nothing.
            FuncPaused();
            curIndex -= frameGap;
            if (curIndex < 0) curIndex = 0;
            if (curIndex >= GameData.DataLines.Length) return;
            SetDataToShow();
            Debug.LogError("Back  骨骼时间 ：" + curBoneTime + " 视频进度 ： " + MonoSingleton<BodyDataShow>.instance.vixPlayer.time);
        }
        /// <summary>
        /// 快进
        /// </summary>
        public void ForwardPlayer()
        {
            FuncPaused();
            curIndex += frameGap;
            dataCount = GameData.DataLines.Length;
            // Clamped to the last line. An empty data set leaves index 0 and shows nothing.
            if (curIndex >= dataCount) curIndex = dataCount - 1;
            if (curIndex < 0) { curIndex = 0; return; }
            SetDataToShow();
            Debug.LogError("Forward 骨骼时间 ：" + curBoneTime + " 视频进度 ： " + MonoSingleton<BodyDataShow>.instance.vixPlayer.time);
        }
        /// <summary>
        /// When run with StartCoroutine, starts the video after a 0.8 second wait.
        /// </summary>
        public IEnumerator VideoCoroutine()
        {
            yield return new WaitForSeconds(0.8f);
            MonoSingleton<BodyDataShow>.instance.vixPlayer.Play();
        }

        #region old

        /// <summary>
        /// Timer-driven playback that shows one line every GameData.RecordGap seconds without
        /// reference to the video, and waits one frame at a time while isPaused is set.
        /// </summary>
        public IEnumerator PlayerCoroutine()
        {
            curIndex = 0;
            dataCount = GameData.DataLines.Length;

            while (curIndex < dataCount)
            {
                //判断暂停标识
                if (!isPaused)
                {
                    SetDataToShow();
                    curIndex++;
                    yield return new WaitForSeconds(GameData.RecordGap);
                }
                else
                {
                    yield return null;
                }
            }
            var msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiPopupPrefab, null);
            msg.Init(" 播放结束！！！ ",1f);
        }

        /// <summary>
        /// 将回放数据转换到星星骨骼并表演
        /// </summary>
        public void SetDataToShow()
        {
            // Each line carries its own time and positions; StaticFunc parses both, and a null
            // position list leaves the skeleton as it was.
            var str = GameData.DataLines[curIndex];
            curBoneTime = StaticFunc.DisposeTime(str);
            List<Vector3> pos = StaticFunc.DisposeLine(str);
            if (pos != null)
            {
                RefreshSkeletons(pos);
            }
        }
        public void RefreshSkeletons(List<Vector3> pos)
        {
            // ToolState 0 is set by BodyDataRecordTool.StartRecorder, so positions aren't applied
            // while recording; InitPlayer sets it back to 1.
            if (GameData.ToolState == 0)
            {
                return;
            }
            MonoSingleton<BodyDataShow>.instance.m_bodyShow.SetPos(pos);
        }
        #endregion

    }
}
