/*
 * Process-wide static state shared by the record, play and compare tools: tool state, timing,
 * parsed file lines, limb buffers, device choice, resource paths and bone-distance thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENRELIO.Recorder
{
    public class GameData
    {
        /// <summary>
        /// 0 routes live skeleton data to the first body display and 2 to the second; StartCompare
        /// sets 2.
        /// </summary>
        public static int ToolState;
        public static DateTime m_startTime;
        public static int RecordTime;
        public static string[] DataLines;
        public static string DataPic;
        public static string[] EventLines;
        public static int NextEvId;
        public static Limbs SourceLimbs;
        public static Limbs TargetLimbs;
        public static Device CurDevice;

        public static DateTime StartTime
        {
            get
            {
                return m_startTime;
            }
        }

        public static readonly string UiRootPath = "UI/";
        public static readonly string UiRecordPrefab = "BodyDataRecordTool";
        public static readonly string UiPlayerPrefab = string.Empty;
        public static readonly string UiTimeDownPrefab = "TimeDown";
        public static readonly string UiPopupPrefab = "PopupMsgBox";
        public static readonly string EventTxtName = "EventData";
        /// <summary>
        /// In CompareBonesDis, distances under BestBoneDis count as best and distances under
        /// MaxBoneDis as acceptable.
        /// </summary>
        public static readonly float MaxBoneDis = 0.1f;
        public static readonly float BestBoneDis = 0.05f;
        /// <summary>
        /// Vector3.zero means unset; RecordToFile then takes the first live joint.
        /// </summary>
        public static Vector3 NormalizationBone = Vector3.zero;
        /// <summary>
        /// Live joint positions, replaced or refilled every frame by the device update code.
        /// </summary>
        public static List<Vector3> skeletonPos = new List<Vector3>();
        public static float RecordGap = 0.1f;
        public static List<Vector3> ReadSkeletonPos = new List<Vector3>();
    }
}
