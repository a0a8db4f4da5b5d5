/*
 * Finds a character rig's bones by name and drives them from skeleton data, either placing them at
 * given points or turning them to angles computed by HjPosture. FindBone runs in Start and fills
 * the hidden Transform fields, which SetPos and SetElurAngle dereference without checks, so both
 * must run after every bone has been found. Values come from list slots numbered by
 * HjPosture.JointIndex plus the unnamed slots 3, 15 and 19, so lists need at least 20 entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class JDRoleModel : MonoBehaviour
{

    /// <summary>
    /// Set by FindBone at Start; HideInInspector only keeps these fields out of the inspector.
    /// </summary>
    [HideInInspector]
    public Transform HipCenter;
    [HideInInspector]
    public Transform Spine;
    [HideInInspector]
    public Transform ShoulderCenter;
    [HideInInspector]
    public Transform Head;
    [HideInInspector]
    public Transform LeftHand;
    [HideInInspector]
    public Transform LeftElbow;
    [HideInInspector]
    public Transform LeftWrist;
    [HideInInspector]
    public Transform LeftShoulder;
    [HideInInspector]
    public Transform RightHand;
    [HideInInspector]
    public Transform RightElbow;
    [HideInInspector]
    public Transform RightWrist;
    [HideInInspector]
    public Transform RightSholder;
    [HideInInspector]
    public Transform LeftHip;
    [HideInInspector]
    public Transform LeftKnee;
    [HideInInspector]
    public Transform LeftAnkle;
    [HideInInspector]
    public Transform LeftFoot;
    [HideInInspector]
    public Transform RightHip;
    [HideInInspector]
    public Transform RightKnee;
    [HideInInspector]
    public Transform RightAnkle;
    [HideInInspector]
    public Transform RightFoot;

    void Start()
    {
        FindBone();
    }

    /// <summary>
    /// Each object passed to the callback is matched on its exact name. Names that do not match are
    /// ignored, and when two objects share a name the one visited last is kept. A bone whose name
    /// never appears stays null, and SetPos or SetElurAngle then throws NullReferenceException when
    /// it reaches that bone.
    /// </summary>
    public void FindBone()
    {
        gameObject.IterateGameObject(o =>
        {
            switch (o.name)
            {
                case "joint_TorsoA":
                    HipCenter = o.transform;
                    break;
                case "joint_TorsoC":
                    Spine = o.transform;
                    break;
                case "joint_Neck":
                    ShoulderCenter = o.transform;
                    break;
                case "joint_Head":
                    Head = o.transform;
                    break;
                case "joint_ShoulderLT":
                    LeftShoulder = o.transform;
                    break;
                case "joint_ElbowLT":
                    LeftElbow = o.transform;
                    break;
                // LeftHand and LeftWrist receive the same transform, so moving or turning one
                // moves the other.
                case "joint_HandLT":
                    LeftHand = o.transform;
                    LeftWrist = o.transform;
                    break;
                case "joint_ShoulderRT":
                    RightSholder = o.transform;
                    break;
                case "joint_ElbowRT":
                    RightElbow = o.transform;
                    break;
                case "joint_HandRT":
                    RightHand = o.transform;
                    RightWrist = o.transform;
                    break;
                case "joint_HipLT":
                    LeftHip = o.transform;
                    break;
                case "joint_KneeLT":
                    LeftKnee = o.transform;
                    break;
                // Foot-named objects are stored as ankles and Toe-named ones as feet.
                case "joint_FootLT":
                    LeftAnkle = o.transform;
                    break;
                case "joint_ToeLT":
                    LeftFoot = o.transform;
                    break;
                case "joint_HipRT":
                    RightHip = o.transform;
                    break;
                case "joint_KneeRT":
                    RightKnee = o.transform;
                    break;
                case "joint_FootRT":
                    RightAnkle = o.transform;
                    break;
                case "joint_ToeRT":
                    RightFoot = o.transform;
                    break;
                default:
                    break;
            }
        });
    }

    /// <summary>
    /// Each Vector2 becomes a Vector3 with z = 0 and is written as a world position. Slot 3 goes to
    /// the head and slots 15 and 19 to the feet. The hands get no slot of their own because they
    /// share the wrist transforms. If these bones are nested, setting a parent moves its children,
    /// so each child has to be set after its parent to end up at its own point.
    /// </summary>
    public void SetPos(List<Vector2> pos)
    {
        // ********赋值******** //
        HipCenter.position = pos[(int)HjPosture.JointIndex.HIP_CENTER];

        Spine.position = pos[(int)HjPosture.JointIndex.SPINE];

        ShoulderCenter.position = pos[(int)HjPosture.JointIndex.SHOULDER_CENTER];

        Head.position = pos[3];

        LeftShoulder.position = pos[(int)HjPosture.JointIndex.SHOULDER_LEFT];

        LeftElbow.position = pos[(int)HjPosture.JointIndex.ELBOW_LEFT];

        LeftWrist.position = pos[(int)HjPosture.JointIndex.WRIST_LEFT];

        RightSholder.position = pos[(int)HjPosture.JointIndex.SHOULDER_RIGHT];

        RightElbow.position = pos[(int)HjPosture.JointIndex.ELBOW_RIGHT];

        RightWrist.position = pos[(int)HjPosture.JointIndex.WRIST_RIGHT];

        LeftHip.position = pos[(int)HjPosture.JointIndex.HIP_LEFT];

        LeftKnee.position = pos[(int)HjPosture.JointIndex.KNEE_LEFT];

        LeftAnkle.position = pos[(int)HjPosture.JointIndex.ANKLE_LEFT];

        LeftFoot.position = pos[15];

        RightHip.position = pos[(int)HjPosture.JointIndex.HIP_RIGHT];

        RightKnee.position = pos[(int)HjPosture.JointIndex.KNEE_RIGHT];

        RightAnkle.position = pos[(int)HjPosture.JointIndex.ANKLE_RIGHT];

        RightFoot.position = pos[19];
    }

    /// <summary>
    /// All fifteen angles are computed before any bone turns, and each ComputeEulerAngle call
    /// rewrites every frame vector it reads, so nothing from one joint carries into the next.
    /// Results go to localEulerAngles, so they apply relative to each bone's parent; the head and
    /// feet are not rotated.
    /// </summary>
    public void SetElurAngle(List<Vector3> pos)
    {
        HjPosture.EulerAngle HipCenEulAng = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.HIP_CENTER, pos);
        HjPosture.EulerAngle SpineEulAng = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.SPINE, pos);
        HjPosture.EulerAngle ShoulderCenEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.SHOULDER_CENTER, pos);
        HjPosture.EulerAngle ShoulderLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.SHOULDER_LEFT, pos);
        HjPosture.EulerAngle ElbowLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.ELBOW_LEFT, pos);
        HjPosture.EulerAngle WristLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.WRIST_LEFT, pos);
        HjPosture.EulerAngle ShoulderRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.SHOULDER_RIGHT, pos);
        HjPosture.EulerAngle ElbowRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.ELBOW_RIGHT, pos);
        HjPosture.EulerAngle WristRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.WRIST_RIGHT, pos);
        HjPosture.EulerAngle HipLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.HIP_LEFT, pos);
        HjPosture.EulerAngle KneeLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.KNEE_LEFT, pos);
        HjPosture.EulerAngle AnkleLeftEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.ANKLE_LEFT, pos);
        HjPosture.EulerAngle HipRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.HIP_RIGHT, pos);
        HjPosture.EulerAngle KneeRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.KNEE_RIGHT, pos);
        HjPosture.EulerAngle AnkleRightEul = HjPosture.Ins.ComputeEulerAngle(HjPosture.JointIndex.ANKLE_RIGHT, pos);
        // ********赋值******** //
        HipCenter.localEulerAngles = HipCenEulAng.ToAngle();

        Spine.localEulerAngles = SpineEulAng.ToAngle();

        ShoulderCenter.localEulerAngles = ShoulderCenEul.ToAngle();

        LeftShoulder.localEulerAngles = ShoulderLeftEul.ToAngle();

        LeftElbow.localEulerAngles = ElbowLeftEul.ToAngle();

        LeftWrist.localEulerAngles = WristLeftEul.ToAngle();

        RightSholder.localEulerAngles = ShoulderRightEul.ToAngle();

        RightElbow.localEulerAngles = ElbowRightEul.ToAngle();

        RightWrist.localEulerAngles = WristRightEul.ToAngle();

        LeftHip.localEulerAngles = HipLeftEul.ToAngle();

        LeftKnee.localEulerAngles = KneeLeftEul.ToAngle();

        LeftAnkle.localEulerAngles = AnkleLeftEul.ToAngle();

        RightHip.localEulerAngles = HipRightEul.ToAngle();

        RightKnee.localEulerAngles = KneeRightEul.ToAngle();

        RightAnkle.localEulerAngles = AnkleRightEul.ToAngle();
    }
}
