/*
 * Recognizes body moves from per-frame joint tracking flags, positions, speeds and limb angles:
 * alternating running strides with a stride rate, one-hand upward throws and forward strokes, and
 * three volleyball moves. Every class inherits CustomGesture and is driven by repeated
 * CheckGesture calls with a timestamp in seconds; the inherited state and startTime fields carry
 * progress between calls. Apart from EllerixSportRun and VolleyBallScrambling, each class moves
 * from UNCHECKED or CANCELED to CHECKING on a first qualifying frame, then returns FINISHED or
 * falls to CANCELED on later calls. EllerixSportRun stays in CHECKING while strides keep coming
 * and updates hz.
 */
using UnityEngine;
using System;





namespace VeltaNix
{
    public class EllerixSportRun : CustomGesture
    {
        [System.ComponentModel.Description("跑步（频率）")]
        public int GestureDes;
        /// <summary>
        /// Stride rate in strides per second, the inverse of the time between the last two strides
        /// used for it; set to 0 when tracking starts.
        /// </summary>
        public float hz;
        /// <summary>
        /// Toggles between 1 and 2 at each counted stride; which side may stride next is decided by
        /// iLeftKneeForwardRun.
        /// </summary>
        int iSteps = 0;

        /// <summary>
        /// Time of the last stride used for hz, or the start time until a rate is first computed.
        /// </summary>
        double hzTimeStamp;

        /// <summary>
        /// Counts strides and is never lowered here, so it only delays the first hz update on the
        /// first run; after a restart, every stride updates hz.
        /// </summary>
        int progressState = 0;   //进度环完整几圈

        /// <summary>
        /// -1 means no stride yet, so either side may go first; 0 means the last stride moved joint
        /// 13, so the next must move joint 17; 1 means the reverse.
        /// </summary>
        int iLeftKneeForwardRun = -1;   //左脚再前面


        /// <summary>
        /// Positions of joints 7, 11, 13 and 17 at the start or at the last counted stride. Each
        /// stride is judged by displacement from these snapshots, not by motion between frames, so
        /// a slow stride can build up over several frames.
        /// </summary>
        Vector3 lastSegLeftHandPositionRun;
        Vector3 lastSegRightHandPositionRun;

        Vector3 lastSegLeftKneePositionRun;
        Vector3 lastSegRightKneePositionRun;


        public EllerixSportRun()
        {
            name = "EllerixSportRun";
            startTime = 0.0d;
            hz = 0;

            state = GestureState.UNCHECKED;

        }


        /// <summary>
        /// Call once per frame with a rising timestamp. Each counted stride returns CHECKING at
        /// once; any other call returns the state field.
        /// </summary>
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    // All four joints must be tracked to start. The snapshot taken here is the
                    // baseline that the first stride is measured against.
                    if (trackedJoints[7] && trackedJoints[13] && trackedJoints[11] && trackedJoints[17])
                    {
                        lastSegLeftHandPositionRun = jointsPos[7];
                        lastSegRightHandPositionRun = jointsPos[11];

                        lastSegLeftKneePositionRun = jointsPos[13];
                        lastSegRightKneePositionRun = jointsPos[17];



                        hz = 0f;
                        // hzTimeStamp begins at the start time, so the first rate computed covers
                        // more than one stride. Example on a first run: start at 10.0 s, then
                        // strides at 10.3 s (progressState 1, no rate) and 10.6 s give hz = 1 /
                        // 0.6 ≈ 1.67; a stride at 10.9 s then gives 1 / 0.3 ≈ 3.33.
                        hzTimeStamp = timestamp;
                        iSteps = 1;

          

                        startTime = timestamp;
                        state = GestureState.CHECKING;

                    }


                    break;


                case GestureState.CHECKING:

                    // Measured from the last counted stride or from the start, not from the
                    // previous frame.
                    float timeDelta = (float)(timestamp - startTime);



                    // A stride must follow within 0.5 s. A call whose timestamp equals startTime
                    // gives 0 and cancels just like a timeout, and so does a timestamp earlier
                    // than startTime.
                    if (timeDelta > 0 && timeDelta <= 0.5f)
                    {

                        // An untracked frame changes nothing, but the clock keeps running, so
                        // tracking lost for more than 0.5 s leads to a cancel.
                        if (trackedJoints[7] && trackedJoints[13] && trackedJoints[11] && trackedJoints[17])
                        {
                            if (iSteps == 1)
                            {
                                // This joint-13 stride is allowed first or after a joint-17
                                // stride. It needs joint 13 to move more than 0.05 toward lower z.
                                // It also needs joints 7 and 11 to move apart on z (7 up, 11 down)
                                // or on y (7 down, 11 up), each by more than 0.05. Because &&
                                // binds tighter than ||, each pair is tested as a unit.
                                if (iLeftKneeForwardRun == -1 || iLeftKneeForwardRun == 1)
                                {
                                    if (lastSegLeftKneePositionRun.z - jointsPos[13].z > 0.05f)
                                    {
                                        if (jointsPos[7].z - lastSegLeftHandPositionRun.z > 0.05f && lastSegRightHandPositionRun.z - jointsPos[11].z > 0.05f
                                             || lastSegLeftHandPositionRun.y - jointsPos[7].y > 0.05f && jointsPos[11].y - lastSegRightHandPositionRun.y > 0.05f)
                                        {
                                            iLeftKneeForwardRun = 0;

                                            lastSegLeftHandPositionRun = jointsPos[7];
                                            lastSegRightHandPositionRun = jointsPos[11];

                                            lastSegLeftKneePositionRun = jointsPos[13];
                                            lastSegRightKneePositionRun = jointsPos[17];

                                            progressState++;

                                            if (progressState >= 2)
                                            {
                                                // If tracking began at timestamp 0, hzTimeStamp
                                                // stays 0 and this guard keeps hz unchanged.
                                                // Otherwise timestamp - hzTimeStamp is at least
                                                // timeDelta, which is above zero here, so the
                                                // division cannot be by zero.
                                                if (hzTimeStamp != 0)
                                                {
                                                    hz = (float)(1d / (timestamp - hzTimeStamp));
                                                    hzTimeStamp = timestamp;
                                                }
                                            }

                                            Debug.LogError("Run 21 Ok!" );


                                            iSteps = 2;
                                            startTime = timestamp;
                                            state = GestureState.CHECKING;
                                            // Returning at once stops the joint-17 branch below
                                            // from also matching in the same frame.
                                            return GestureState.CHECKING;
                                        }
                                    }

                                }

                                // Mirror of the joint-13 stride for joint 17: it is allowed first
                                // or after a joint-13 stride, with the hand directions swapped.
                                if (iLeftKneeForwardRun == -1 || iLeftKneeForwardRun == 0)
                                {
                                    if ((jointsPos[11].z - lastSegRightHandPositionRun.z > 0.05f && lastSegLeftHandPositionRun.z - jointsPos[7].z > 0.05f)
                                        || jointsPos[7].y - lastSegLeftHandPositionRun.y > 0.05f && lastSegRightHandPositionRun.y - jointsPos[11].y > 0.05f)
                                    {
                                        if (lastSegRightKneePositionRun.z - jointsPos[17].z > 0.05f)
                                        {
                                            iLeftKneeForwardRun = 1;

                                            lastSegLeftHandPositionRun = jointsPos[7];
                                            lastSegRightHandPositionRun = jointsPos[11];

                                            lastSegLeftKneePositionRun = jointsPos[13];
                                            lastSegRightKneePositionRun = jointsPos[17];


                                            progressState++;

                                            if (progressState >= 2)
                                            {
                                                if (hzTimeStamp != 0)
                                                {
                                                    hz = (float)(1d / (timestamp - hzTimeStamp));
                                                    hzTimeStamp = timestamp;
                                                }
                                            }

                                            iSteps = 2;
                                            startTime = timestamp;
                                            state = GestureState.CHECKING;
                                            return GestureState.CHECKING;
                                        }
                                    }
                                }
                            }
                            else if (iSteps == 2)
                            {
                                // iSteps is 2 only after a stride, and that stride has already set
                                // iLeftKneeForwardRun to 0 or 1. So only the one test that matches
                                // the opposite side applies here.
                                if (trackedJoints[7] && trackedJoints[13] && trackedJoints[11] && trackedJoints[17])
                                {
                                    // After a joint-17 stride, the next must be a joint-13 stride,
                                    // tested as in the iSteps 1 branch.
                                    if (iLeftKneeForwardRun == 1)
                                    {
                                        if (lastSegLeftKneePositionRun.z - jointsPos[13].z > 0.05f)
                                        {
                                            if (jointsPos[7].z - lastSegLeftHandPositionRun.z > 0.05f && lastSegRightHandPositionRun.z - jointsPos[11].z > 0.05f
                                             || jointsPos[11].y - lastSegRightHandPositionRun.y > 0.05f && lastSegLeftHandPositionRun.y - jointsPos[7].y > 0.05f)
                                            {
                                                lastSegLeftHandPositionRun = jointsPos[7];
                                                lastSegRightHandPositionRun = jointsPos[11];

                                                lastSegLeftKneePositionRun = jointsPos[13];
                                                lastSegRightKneePositionRun = jointsPos[17];

                                                progressState++;

                                                if (progressState >= 2)
                                                {
                                                    if (hzTimeStamp != 0)
                                                    {
                                                        hz = (float)(1d / (timestamp - hzTimeStamp));
                                                        hzTimeStamp = timestamp;
                                                    }
                                                }

                                                iLeftKneeForwardRun = 0;
                                                iSteps = 1;
                                                startTime = timestamp;
                                                state = GestureState.CHECKING;
                                                return GestureState.CHECKING;
                                            }
                                        }

                                    }
                                    else if (iLeftKneeForwardRun == 0)
                                    {
                                        // Both alternatives need the right knee to advance, with the
                                        // hands swinging opposite ways on z or on y.
                                        if ((jointsPos[11].z - lastSegRightHandPositionRun.z > 0.05f && lastSegLeftHandPositionRun.z - jointsPos[7].z > 0.05f
                                             && lastSegRightKneePositionRun.z - jointsPos[17].z > 0.05f)
                                            || (jointsPos[7].y - lastSegLeftHandPositionRun.y > 0.05f && lastSegRightHandPositionRun.y - jointsPos[11].y > 0.05f
                                             && lastSegRightKneePositionRun.z - jointsPos[17].z > 0.05f)
                                            )
                                        {
                                            lastSegLeftHandPositionRun = jointsPos[7];
                                            lastSegRightHandPositionRun = jointsPos[11];

                                            lastSegLeftKneePositionRun = jointsPos[13];
                                            lastSegRightKneePositionRun = jointsPos[17];

                                            progressState++;

                                            if (progressState >= 2)
                                            {
                                                if (hzTimeStamp != 0)
                                                {
                                                    hz = (float)(1d / (timestamp - hzTimeStamp));
                                                    hzTimeStamp = timestamp;
                                                }
                                            }

                                            // Flipping the side at every stride keeps the strides
                                            // alternating (13, 17, 13, …), whichever value iSteps
                                            // holds.
                                            iLeftKneeForwardRun = 1;
                                            iSteps = 1;
                                            startTime = timestamp;
                                            state = GestureState.CHECKING;
                                            return GestureState.CHECKING;

                                        }
                                    }
                                }
                            }
                        }


                    }
                    else
                    {
                        // Clearing the side lets the next run start with either knee. hz,
                        // progressState and the snapshots stay as they are until the next start.
                        iLeftKneeForwardRun = -1;
                        state = GestureState.CANCELED;
                    }

                    break;

            }

            return state;
        }

    }




    /// <summary>
    /// Fires when joint 11 is at or above joint 9 and its y speed is above 0.12 on two consecutive
    /// calls.
    /// </summary>
    public class RightHandUpthrow : CustomGesture
    {
        [System.ComponentModel.Description("右手上抛")]
        public int GestureDes;
        public RightHandUpthrow()
        {
            name = "RightHandUpthrow";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    if (trackedJoints[11] && trackedJoints[9] && jointsPos[11].y >= jointsPos[9].y && jointsSpeed[11].y > 0.12f)
                    {

                        startTime = timestamp;
                        state = GestureState.CHECKING;

                    }
                    break;


                case GestureState.CHECKING:

                    // Any call that fails this test cancels, so the two qualifying frames must
                    // come back to back; there is no time window. A pass returns FINISHED but
                    // leaves state at CHECKING, so each further qualifying frame returns FINISHED
                    // again.
                    if (trackedJoints[11] && trackedJoints[9] && jointsPos[11].y >= jointsPos[9].y && jointsSpeed[11].y > 0.12f)
                    {
                        return GestureState.FINISHED;
                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }


                    break;

            }

            return state;
        }

    }



    /// <summary>
    /// Same two-frame test as RightHandUpthrow, on joints 7 and 5.
    /// </summary>
    public class LefttHandUpthrow : CustomGesture
    {
        [System.ComponentModel.Description("左手上抛")]
        public int GestureDes;
        public LefttHandUpthrow()
        {
            name = "LefttHandUpthrow";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    if (trackedJoints[7] && trackedJoints[5] && jointsPos[7].y >= jointsPos[5].y && jointsSpeed[7].y > 0.12f)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;


                case GestureState.CHECKING:

                    if (trackedJoints[7] && trackedJoints[5] && jointsPos[7].y >= jointsPos[5].y && jointsSpeed[7].y > 0.12f)
                    {
                        return GestureState.FINISHED;
                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }


                    break;

            }

            return state;
        }

    }


    /// <summary>
    /// Fires when joint 11's z speed is below -0.08 on two consecutive calls; its CHECKING branch
    /// works like RightHandUpthrow's.
    /// </summary>
    public class RightHandStroke : CustomGesture
    {
        [System.ComponentModel.Description("右手向前挥")]
        public int GestureDes;
        public RightHandStroke()
        {
            name = "RightHandStroke";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    if (trackedJoints[11] && jointsSpeed[11].z < -0.08f)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;

                    }
                    break;


                case GestureState.CHECKING:

                    if (trackedJoints[11] && jointsSpeed[11].z < -0.08f)
                    {
                        return GestureState.FINISHED;
                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }


                    break;

            }

            return state;
        }

    }


    /// <summary>
    /// Same as RightHandStroke, on joint 7.
    /// </summary>
    public class LeftHandStroke : CustomGesture
    {
        [System.ComponentModel.Description("左手向前挥")]
        public int GestureDes;
        public LeftHandStroke()
        {
            name = "LeftHandStroke";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    if (trackedJoints[7] && jointsSpeed[7].z < -0.08f)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;

                    }
                    break;


                case GestureState.CHECKING:

                    if (trackedJoints[7] && jointsSpeed[7].z < -0.08f)
                    {
                        return GestureState.FINISHED;
                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }


                    break;

            }

            return state;
        }

    }




    public class VolleyBallServe : CustomGesture
    {
        [System.ComponentModel.Description("排球发球")]
        public int GestureDes;
        /// <summary>
        /// minUpSpd is the y speed a hand must exceed to open the serve, maxForwardSpd the z speed
        /// a hand must fall below to finish it, and hipSpd the limit on joint 0's y speed in both
        /// phases.
        /// </summary>
        float minUpSpd = 0.12f;
        float maxForwardSpd = -0.12f;
        float hipSpd = 0.1f;
        public VolleyBallServe()
        {
            name = "VolleyBallServe";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();



            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:


                    // Phase one: joints 0, 7, 11 and 2 are tracked, joint 0's y speed is below
                    // hipSpd, and joint 7 or joint 11 moves up faster than minUpSpd while above
                    // joint 0.
                    if (trackedJoints[0] && trackedJoints[7] && trackedJoints[11] && trackedJoints[2]
                        && jointsSpeed[0].y < hipSpd)
                    {

                        if (jointsSpeed[7].y > minUpSpd && jointsPos[7].y > jointsPos[0].y
                        || jointsSpeed[11].y > minUpSpd && jointsPos[11].y > jointsPos[0].y)
                        {
                            startTime = timestamp;
                            state = GestureState.CHECKING;

                        }


                    }
                    break;


                case GestureState.CHECKING:
                    // Phase two must succeed within 0.8 s of phase one. Frames that fail inside
                    // the window keep CHECKING.
                    if (timestamp - startTime < 0.8f)
                    {

                        if (trackedJoints[0] && trackedJoints[7] && trackedJoints[11] && trackedJoints[2]
                            && jointsSpeed[0].y < hipSpd)
                        {

                            // Either hand may finish, and it need not be the hand that rose: its z
                            // speed must be below -0.12 while it is higher than joint 2. Each side
                            // is an && pair, and the two pairs are joined by ||.
                            if (jointsSpeed[7].z < maxForwardSpd && jointsPos[7].y > jointsPos[2].y
                            || jointsSpeed[11].z < maxForwardSpd && jointsPos[11].y > jointsPos[2].y)
                            {
                                // Unlike the hand gestures, this class stores FINISHED. The switch
                                // has no case for it, so every later call returns FINISHED until
                                // something else changes state.
                                state = GestureState.FINISHED;
                                return GestureState.FINISHED;

                            }

                        }


                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }

                    break;

            }

            return state;
        }

    }




    public class VolleyBallScrambling : CustomGesture
    {
        [System.ComponentModel.Description("排球救球")]
        public int GestureDes;
        /// <summary>
        /// Exclusive bounds for limbsAngular[12].y, and the minimum z gap between successive joints
        /// of one arm.
        /// </summary>
        float minAngle = -78f;
        float maxAngle = -40;
        float minJointsDis = 0.2f;
        public VolleyBallScrambling()
        {
            name = "VolleyBallScrambling";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngular = playerInfo.GetPlayerLimbsAngular();



            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:



                    // One frame is enough. Besides the angle test, one arm must drop in z by more
                    // than 0.2 from joint 4 to joint 5 and again from 5 to 7 (or from 8 to 9 to
                    // 11), so its last joint lies over 0.4 below the first. For example, z values
                    // 1.0, 0.75 and 0.5 pass.
                    if (trackedJoints[1] && trackedJoints[2]
                        && limbsAngular[12].y > minAngle && limbsAngular[12].y < maxAngle
                        && trackedJoints[7] && trackedJoints[11] && trackedJoints[5] && trackedJoints[9]
                        && (jointsPos[5].z - jointsPos[7].z > minJointsDis && jointsPos[4].z - jointsPos[5].z > minJointsDis
                          || jointsPos[9].z - jointsPos[11].z > minJointsDis && jointsPos[8].z - jointsPos[9].z > minJointsDis)
                        )
                    {


                        startTime = timestamp;
                        // FINISHED is stored and no case handles it, so later calls keep returning
                        // FINISHED.
                        state = GestureState.FINISHED;


                    }
                    break;

            }

            return state;
        }

    }

    public class VolleyBallSmash : CustomGesture
    {
        [System.ComponentModel.Description("排球扣杀")]
        public int GestureDes;


        /// <summary>
        /// jumpDetected and jumpDetectedTime hold the last jump. They survive a finish or a cancel
        /// and drive the 0.5 s hold-off before a new start.
        /// </summary>
        bool jumpDetected = false;
        double jumpDetectedTime;

        /// <summary>
        /// stepOne records a jump and stepTwo a downward hand strike within the current window;
        /// both are cleared on finish and on timeout.
        /// </summary>
        bool stepOne = false;

        bool stepTwo = false;   //进入下一步的标志位

        float maxHandSpd = -0.1f;


        public VolleyBallSmash()
        {
            name = "VolleyBallSmash";
            startTime = 0.0d;
            jumpDetected = false;
            stepOne = false;
            stepTwo = false;
            state = GestureState.UNCHECKED;
        }


        float lastSegSuccessTime = -1;

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();



            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:



                    // For 0.5 s after a jump, the method returns UNCHECKED without testing a new
                    // start, even while the state field reads CANCELED. After that the flag is
                    // dropped.
                    if (jumpDetected)
                    {
                        double now = timestamp;
                        double interval = now - jumpDetectedTime;
                        if (interval < 0.5)
                        {
                            return GestureState.UNCHECKED;
                        }
                        else
                        {
                            jumpDetected = false;
                        }
                    }


                    // Start pose: joints 13 and 17 tracked, joints 11 and 7 below joint 3, and
                    // joint 0 nearly still, with its y speed under 0.1 and its z speed under 0.05
                    // in size.
                    if (trackedJoints[13] && trackedJoints[17]
                        && jointsPos[11].y < jointsPos[3].y
                        && jointsPos[7].y < jointsPos[3].y
                        && Mathf.Abs(jointsSpeed[0].y) < 0.1f && Mathf.Abs(jointsSpeed[0].z) < 0.05f
                        )
                    {
                        lastSegSuccessTime = (long)(timestamp * 1000f);

                        startTime = timestamp;
                        state = GestureState.CHECKING;



                    }
                    break;

                case GestureState.CHECKING:
                    // The jump and the strike may come in either order or in the same frame, as
                    // long as both fall within 1 s of the start.
                    if (timestamp - startTime < 1.0f)
                    {



                        //查找跳跃
                        if (trackedJoints[0] && trackedJoints[13] && trackedJoints[17]
                            && jointsSpeed[0].y > 0.1f
                            )
                        {

                            // A jump counts only if joint 0 is more than 0.06 above the fixHipPosY
                            // baseline from GetJointInfo(), and joints 13 and 17 are both rising
                            // faster than 0.08 and each more than 0.05 above its own baseline.
                            if (jointsPos[0].y - playerInfo.GetJointInfo().fixHipPosY > 0.06f
                                && jointsSpeed[13].y > 0.08f && jointsSpeed[17].y > 0.08f)
                            {


                                if (jointsPos[13].y - playerInfo.GetJointInfo().fixLeftKneePosY > 0.05f)
                                {
                                    if (jointsPos[17].y - playerInfo.GetJointInfo().fixRightKneePosY > 0.05f)
                                    {



                                        jumpDetected = true;
                                        jumpDetectedTime = timestamp;
                                        stepOne = true;
                                    }
                                }
                            }


                        }


                        {
                            //查找下压的手
                            if (trackedJoints[7] && trackedJoints[11]
                                && trackedJoints[5] && trackedJoints[9] && trackedJoints[0]
                                && Math.Abs(jointsSpeed[0].z) > maxHandSpd)
                            {
                                // A strike is joint 7 moving toward lower z faster than 0.1 while
                                // above joints 5 and 4, or joint 11 doing the same while above
                                // joints 9 and 8.
                                if ((jointsSpeed[7].z < maxHandSpd && jointsPos[7].y > jointsPos[5].y && jointsPos[7].y > jointsPos[4].y
                                || jointsSpeed[11].z < maxHandSpd && jointsPos[11].y > jointsPos[9].y && jointsPos[11].y > jointsPos[8].y))
                                {

                                    stepTwo = true;
                                }

                            }
                        }
                        // Returning FINISHED leaves state at CHECKING, so until the 1 s window
                        // ends, a further jump and strike can finish again.
                        if (stepOne && stepTwo)
                        {
                            stepOne = false;
                            stepTwo = false;
                            return GestureState.FINISHED;

                        }



                    }
                    else
                    {
                        stepOne = false;
                        stepTwo = false;
                        state = GestureState.CANCELED;
                    }

                    break;

            }

            return state;
        }

    }
}
