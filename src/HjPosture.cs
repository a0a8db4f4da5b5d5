/*
 * Derives joint angles and motion rates from a list of skeleton points indexed by JointIndex, plus
 * the unnamed slots 3, 7, 11, 15 and 19, so every list passed in needs at least 20 entries. For
 * each joint, ComputeJointAngle and ComputePlaneNormalVector take the segment toward the point
 * before it and the segment from the point after it. The first turns them into a bend of 0 to 360
 * degrees; the second turns them into a plane normal that ComputeAxisAngle compares with the world
 * axes. ComputeEulerAngle builds a three-vector frame through JointXVec, JointYVec and JointZVec
 * and reads pitch, yaw and roll from it. The velocity and acceleration methods take differences of
 * the bend against values stored by the previous call. Everything lives in one lazily created
 * instance, so the stored history and the m_ frame vectors are shared by every caller.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HjPosture
{
    private static HjPosture _instance = null;
    /// <summary>
    /// Created on first access and reused afterwards, so every caller shares the stored angle
    /// history and the m_ frame vectors; no method here resets them.
    /// </summary>
    public static HjPosture Ins
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HjPosture();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Angle seen by the previous velocity call, starting at 0; ChangeLastAngularVelocity adds the
    /// step to it, which leaves it equal to that angle.
    /// </summary>
    float lastAngularVelocity;

    /// <summary>
    /// Angle change since the previous velocity call, before division by fixedTime.
    /// </summary>
    float currentAngularVelocity;

    /// <summary>
    /// Previous angle for the acceleration calculation, kept in its own field so velocity calls do
    /// not change what acceleration compares against.
    /// </summary>
    float lastAngularVelocityAcc;

    /// <summary>
    /// Latest angle step seen by the acceleration calculation.
    /// </summary>
    float currentAngularVelocityAcc;

    /// <summary>
    /// Holds the previous call's angle step, copied in by ChangeLastAngularAcceleration.
    /// </summary>
    float lastAngularAcceleration;

    /// <summary>
    /// Difference of the last two steps, before division by fixedTime squared.
    /// </summary>
    float currentAngularAcceleration;

    /// <summary>
    /// Values are slots in skeletonPos; the gaps 3, 7, 11, 15 and 19 have no name here and are read
    /// by number as the point beyond the end joint of a chain.
    /// </summary>
    public enum JointIndex
    {

        //  髋关节 << Hip_center
        HIP_CENTER = 0,
        //  脊关节 << Spine
        SPINE = 1,
        //  肩关节 << Shoulder_center
        SHOULDER_CENTER = 2,
        //   左肩 << Shoulder_left
        SHOULDER_LEFT = 4,
        //  左肘 << Elbow_left
        ELBOW_LEFT = 5,
        //  左腕 << Wrist_left
        WRIST_LEFT = 6,
        //   右肩 << Shoulder_right
        SHOULDER_RIGHT = 8,
        //  右肘 << Elbow_right
        ELBOW_RIGHT = 9,
        //  右腕 << Wrist_right
        WRIST_RIGHT = 10,

        //   左髋 << Hip_Left
        HIP_LEFT = 12,
        //  左膝 << Knee_left
        KNEE_LEFT = 13,
        //  左踝 << Ankle_left
        ANKLE_LEFT = 14,
        //   右髋 << Hip_Right
        HIP_RIGHT = 16,
        //  右膝 << Knee_right
        KNEE_RIGHT = 17,
        //  右踝 << Ankle_right
        ANKLE_RIGHT = 18
    }

    /// <summary>
    /// 姿态描述结构体
    /// </summary>
    public struct EulerAngle
    {
        /// <summary>
        /// Degrees from ComputePlusMinusEulerAngle, each within -90 to 90.
        /// </summary>
        public float Pitch;
        public float Yaw;
        public float Roll;
    }

    /// <summary>
    /// 轴角度
    /// </summary>
    public struct AxisAngle
    {
        /// <summary>
        /// Filled by ComputeAxisAngle, each within 0 to 90 degrees.
        /// </summary>
        public float xAxisAngle;
        public float yAxisAngle;
        public float zAxisAngle;
    }

    /// <summary>
    /// X, Y and Z are written by ComputeEulerAngle and read back by JointZVec; for the ankles the
    /// roles of X and Z are exchanged.
    /// </summary>
    Vector3 m_JointXVec;

    Vector3 m_JointYVec;

    Vector3 m_JointZVec;

    /// <summary>
    /// Z with its vertical part removed, that is, projected onto the horizontal plane.
    /// </summary>
    Vector3 m_JointZProVec;

    /// <summary>
    /// Cross of Z and its horizontal projection: horizontal, at right angles to Z's heading,
    /// flipping with the sign of Z's vertical part, and zero when Z is purely horizontal or purely
    /// vertical.
    /// </summary>
    Vector3 m_JointNormalVec;

    /// <summary>
    /// Plane normal from ComputePlaneNormalVector, measured against the world axes in
    /// ComputeAxisAngle.
    /// </summary>
    Vector3 m_AxisVec;

    /// <summary>
    /// Each case passes ComputeAngle the vector from the joint to the point before it and the
    /// vector from the point after it to the joint, so a straight chain gives parallel vectors and
    /// 180. Example: with the joint at (0,0), the point before at (0,1) and the point after at
    /// (1,0), the vectors are (0,1) and (-1,0), cross z is 1 and the result is 180 - 90 = 90. With
    /// the point after at (-1,0) instead, cross z is -1 and the result is 270.
    /// </summary>
    public float ComputeJointAngle(JointIndex Index, List<Vector3> skeletonPos)
    {
        float angle = 0;
        switch (Index)
        {
            // The hip center pairs the direction toward the spine with the segment running from
            // the left hip to the center.
            case JointIndex.HIP_CENTER:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SPINE] - skeletonPos[(int)JointIndex.HIP_CENTER], skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_LEFT]);
                break;
            case JointIndex.SPINE:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.SPINE], skeletonPos[(int)JointIndex.SPINE] - skeletonPos[(int)JointIndex.SHOULDER_CENTER]);
                break;
            case JointIndex.SHOULDER_CENTER:
                // Slot 3 is the unnamed point beyond the shoulder center.
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.SHOULDER_CENTER], skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[3]);
                break;
            case JointIndex.SHOULDER_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SHOULDER_LEFT], skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.ELBOW_LEFT]);
                break;
            case JointIndex.ELBOW_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.ELBOW_LEFT], skeletonPos[(int)JointIndex.ELBOW_LEFT] - skeletonPos[(int)JointIndex.WRIST_LEFT]);
                break;
            case JointIndex.WRIST_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.ELBOW_LEFT] - skeletonPos[(int)JointIndex.WRIST_LEFT], skeletonPos[(int)JointIndex.WRIST_LEFT] - skeletonPos[7]);
                break;
            case JointIndex.SHOULDER_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SHOULDER_RIGHT], skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.ELBOW_RIGHT]);
                break;
            case JointIndex.ELBOW_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.ELBOW_RIGHT], skeletonPos[(int)JointIndex.ELBOW_RIGHT] - skeletonPos[(int)JointIndex.WRIST_RIGHT]);
                break;
            case JointIndex.WRIST_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.ELBOW_RIGHT] - skeletonPos[(int)JointIndex.WRIST_RIGHT], skeletonPos[(int)JointIndex.WRIST_RIGHT] - skeletonPos[11]);
                break;
            case JointIndex.HIP_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_LEFT], skeletonPos[(int)JointIndex.HIP_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT]);
                break;
            case JointIndex.KNEE_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.HIP_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT], skeletonPos[(int)JointIndex.KNEE_LEFT] - skeletonPos[(int)JointIndex.ANKLE_LEFT]);
                break;
            case JointIndex.ANKLE_LEFT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.KNEE_LEFT] - skeletonPos[(int)JointIndex.ANKLE_LEFT], skeletonPos[(int)JointIndex.ANKLE_LEFT] - skeletonPos[15]);
                break;
            case JointIndex.HIP_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_RIGHT], skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT]);
                break;
            case JointIndex.KNEE_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT], skeletonPos[(int)JointIndex.KNEE_RIGHT] - skeletonPos[(int)JointIndex.ANKLE_RIGHT]);
                break;
            case JointIndex.ANKLE_RIGHT:
                angle = ComputeAngle(skeletonPos[(int)JointIndex.KNEE_RIGHT] - skeletonPos[(int)JointIndex.ANKLE_RIGHT], skeletonPos[(int)JointIndex.ANKLE_RIGHT] - skeletonPos[19]);
                break;
            // A value outside the enum, such as a cast integer, leaves the angle at 0.
            default: break;
        }
        return angle;
    }

    /// <summary>
    /// Example: the stored angle is 170, ComputeJointAngle now gives 176 and fixedTime is 0.02, so
    /// the step is 6, the stored angle becomes 176 and the result is 300 degrees per second. The
    /// first call compares against 0 and so returns angle / fixedTime. A fixedTime of 0 gives
    /// infinity, or NaN when the step is also 0.
    /// </summary>
    public float ComputeJointAngularVelocity(JointIndex Index, float fixedTime, List<Vector3> skeletonPos)
    {
        float angle = ComputeJointAngle(Index, skeletonPos);

        // The stored value is the previous angle, so this is the change since the last call.
        currentAngularVelocity = angle - lastAngularVelocity;

        // Must run after the step is computed: adding the step to the stored angle leaves it equal
        // to the current angle for the next call.
        ChangeLastAngularVelocity();

        // FloatAbs drops the direction, so bending either way gives a positive rate.
        return FloatAbs(currentAngularVelocity / fixedTime);

    }

    /// <summary>
    /// Second difference: the step (angle - stored angle) minus the stored step, divided by
    /// fixedTime squared. Example: stored angle 10, stored step 0, new angle 14 gives a step of 4
    /// and returns 4/fixedTime². The history is shared by all joints, like the velocity history.
    /// </summary>
    public float ComputeJointAngularAcceleration(JointIndex Index, float fixedTime, List<Vector3> skeletonPos)
    {
        float angle = ComputeJointAngle(Index, skeletonPos);

        // Step since the previous acceleration call, measured against this method's own stored
        // angle.
        currentAngularVelocityAcc = angle - lastAngularVelocityAcc;

        // Subtracting the previous step gives the second difference, still in degrees per call
        // squared.
        currentAngularAcceleration = currentAngularVelocityAcc - lastAngularAcceleration;

        // Has to follow both subtractions, because it overwrites the stored angle and step they
        // read.
        ChangeLastAngularAcceleration();

        // As with velocity, the sign is dropped, and a fixedTime of 0 yields infinity or NaN.
        return FloatAbs(currentAngularAcceleration / (fixedTime * fixedTime));
    }

    /// <summary>
    /// The assignment order matters because JointZVec reads the m_ fields rather than its
    /// arguments, so X (for the ankles, Z) and Y must be stored before it runs. For the ankles,
    /// JointXVec's ankle-minus-foot direction becomes Z, and the cross product of Y and Z becomes
    /// X.
    /// </summary>
    public EulerAngle ComputeEulerAngle(JointIndex Index, List<Vector3> skeletonPos)
    {
        EulerAngle angle = new EulerAngle();

        if (Index == JointIndex.ANKLE_LEFT || Index == JointIndex.ANKLE_RIGHT)
        {
            m_JointZVec = JointXVec(Index, skeletonPos);
        }
        else
        {
            m_JointXVec = JointXVec(Index, skeletonPos);
        }
        m_JointYVec = JointYVec(Index, skeletonPos);

        if (Index == JointIndex.ANKLE_LEFT || Index == JointIndex.ANKLE_RIGHT)
        {
            m_JointXVec = JointZVec(Index, skeletonPos);
        }
        else
        {
            m_JointZVec = JointZVec(Index, skeletonPos);
        }
        // Removing Z's vertical part makes the cross product below a horizontal vector whose
        // direction depends on Z's heading.
        m_JointZProVec = Vector3.ProjectOnPlane(m_JointZVec, Vector3.up);
        m_JointNormalVec = Vector3.Cross(m_JointZVec, m_JointZProVec);

        // Folded angle between Z and up. For Z = (0, 0.707, 0.707) the angle is 45 and so is the
        // result; cross(Z, up).z equals Z.x, so a Z pointing toward negative x makes pitch
        // negative.
        angle.Pitch = ComputePlusMinusEulerAngle(m_JointZVec, Vector3.up);
        // Yaw measures the horizontal normal against world forward, so it changes as Z turns about
        // the vertical.
        angle.Yaw = ComputePlusMinusEulerAngle(m_JointNormalVec, Vector3.forward);
        // Roll measures the same normal against the joint's own Y vector rather than a world axis.
        angle.Roll = ComputePlusMinusEulerAngle(m_JointNormalVec, m_JointYVec);
        return angle;
    }

    /// <summary>
    /// Measures the normal of the joint's two segments against each world axis, using the unsigned
    /// fold. Both 30 and 150 degrees from an axis give 60, so each value is how far the normal
    /// leans out of the plane perpendicular to that axis.
    /// </summary>
    public AxisAngle ComputeAxisAngle(JointIndex Index, List<Vector3> skeletonPos)
    {
        AxisAngle angle = new AxisAngle();

        m_AxisVec = ComputePlaneNormalVector(Index, skeletonPos);

        angle.xAxisAngle = ComputeEulerAngle(m_AxisVec, Vector3.right);
        angle.yAxisAngle = ComputeEulerAngle(m_AxisVec, Vector3.up);
        angle.zAxisAngle = ComputeEulerAngle(m_AxisVec, Vector3.forward);

        return angle;
    }

    // 将最新的角度作为人体某关节的上一帧角度存储起来
    private void ChangeLastAngularVelocity()
    {
        // The step is the current angle minus the stored one, so adding it leaves the current
        // angle.
        lastAngularVelocity += currentAngularVelocity;
    }

    // 将最新的角度以及角度变化率作为人体某关节的上一帧角度和角度变化率存储起来
    private void ChangeLastAngularAcceleration()
    {
        // Stored angle becomes the current angle, as in ChangeLastAngularVelocity.
        lastAngularVelocityAcc += currentAngularVelocityAcc;
        // The step is kept, not the acceleration, so the next call can subtract it.
        lastAngularAcceleration = currentAngularVelocityAcc;
    }

    // 通过两个向量计算出来两个向量之间的夹角
    //  向量的维度是XY
    private float ComputeAngle(Vector3 from, Vector3 to)
    {
        // Vector3.Angle lies in 0 to 180, so the result spans 0 to 360. It is 180 minus the angle
        // when from.x*to.y exceeds from.y*to.x, and 180 plus it otherwise, which includes parallel
        // vectors; the z parts affect the angle but not the side.
        if (Vector3.Cross(from, to).z > 0)
            return 180 - Vector3.Angle(from, to);
        else
            return 180 + Vector3.Angle(from, to);
    }

    // 通过两个向量去计算出来俩个向量之间的夹角
    // 向量的维度XYZ，欧拉角
    private float ComputeEulerAngle(Vector3 from, Vector3 to)
    {
        // Folds the 0 to 180 angle into its distance from 90, giving the angle between from and
        // the plane perpendicular to to, with no sign: 120 becomes 30 and 30 becomes 60.
        float angle = Vector3.Angle(from, to);
        if (angle >= 90)
        {
            if (angle == 90)
            {
                return angle;
            }
            else
            {
                float subAngle = 180 - angle;
                // 90 - (180 - angle) equals angle - 90, for example 120 - 90 = 30.
                angle = 90 - subAngle;
            }
        }
        else
        {
            float subAngle = 90 - angle;
            angle = subAngle;
        }
        return angle;
    }

    /// <summary>
    /// 区分左右的计算方向
    /// </summary>
    private float ComputePlusMinusEulerAngle(Vector3 from, Vector3 to)
    {
        // Same fold as the unsigned version; afterwards a negative z in this cross product makes
        // the result negative, so values run from -90 to 90.
        Vector3 dotVec = Vector3.Cross(from, to);
        float angle = Vector3.Angle(from, to);
        if (angle >= 90)
        {
            if (angle == 90)
            {
                return angle;
            }
            else
            {
                float subAngle = 180 - angle;
                angle = 90 - subAngle;
            }
        }
        else
        {
            float subAngle = 90 - angle;
            angle = subAngle;
        }
        if (dotVec.z < 0)
        {
            angle = -angle;
        }
        return angle;
    }

    /// <summary>
    /// 计算单个关节的平面的法向量
    /// </summary>
    Vector3 ComputePlaneNormalVector(JointIndex Index, List<Vector3> skeletonPos)
    {
        // Each case crosses the same two segments that ComputeJointAngle uses for that joint. The
        // length of the result is the product of the segment lengths and the sine of the angle
        // between them, so it is zero for a straight chain, and the vector stays zero for values
        // outside the switch.
        Vector3 planeVec = Vector3.zero;
        switch (Index)
        {
            case JointIndex.HIP_CENTER:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SPINE] - skeletonPos[(int)JointIndex.HIP_CENTER], skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_LEFT]);
                break;
            case JointIndex.SPINE:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.SPINE], skeletonPos[(int)JointIndex.SPINE] - skeletonPos[(int)JointIndex.SHOULDER_CENTER]);
                break;
            case JointIndex.SHOULDER_CENTER:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.SHOULDER_CENTER], skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[3]);
                break;
            case JointIndex.SHOULDER_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SHOULDER_LEFT], skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.ELBOW_LEFT]);
                break;
            case JointIndex.ELBOW_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SHOULDER_LEFT] - skeletonPos[(int)JointIndex.ELBOW_LEFT], skeletonPos[(int)JointIndex.ELBOW_LEFT] - skeletonPos[(int)JointIndex.WRIST_LEFT]);
                break;
            case JointIndex.WRIST_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.ELBOW_LEFT] - skeletonPos[(int)JointIndex.WRIST_LEFT], skeletonPos[(int)JointIndex.WRIST_LEFT] - skeletonPos[7]);
                break;
            case JointIndex.SHOULDER_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SHOULDER_RIGHT], skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.ELBOW_RIGHT]);
                break;
            case JointIndex.ELBOW_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.ELBOW_RIGHT], skeletonPos[(int)JointIndex.ELBOW_RIGHT] - skeletonPos[(int)JointIndex.WRIST_RIGHT]);
                break;
            case JointIndex.WRIST_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.ELBOW_RIGHT] - skeletonPos[(int)JointIndex.WRIST_RIGHT], skeletonPos[(int)JointIndex.WRIST_RIGHT] - skeletonPos[11]);
                break;
            case JointIndex.HIP_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_LEFT], skeletonPos[(int)JointIndex.HIP_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT]);
                break;
            case JointIndex.KNEE_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.HIP_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT], skeletonPos[(int)JointIndex.KNEE_LEFT] - skeletonPos[(int)JointIndex.ANKLE_LEFT]);
                break;
            case JointIndex.ANKLE_LEFT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.KNEE_LEFT] - skeletonPos[(int)JointIndex.ANKLE_LEFT], skeletonPos[(int)JointIndex.ANKLE_LEFT] - skeletonPos[15]);
                break;
            case JointIndex.HIP_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.HIP_CENTER] - skeletonPos[(int)JointIndex.HIP_RIGHT], skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT]);
                break;
            case JointIndex.KNEE_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT], skeletonPos[(int)JointIndex.KNEE_RIGHT] - skeletonPos[(int)JointIndex.ANKLE_RIGHT]);
                break;
            case JointIndex.ANKLE_RIGHT:
                planeVec = Vector3.Cross(skeletonPos[(int)JointIndex.KNEE_RIGHT] - skeletonPos[(int)JointIndex.ANKLE_RIGHT], skeletonPos[(int)JointIndex.ANKLE_RIGHT] - skeletonPos[19]);
                break;
            default: break;
        }
        return planeVec;
    }

    /// <summary>
    /// Absolute value, used to remove the sign from the rates.
    /// </summary>
    float FloatAbs(float i)
    {
        i = (i > 0) ? i : -i;
        return i;
    }

    /// <summary>
    /// Returns a unit vector. Hips, knees and hip center use the left-hip-to-right-hip line; spine
    /// and shoulder center use the left-shoulder-to-right-shoulder line; arms and ankles use their
    /// own limb segment. Left-arm segments are negated, so when the left arm lies beyond
    /// SHOULDER_LEFT its X points the same way as a right arm lying beyond SHOULDER_RIGHT.
    /// </summary>
    private Vector3 JointXVec(JointIndex Index, List<Vector3> skeletonPos)
    {
        Vector3 Vec = Vector3.zero;
        switch (Index)
        {
            case JointIndex.HIP_CENTER:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.HIP_LEFT]).normalized;
                break;
            case JointIndex.SPINE:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.SHOULDER_LEFT]).normalized;
                break;
            case JointIndex.SHOULDER_CENTER:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_RIGHT] - skeletonPos[(int)JointIndex.SHOULDER_LEFT]).normalized;
                break;
            case JointIndex.SHOULDER_LEFT:
                Vec = -(skeletonPos[(int)JointIndex.ELBOW_LEFT] - skeletonPos[(int)JointIndex.SHOULDER_LEFT]).normalized;
                break;
            case JointIndex.ELBOW_LEFT:
                Vec = -(skeletonPos[(int)JointIndex.WRIST_LEFT] - skeletonPos[(int)JointIndex.ELBOW_LEFT]).normalized;
                break;
            case JointIndex.WRIST_LEFT:
                // Slot 7 is the unnamed point beyond the left wrist.
                Vec = -(skeletonPos[7] - skeletonPos[(int)JointIndex.WRIST_LEFT]).normalized;
                break;
            case JointIndex.SHOULDER_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.ELBOW_RIGHT] - skeletonPos[(int)JointIndex.SHOULDER_RIGHT]).normalized;
                break;
            case JointIndex.ELBOW_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.WRIST_RIGHT] - skeletonPos[(int)JointIndex.ELBOW_RIGHT]).normalized;
                break;
            case JointIndex.WRIST_RIGHT:
                // Slot 11 is the unnamed point beyond the right wrist.
                Vec = (skeletonPos[11] - skeletonPos[(int)JointIndex.WRIST_RIGHT]).normalized;
                break;
            case JointIndex.HIP_LEFT:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.HIP_LEFT]).normalized;
                break;
            case JointIndex.KNEE_LEFT:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.HIP_LEFT]).normalized;
                break;
            case JointIndex.ANKLE_LEFT:
                // Direction from slot 15 to the ankle, which ComputeEulerAngle stores as Z rather
                // than X; coincident points give a zero vector.
                Vec = (skeletonPos[(int)JointIndex.ANKLE_LEFT] - skeletonPos[15]).normalized;
                break;
            case JointIndex.HIP_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.HIP_LEFT]).normalized;
                break;
            case JointIndex.KNEE_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.HIP_LEFT]).normalized;
                break;
            case JointIndex.ANKLE_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.ANKLE_RIGHT] - skeletonPos[19]).normalized;
                break;
            default: break;
        }
        return Vec;
    }

    /// <summary>
    /// Every arm joint uses the trunk direction from spine to shoulder center as Y, while the torso
    /// joints use their own segment toward the next point. The legs use the direction from the
    /// lower point to the upper one: hip minus knee, or knee minus ankle for knees and ankles.
    /// </summary>
    private Vector3 JointYVec(JointIndex Index, List<Vector3> skeletonPos)
    {
        Vector3 Vec = Vector3.zero;
        switch (Index)
        {
            case JointIndex.HIP_CENTER:
                Vec = (skeletonPos[(int)JointIndex.SPINE] - skeletonPos[(int)JointIndex.HIP_CENTER]).normalized;
                break;
            case JointIndex.SPINE:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.SHOULDER_CENTER:
                // Slot 3 again: the point beyond the shoulder center.
                Vec = (skeletonPos[3] - skeletonPos[(int)JointIndex.SHOULDER_CENTER]).normalized;
                break;
            case JointIndex.SHOULDER_LEFT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.ELBOW_LEFT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.WRIST_LEFT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.SHOULDER_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.ELBOW_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.WRIST_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.SHOULDER_CENTER] - skeletonPos[(int)JointIndex.SPINE]).normalized;
                break;
            case JointIndex.HIP_LEFT:
                Vec = (skeletonPos[(int)JointIndex.HIP_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT]).normalized;
                break;
            case JointIndex.KNEE_LEFT:
                Vec = -(skeletonPos[(int)JointIndex.ANKLE_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT]).normalized;
                break;
            case JointIndex.ANKLE_LEFT:
                Vec = -(skeletonPos[(int)JointIndex.ANKLE_LEFT] - skeletonPos[(int)JointIndex.KNEE_LEFT]).normalized;
                break;
            case JointIndex.HIP_RIGHT:
                Vec = (skeletonPos[(int)JointIndex.HIP_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT]).normalized;
                break;
            case JointIndex.KNEE_RIGHT:
                Vec = -(skeletonPos[(int)JointIndex.ANKLE_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT]).normalized;
                break;
            case JointIndex.ANKLE_RIGHT:
                Vec = -(skeletonPos[(int)JointIndex.ANKLE_RIGHT] - skeletonPos[(int)JointIndex.KNEE_RIGHT]).normalized;
                break;
            default: break;
        }
        return Vec;
    }

    /// <summary>
    /// Reads only the m_ fields, so ComputeEulerAngle must store X and Y (for the ankles, Y and Z)
    /// before calling it. The result is not normalized; its length is the sine of the angle between
    /// two unit vectors, and only its direction matters to Vector3.Angle.
    /// </summary>
    private Vector3 JointZVec(JointIndex Index, List<Vector3> skeletonPos)
    {
        Vector3 Vec;
        if (Index == JointIndex.ANKLE_LEFT || Index == JointIndex.ANKLE_RIGHT)
        {
            // For the ankles: Y cross Z, which the caller stores as X.
            Vec = Vector3.Cross(m_JointYVec, m_JointZVec);
        }
        else
        {
            Vec = Vector3.Cross(m_JointXVec, m_JointYVec);
        }
        return Vec;
    }
}
