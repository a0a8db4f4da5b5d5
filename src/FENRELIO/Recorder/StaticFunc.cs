/*
 * Static helpers for skeleton comparison and for the recording text format. RecordToFile writes
 * the live joints from GameData.skeletonPos as one line per call, "seconds#x,y,z&x,y,z…".
 * DisposeLine and DisposeTime parse that format back, DisposeLine filling the shared
 * GameData.ReadSkeletonPos list. CompareSkeletons colours the target bone sprites by per-bone
 * distance, using CompareBonesDis and the GameData thresholds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using UnityEngine;

namespace FENRELIO.Recorder
{
    public class StaticFunc
    {
        public static void CompareSkeletons(List<Transform> sourceBones, List<Transform> targetBones)
        {
            // Lists of different lengths are not compared at all.
            if (sourceBones.Count != targetBones.Count)
            {
                return;
            }
            for (int i = 0; i < sourceBones.Count; i++)
            {
                // Bones are paired by list index.
                int state = CompareBonesDis(sourceBones[i].position, targetBones[i].position, GameData.MaxBoneDis, GameData.BestBoneDis);
                UISprite sprite = targetBones[i].GetComponent<UISprite>();
                if (sprite == null)
                {
                    // The first bone without a UISprite ends the pass and leaves the later bones
                    // uncoloured.
                    return;
                }
                switch (state)
                {
                    case 0:
                        sprite.color = Color.red;
                        break;
                    case 1:
                        sprite.color = Color.green;
                        break;
                    case 2:
                        sprite.color = Color.yellow;
                        break;
                }
            }
        }

        /// <summary>
        /// Returns 1 for best, 2 for acceptable and 0 for too far. Both tests are strict, so with
        /// the GameData thresholds 0.03 gives 1, 0.07 gives 2 and 0.1 gives 0.
        /// </summary>
        public static int CompareBonesDis(Vector3 bone1, Vector3 bone2, float maxDis, float bestDis)
        {
            float dis = Vector3.Distance(bone1, bone2);
            if (dis < bestDis)
            {
                return 1;
            }
            return dis < maxDis ? 2 : 0;
        }

        public static void CompareBones(List<Vector3> sourcePos, List<Vector3> targetPos)
        {
        }

        public static void RecordToFile()
        {
            // Elapsed time is measured from GameData.StartTime, so m_startTime must be set when
            // recording begins.
            TimeSpan elapsed = DateTime.Now - GameData.StartTime;
            // On the first recorded frame, when no bone is set, the first live joint becomes the
            // normalization reference; with no joints nothing is written.
            if (GameData.NormalizationBone == Vector3.zero)
            {
                if (GameData.skeletonPos == null || GameData.skeletonPos.Count <= 0)
                {
                    return;
                }
                GameData.NormalizationBone = GameData.skeletonPos[0];
            }
            List<Vector3> normalized = NormalizationVector3(GameData.NormalizationBone, GameData.skeletonPos);
            // The time uses the current culture and the points use the invariant one, e.g. a frame
            // at 1.2345 s writes 1.235#0.1,0.2,1.5&0.3,0.4,1.6.
            string timeText = elapsed.TotalSeconds.ToString("F3");
            List<string> points = new List<string>();
            foreach (Vector3 pos in normalized)
            {
                points.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", pos.x, pos.y, pos.z));
            }
            string line = timeText + "#" + string.Join("&", points.ToArray());
            WriteAndReadIO.instance.WriteIntoTxt(line);
        }

        public static void RecordEventToFile(string recTime, string txtName)
        {
            if (recTime == null)
            {
                return;
            }
            WriteAndReadIO.instance.WriteIntoTxt(recTime, txtName);
        }

        /// <summary>
        /// Returns rawData as given, so the written points are the raw joint positions.
        /// </summary>
        public static List<Vector3> NormalizationVector3(Vector3 standardData, List<Vector3> rawData)
        {
            return rawData;
        }

        public static float NormalizationBodyScale(Vector3 oriHip, Vector3 oriShoulder, Vector3 tarHip, Vector3 tarShoulder)
        {
            // Ratio of the squared shoulder-to-hip lengths: 0.5 against 0.25 gives 0.25 / 0.0625 =
            // 4. An equal target hip and shoulder divides by zero and yields infinity or NaN.
            return (oriShoulder - oriHip).sqrMagnitude / (tarShoulder - tarHip).sqrMagnitude;
        }

        /// <summary>
        /// Parses one recorded line. Null input, a missing or extra '#', or any point without
        /// exactly three parts returns null.
        /// </summary>
        public static List<Vector3> DisposeLine(string str)
        {
            if (str == null)
            {
                return null;
            }
            string[] parts = str.Split('#');
            if (parts.Length != 2)
            {
                return null;
            }
            // The time text before the '#' is kept in GameData.DataPic.
            GameData.DataPic = parts[0];
            string[] points = parts[1].Split('&');
            // Reuses the shared list, so the next call overwrites the returned list, and a failed
            // parse leaves it partly filled.
            GameData.ReadSkeletonPos.Clear();
            foreach (string point in points)
            {
                string[] xyz = point.Split(',');
                if (xyz.Length != 3)
                {
                    return null;
                }
                // Invariant parsing matches the writer; a non-numeric part throws FormatException.
                float x = (float)Convert.ToDouble(xyz[0], CultureInfo.InvariantCulture);
                float y = (float)Convert.ToDouble(xyz[1], CultureInfo.InvariantCulture);
                float z = (float)Convert.ToDouble(xyz[2], CultureInfo.InvariantCulture);
                GameData.ReadSkeletonPos.Add(new Vector3(x, y, z));
            }
            return GameData.ReadSkeletonPos;
        }

        /// <summary>
        /// Reads only the time text, parsed with the current culture, and returns 0 for null or
        /// malformed lines.
        /// </summary>
        public static double DisposeTime(string str)
        {
            if (str == null)
            {
                return 0;
            }
            string[] parts = str.Split('#');
            if (parts.Length == 2)
            {
                return Convert.ToDouble(parts[0]);
            }
            return 0;
        }

        public static void LoadPNG(string pngPath)
        {
            List<string> files = new List<string>();
            files.AddRange(Directory.GetFiles(Application.dataPath + "/" + pngPath + "/", "*.PNG"));
        }
    }
}
