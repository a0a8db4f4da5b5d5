/*
 * Shared static store for parsed bone data: the raw lines, plus the times and position lists that
 * are filled in step with each other. It also holds distance thresholds, the record interval and
 * two Limbs results.
 */
using System.Collections.Generic;
using UnityEngine;

public class DanceStaticData
{
    public static List<string> DataStrs = new List<string>();
    public static List<float> DataTimes = new List<float>();
    public static List<List<Vector3>> DataPosV = new List<List<Vector3>>();

    public static float recordGap = 0.1f;//骨骼数据记录间隔
    public static readonly float MaxBoneDis = 0.1f;
    public static readonly float BestBoneDis = 0.05f;
    public static Limbs DancerLimbs;
    public static Limbs PlayerLimbs;
}
