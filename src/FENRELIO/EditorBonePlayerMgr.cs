/*
 * Parses a bone text asset into the shared DanceStaticData lists, then finds the recorded frame
 * that best matches a playback time. PrepareIt must run first: it fills DataTimes and DataPosV in
 * step and sets the time-range fields. UptBone then searches DataTimes through FindTargetIndex,
 * which leaves the match in curBoneIndex and curBoneTime. Each line is expected as
 * "time#x,y,z&x,y,z&...", with invariant-culture numbers.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace FENRELIO
{
    public class EditorBonePlayerMgr
    {
        /// <summary>
        /// 当前时间更接数据索引
        /// </summary>
        public int curBoneIndex;
        /// <summary>
        /// 数据总长度
        /// </summary>
        public int totalBoneNum;
        /// <summary>
        /// 当前数据时间
        /// </summary>
        public float curBoneTime;
        /// <summary>
        /// 数据最小时间
        /// </summary>
        public float minBoneTime;
        /// <summary>
        /// 数据最大时间
        /// </summary>
        public float maxBoneTime;

        public EditorBonePlayerMgr() { }

        public void PrepareIt(TextAsset boneText, ref bool isReady)
        {
            //得到数据行字符串列表
            string[] strs = DanceStaticFunc.SplitText(boneText, '\n');
            // DataStrs, DataTimes and DataPosV are all cleared here, so preparing a second asset
            // replaces the first.
            DanceStaticData.DataStrs.Clear();
            DanceStaticData.DataTimes.Clear();
            DanceStaticData.DataPosV.Clear();
            for (int i = 0; i < strs.Length; i++)
            {
                DanceStaticData.DataStrs.Add(strs[i]);
            }
            //分析数据行
            for (int i = 0; i < DanceStaticData.DataStrs.Count; i++)
            {
                // Lines without exactly one '#', such as a trailing empty line, are skipped, so
                // DataStrs can hold more entries than DataTimes.
                string[] strone = DanceStaticData.DataStrs[i].Split('#');
                if (strone.Length == 2)
                {
                    //获取当前行数据对应的时间值
                    float timei = System.Convert.ToSingle(strone[0], CultureInfo.InvariantCulture);
                    string[] cors = strone[1].Split('&');
                    //获取当前行对应的骨骼列表
                    if (cors.Length > 0)
                    {
                        List<Vector3> bonesLine = new List<Vector3>();
                        for (int k = 0; k < cors.Length; k++)
                        {
                            // Each '&'-separated field becomes one joint, in file order.
                            bonesLine.Add(SplitToVector3(cors[k]));
                        }
                        //储存骨骼列表对应的时间
                        DanceStaticData.DataPosV.Add(bonesLine);
                        DanceStaticData.DataTimes.Add(timei);
                    }
                }
            }
            //初始化骨骼时间相关数据
            curBoneIndex = 0;
            totalBoneNum = DanceStaticData.DataTimes.Count;
            // If no line parsed, DataTimes is empty and reading index 0 throws, so isReady is
            // never set to true.
            curBoneTime = DanceStaticData.DataTimes[0];
            minBoneTime = DanceStaticData.DataTimes[0];
            // Taking the last time as the maximum holds only when lines are in ascending time
            // order, which the search in FindTargetIndex also relies on.
            maxBoneTime = DanceStaticData.DataTimes[totalBoneNum - 1];
            //数据准备完毕
            isReady = true;
        }
        /// <summary>
        /// Parses "x,y,z" with invariant culture. Extra fields are ignored, fewer than three give
        /// Vector3.zero, and a non-numeric field throws FormatException.
        /// </summary>
        private Vector3 SplitToVector3(string str)
        {
            string[] cors = str.Split(',');
            if (cors.Length >= 3)
            {
                float x = System.Convert.ToSingle(cors[0], CultureInfo.InvariantCulture);
                float y = System.Convert.ToSingle(cors[1], CultureInfo.InvariantCulture);
                float z = System.Convert.ToSingle(cors[2], CultureInfo.InvariantCulture);
                return new Vector3(x, y, z);
            }
            return Vector3.zero;
        }
        private int nextInex = 0;
        /// <summary>
        /// Returns the position list of the frame nearest tarLength, once delay is added to each
        /// frame time. It returns null when no frame time plus delay exceeds tarLength, or when the
        /// nearest frame is index 0, because nextInex is reset to 0 first.
        /// </summary>
        public List<Vector3> UptBone(float tarLength, double videoLength, float checkGap, float delay)
        {
            nextInex = 0;
            //获取匹配项索引
            int aimIndex = FindTargetIndex(tarLength, checkGap, delay);
            if (aimIndex != -1 && aimIndex != nextInex)
            {
                //更新骨骼列表
                nextInex = aimIndex;
                return DanceStaticData.DataPosV[nextInex];
            }
            return null;
        }
        /// <summary>
        /// Scans from index 1 for the first frame whose time plus delay passes the target, then
        /// keeps it or the frame before it, whichever is closer; ties keep the later frame. For
        /// example, with times 0.0, 0.1, 0.2, delay 0 and target 0.13, index 2 is found first, but
        /// 0.07 &gt; 0.03 picks index 1.
        /// </summary>
        private int FindTargetIndex(float _tarTime, float _gap, float _delay)
        {
            for (int i = 1; i < DanceStaticData.DataTimes.Count; i++)
            {
                curBoneIndex = i;
                curBoneTime = DanceStaticData.DataTimes[i];
                if (curBoneTime + _delay > _tarTime)
                {
                    curBoneIndex = i;
                    curBoneTime = DanceStaticData.DataTimes[i];
                    if (Mathf.Abs(DanceStaticData.DataTimes[i] + _delay - _tarTime) > Mathf.Abs(DanceStaticData.DataTimes[i - 1] + _delay - _tarTime))
                    {
                        curBoneIndex = i - 1;
                        curBoneTime = DanceStaticData.DataTimes[i - 1];
                    }
                    return curBoneIndex;
                }
            }
            // Reached when every time plus delay is at or below the target; curBoneIndex and
            // curBoneTime are then left at the last frame checked.
            return -1;
        }
    }
}
