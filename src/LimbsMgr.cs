/*
 * Scores how closely two poses match by comparing limb direction vectors. Both overloads turn the
 * joint positions into lists, which CalcLimbs feeds into the shared GameData.SourceLimbs and
 * TargetLimbs, each created on first use. Each limb vector pair is then compared by angle. The
 * Transform overload scores fixed angle bands and colours the matching target joint. The array
 * overload gives a limb its weight when the angle is inside that limb's limit. It also overwrites
 * the static limit and weight lists that the int-id CompareLimb reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Recorder = FENRELIO.Recorder;

public class LimbsMgr
{

    /// <summary>
    /// Per-limb angle limits and weights as text, indexed by limb ids 0–7; they can be null after a
    /// call to the array overload.
    /// </summary>
    public static List<String> angleLimits = new List<string>();
    public static List<String> weights = new List<string>();
    /// <summary>
    /// Compare bone similarity
    /// </summary>
    /// <param name="sourceBones"></param>
    /// <param name="targetBones"></param>
    /// <returns></returns>
    public static int CompareLimbs(List<Transform> sourceBones, List<Transform> targetBones)
    {
        int score = 0;
        // The Limbs instances are created once and reused, so each call overwrites the previous
        // limb data.
        if (Recorder.GameData.SourceLimbs == null)
        {
            Recorder.GameData.SourceLimbs = new Limbs();
        }
        if (Recorder.GameData.TargetLimbs == null)
        {
            Recorder.GameData.TargetLimbs = new Limbs();
        }
        List<Vector3> posSource = new List<Vector3>();
        foreach (var pos in sourceBones)
        {
            posSource.Add(pos.position);
        }
        List<Vector3> posTarget = new List<Vector3>();
        foreach (var pos in targetBones)
        {
            posTarget.Add(pos.position);
        }
        Recorder.GameData.SourceLimbs.CalcLimbs(posSource);
        Recorder.GameData.TargetLimbs.CalcLimbs(posTarget);
        //spine
        int temScore = CompareLimb(Recorder.GameData.SourceLimbs.SpineMain, Recorder.GameData.TargetLimbs.SpineMain, "spine");
        // Target joints are coloured by index, so targetBones needs at least 19 entries or the
        // call throws.
        SetJointsState(targetBones[0], temScore);

        //LeftArm
        int temScore2 = CompareLimb(Recorder.GameData.SourceLimbs.ElbowLeft, Recorder.GameData.TargetLimbs.ElbowLeft, "elbowLeft");
        SetJointsState(targetBones[5], temScore2);

        int temScore3 = CompareLimb(Recorder.GameData.SourceLimbs.ElbowRight, Recorder.GameData.TargetLimbs.ElbowRight, "elbowRight");
        SetJointsState(targetBones[9], temScore3);

        int temScore4 = CompareLimb(Recorder.GameData.SourceLimbs.HandLeft, Recorder.GameData.TargetLimbs.HandLeft, "HandLeft");
        SetJointsState(targetBones[7], temScore4);

        int temScore5 = CompareLimb(Recorder.GameData.SourceLimbs.HandRight, Recorder.GameData.TargetLimbs.HandRight, "HandRight");
        SetJointsState(targetBones[11], temScore5);

        int temScore6 = CompareLimb(Recorder.GameData.SourceLimbs.CalfLeft, Recorder.GameData.TargetLimbs.CalfLeft, "CalfLeft");
        SetJointsState(targetBones[14], temScore6);
        int temScore7 = CompareLimb(Recorder.GameData.SourceLimbs.CalfRight, Recorder.GameData.TargetLimbs.CalfRight, "CalfRight");
        SetJointsState(targetBones[18], temScore7);
        // Seven limbs at 2 to 10 points each give 14 to 70. All under 10° scores 70, which
        // DataCompareTool grades Perfect.
        score = temScore + temScore2 + temScore3 + temScore4 + temScore5 + temScore6 + temScore7;
        return score;
    }

    public static int CompareLimbs(Vector3[] sourceBones, Vector3[] targetBones, List<String> _angleLimits = null, List<String> _weights = null,bool needRecord=false)
    {
        // Null lists make every limb score 0.
        angleLimits = _angleLimits;
        weights = _weights;
        int score = 0;
        if (Recorder.GameData.SourceLimbs == null)
        {
            Recorder.GameData.SourceLimbs = new Limbs();
        }
        if (Recorder.GameData.TargetLimbs == null)
        {
            Recorder.GameData.TargetLimbs = new Limbs();
        }
        List<Vector3> posSource = sourceBones.ToList<Vector3>();
        List<Vector3> posTarget = targetBones.ToList<Vector3>();
        Recorder.GameData.SourceLimbs.CalcLimbs(posSource);
        Recorder.GameData.TargetLimbs.CalcLimbs(posTarget);
        //head
        int temScoreHead = CompareLimb(Recorder.GameData.SourceLimbs.Head, Recorder.GameData.TargetLimbs.Head, 0);
        //spine
        int temScore = CompareLimb(Recorder.GameData.SourceLimbs.SpineMain, Recorder.GameData.TargetLimbs.SpineMain, 1);
        //LeftArm
        int temScore2 = CompareLimb(Recorder.GameData.SourceLimbs.ElbowLeft, Recorder.GameData.TargetLimbs.ElbowLeft, 2);
        int temScore3 = CompareLimb(Recorder.GameData.SourceLimbs.ElbowRight, Recorder.GameData.TargetLimbs.ElbowRight, 3);
        int temScore4 = CompareLimb(Recorder.GameData.SourceLimbs.HandLeft, Recorder.GameData.TargetLimbs.HandLeft, 4);
        int temScore5 = CompareLimb(Recorder.GameData.SourceLimbs.HandRight, Recorder.GameData.TargetLimbs.HandRight, 5);
        int temScore6 = CompareLimb(Recorder.GameData.SourceLimbs.CalfLeft, Recorder.GameData.TargetLimbs.CalfLeft, 6);
        int temScore7 = CompareLimb(Recorder.GameData.SourceLimbs.CalfRight, Recorder.GameData.TargetLimbs.CalfRight, 7);
        // If every weight entry is non-numeric and all eight limbs are inside their limits, the
        // sum is 6 × 1 + 2 × 2 = 10.
        score = temScore + temScore2 + temScore3+ temScore4 + temScore5 + temScore6 + temScore7+ temScoreHead+0;
        return score;
    }


    /// <summary>
    /// Compare the similarity between controlling bone parts and controlled bone parts
    /// </summary>
    /// <param name="source">Control bone</param>
    /// <param name="target">Controlled bone</param>
    /// <param name="limbName">Spine,Elbow,Wrist,Thigh,Calf</param>
    /// <returns></returns>
    public static int CompareLimb(Vector3 source, Vector3 target, String limbName)
    {
        float sima = Vector3.Angle(source, target);
        if (sima < 10)
        {
            return 10;
        }
        else if (sima < 20)
        {
            return 8;
        }
        else if (sima < 30)
        {
            return 6;
        }
        else if (sima < 40)
        {
            return 4;
        }
        else
        {
            return 2;
        }
    }
    public static int CompareLimb(Vector3 source, Vector3 target, int limbId)
    {
        float angle = Vector3.Angle(source, target);
        // If either list is null, the limb scores 0.
        if (weights != null && angleLimits != null)
        {
            int weight = 1;
            // A non-numeric weight falls back to 2 for the hand ids 4 and 5 and to 1 for the
            // others.
            if (!int.TryParse(weights[limbId], out weight))
            {
                if (limbId == 4 || limbId == 5)
                    weight = 2;
                else
                    weight = 1;
            }
            // Strict test with a current-culture parse: a limit of "30" scores the weight at 29.9°
            // and 0 at 30°.
            return angle < Convert.ToSingle(angleLimits[limbId]) ? weight : 0;
        }
        return 0;
    }

    /// <summary>
    /// Scores 2 and 4 fall to the default red, so only 6, 8 and 10 get their own colours. Joints
    /// without a MeshRenderer are skipped.
    /// </summary>
    private static void SetJointsState(Transform bone, int state)
    {
        MeshRenderer r = bone.GetComponent<MeshRenderer>();
        if (r == null)
            return;
        switch (state)
        {
            default:
                r.material.color = Color.red;
                break;
            case 6:
                r.material.color = Color.yellow;
                break;
            case 8:
                r.material.color = Color.cyan;
                break;
            case 10:
                r.material.color = Color.green;
                break;
        }
    }
}
