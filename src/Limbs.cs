/*
 * Derives ten limb direction vectors from joint positions indexed by the Kinect JointType enum.
 * Each vector is the end joint minus the start joint, with z discarded. DanceStaticData keeps one
 * instance for the dancer and one for the player.
 */
using UnityEngine;
using System.Collections.Generic;
using Windows.Kinect;

public class Limbs
{
    public ulong uId;
    public Vector3 SpineMain;//脊椎主干（头箱）
    public Vector3 Head;//头部

    public Vector3 ElbowLeft; //左肩摔
    public Vector3 ElbowRight; //右肩摔
    public Vector3 HandLeft; //左手
    public Vector3 HandRight; //右手

    public Vector3 ThighLeft; //左大腿
    public Vector3 ThighRight; //右大腿
    public Vector3 CalfLeft; //左小腿
    public Vector3 CalfRight; //右小腿

    public void CalcLimbs(List<Vector3> bones)
    {
        // With fewer than 20 joints, every field keeps its value from the previous call.
        if (bones.Count < 20)
        {
            return;
        }
        // Each field is a vector between two joints, not an angle; Head is the Head joint minus
        // the SpineMid joint.
        this.Head = LimbAngle(bones, JointType.Head, JointType.SpineMid);
        this.SpineMain = LimbAngle(bones, JointType.SpineMid, JointType.SpineBase);
        this.ElbowLeft = LimbAngle(bones, JointType.ShoulderLeft, JointType.ElbowLeft);
        this.ElbowRight = LimbAngle(bones, JointType.ShoulderRight, JointType.ElbowRight);
        this.HandLeft = LimbAngle(bones, JointType.ElbowLeft, JointType.WristLeft);
        this.HandRight = LimbAngle(bones, JointType.ElbowRight, JointType.WristRight);
        this.ThighLeft = LimbAngle(bones, JointType.HipLeft, JointType.KneeLeft);
        this.ThighRight = LimbAngle(bones, JointType.HipRight, JointType.KneeRight);
        this.CalfLeft = LimbAngle(bones, JointType.KneeLeft, JointType.AnkleLeft);
        this.CalfRight = LimbAngle(bones, JointType.KneeRight, JointType.AnkleRight);
    }
    private Vector3 LimbAngle(List<Vector3> bones, JointType end, JointType start)
    {
        // The Vector2 cast zeroes z, so Head (0.1, 0.8, 2.0) minus SpineMid (0.1, 0.3, 2.1) gives
        // (0, 0.5, 0).
        Vector3 vec = (Vector2)(bones[(int)end] - bones[(int)start]);
        
        return vec;
    }
}
