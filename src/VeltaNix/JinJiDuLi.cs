/*
 * Detects a static pose from joint positions and limb angles. The first frame that passes the full
 * pose test moves UNCHECKED or CANCELED to CHECKING and stamps startTime. From then on, every
 * passing frame within 3 s returns FINISHED while the state field stays CHECKING. After 3 s the
 * state falls to CANCELED, and the next passing frame opens a new window.
 */
using UnityEngine;
using System;

namespace VeltaNix
{
    public class JinJiDuLi : CustomGesture
    {
        [System.ComponentModel.Description("静态金鸡独立")]
        public int GestureDes;


        public JinJiDuLi()
        {
            name = "JinJiDuLi";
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

                    // The pose test checks both sides. Joints 7, 5 and 4 lie within 0.2 of one
                    // another in y, and so do joints 11, 9 and 8. Joints 7 and 11 sit on opposite
                    // sides of joints 5 and 9 in x and within 0.3 of them in z. limbsAngular[0].x
                    // and [3].x are within ±30, and each differs from [2].x or [5].x by less than
                    // 40. Finally, joint 17 is more than 0.2 higher than joint 13.
                    if (trackedJoints[7] && trackedJoints[5] && trackedJoints[4]
                        && trackedJoints[11] && trackedJoints[9] && trackedJoints[8]
                        && jointsPos[7].x - jointsPos[5].x < 0 && jointsPos[11].x - jointsPos[9].x > 0
                        && Math.Abs(jointsPos[7].z - jointsPos[5].z) < 0.3f && Math.Abs(jointsPos[11].z - jointsPos[9].z) < 0.3f
                        && Math.Abs(jointsPos[11].y - jointsPos[9].y) < 0.2f && Math.Abs(jointsPos[8].y - jointsPos[9].y) < 0.2f
                        && Math.Abs(jointsPos[11].y - jointsPos[8].y) < 0.2f && Math.Abs(jointsPos[7].y - jointsPos[5].y) < 0.2f
                        && Math.Abs(jointsPos[4].y - jointsPos[5].y) < 0.2f && Math.Abs(jointsPos[7].y - jointsPos[4].y) < 0.2f
                        && Math.Abs(limbsAngular[0].x) < 30 && Math.Abs(limbsAngular[3].x) < 30
                        && Math.Abs(limbsAngular[0].x - limbsAngular[2].x) < 40 && Math.Abs(limbsAngular[3].x - limbsAngular[5].x) < 40
                        && trackedJoints[13] && trackedJoints[17] && jointsPos[17].y - jointsPos[13].y > 0.2f
                        )
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;


                case GestureState.CHECKING:



                    float timeDelta = (float)(timestamp - startTime);

           



                    // FINISHED comes from the second passing frame on, not after the pose is held
                    // for 3 s; frames that break the pose inside the window return CHECKING. A
                    // timestamp before startTime falls into neither branch and also keeps
                    // CHECKING.
                    if (timeDelta >= 0 && timeDelta <= 3)
                    {


                        if (trackedJoints[7] && trackedJoints[5] && trackedJoints[4]
                        && trackedJoints[11] && trackedJoints[9] && trackedJoints[8]
                        && jointsPos[7].x - jointsPos[5].x < 0 && jointsPos[11].x - jointsPos[9].x > 0
                        && Math.Abs(jointsPos[7].z - jointsPos[5].z) < 0.3f && Math.Abs(jointsPos[11].z - jointsPos[9].z) < 0.3f
                        && Math.Abs(jointsPos[11].y - jointsPos[9].y) < 0.2f && Math.Abs(jointsPos[8].y - jointsPos[9].y) < 0.2f
                        && Math.Abs(jointsPos[11].y - jointsPos[8].y) < 0.2f   && Math.Abs(jointsPos[7].y - jointsPos[5].y) < 0.2f
                        && Math.Abs(jointsPos[4].y - jointsPos[5].y) < 0.2f   && Math.Abs(jointsPos[7].y - jointsPos[4].y) < 0.2f
                        && Math.Abs(limbsAngular[0].x ) < 30 && Math.Abs(limbsAngular[3].x) < 30
                        && Math.Abs(limbsAngular[0].x - limbsAngular[2].x) < 40 && Math.Abs(limbsAngular[3].x - limbsAngular[5].x) < 40
                        && trackedJoints[13] && trackedJoints[17] && jointsPos[17].y - jointsPos[13].y > 0.2f
                        )
                        {
                            return GestureState.FINISHED;
                        }
                    }
                    else if (timeDelta > 3)
                    {
                        state = GestureState.CANCELED;
                    }


                    break;

            }

            return state;
        }

    }
}
