/*
 * Records bone data at a fixed interval for a fixed duration. StartRecorder stores the interval
 * and duration in GameData, sets ToolState to 0 and starts RecordCoroutine. That coroutine calls
 * StaticFunc.RecordToFile, then waits RecordGap seconds, and repeats until IsContinueRecord
 * reports that the duration has passed. RecordThread is another loop, which compares curTime
 * (copied from Time.time each Update) with the time of its last write.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using UnityEngine;

namespace FENRELIO.Recorder
{
    /// <summary>
    /// 骨骼数据记录、回放工具
    /// </summary>
    public class BodyDataRecordTool : MonoSingleton<BodyDataRecordTool>
    {
        Thread subThread;
        float curTime;

        /// <summary>
        /// 开始数据记录
        /// </summary>
        public void StartRecorder(float gap, int time)
        {
            // Zero or negative values are still stored in GameData, but no recording starts.
            GameData.ToolState = 0;
            GameData.RecordTime = time;
            GameData.RecordGap = gap;
            GameData.m_startTime = DateTime.Now;

            if (GameData.RecordGap > 0 && GameData.RecordTime > 0)
            {
                // The coroutine is started by name so that StopRecorder's StopCoroutine with the
                // same string can end it; StopCoroutine by string only stops coroutines started by
                // string.
                StartCoroutine("RecordCoroutine");
            }
        }
        /// <summary>
        /// 停止数据记录
        /// </summary>
        public void StopRecorder()
        {
            // Stopping this way skips the end popup, because the code after the loop never runs.
            StopCoroutine("RecordCoroutine");
        }

        public static string DataPath;

        void Start()
        {
            DataPath = Application.dataPath;
        }

        void Update()
        {
            curTime = Time.time;
        }

        public void RecordThread()
        {
            float recordTime = 0;
            GameData.NormalizationBone = Vector3.zero;

            // The loop spins without waiting, writing whenever curTime is at least RecordGap past
            // the previous write, until the duration ends.
            while (IsContinueRecord())
            {
                if (curTime - recordTime >= GameData.RecordGap)
                {
                    StaticFunc.RecordToFile();
                    recordTime = curTime;
                }
            }
            var msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiPopupPrefab, null);
            msg.Init(" 数据记录结束 ", 1f);
        }

        public IEnumerator RecordCoroutine()
        {
            // Clearing the reference joint lets BodyDataShow.SetSkeletonsPos pick a new one on its
            // next reset call.
            GameData.NormalizationBone = Vector3.zero;
            while (IsContinueRecord())
            {
                StaticFunc.RecordToFile();
                yield return new WaitForSeconds(GameData.RecordGap);
            }
            var msg = BaseT<PopupMsg>.Create(EAssetType.UIPrefab, GameData.UiRootPath + GameData.UiPopupPrefab, null);
            msg.Init(" 数据记录结束 ", 1f);
        }
        bool IsContinueRecord()
        {
            // With RecordTime 30, the first check made more than 30 seconds after the start time
            // ends recording.
            if ((DateTime.Now - GameData.StartTime).TotalSeconds > GameData.RecordTime)
            {
                return false;
            }
            return true;
        }
    }
}
