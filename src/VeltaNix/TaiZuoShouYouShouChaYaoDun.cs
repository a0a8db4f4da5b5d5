/*
 * Detects a static pose from joint positions and limb angles, using the same 3-second window as
 * JinJiDuLi. The first full match moves UNCHECKED or CANCELED to CHECKING and stamps startTime.
 * Every match within 3 s of it returns FINISHED while state stays CHECKING. After 3 s state
 * becomes CANCELED, and a new match restarts the window.
 */
using UnityEngine;
using System;

namespace VeltaNix
{
    public class TaiZuoShouYouShouChaYaoDun : CustomGesture
    {
        [System.ComponentModel.Description("静态抬左手右手叉腰蹲")]
        public int GestureDes;


        public TaiZuoShouYouShouChaYaoDun()
        {
            name = "TaiZuoShouYouShouChaYaoDun";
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
                    // The test has five parts, all bounds exclusive. Joints 7, 5 and 4 lie within
                    // 0.2 of one another in y, and 7 lies within 0.3 of 5 in z. Joint 9 exceeds
                    // both 11 and 8 in x by more than 0.05. limbsAngular[3].x is in (50, 85) and
                    // [5].x in (-70, -25). Joints 13, 17, 12 and 16 are tracked, with [8].y and
                    // [11].y both in (0, 80).
                    if (trackedJoints[7] && trackedJoints[11] && trackedJoints[5]
                        && trackedJoints[9] && trackedJoints[4] && trackedJoints[8]
                        && Mathf.Abs(jointsPos[7].y - jointsPos[5].y) < 0.2f && Mathf.Abs(jointsPos[7].y - jointsPos[4].y) < 0.2f
                        && Mathf.Abs(jointsPos[5].y - jointsPos[4].y) < 0.2f && Math.Abs(jointsPos[7].z - jointsPos[5].z) < 0.3f
                        && jointsPos[9].x - jointsPos[11].x > 0.05f && jointsPos[9].x - jointsPos[8].x > 0.05f
                        && limbsAngular[3].x > 50 && limbsAngular[3].x < 85
                        && limbsAngular[5].x > -70 && limbsAngular[5].x < -25

                        && trackedJoints[13] && trackedJoints[17] && trackedJoints[12] && trackedJoints[16]
                        && limbsAngular[8].y > 0 && limbsAngular[8].y < 80 && limbsAngular[11].y > 0 && limbsAngular[11].y < 80
                     
                        )
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;


                case GestureState.CHECKING:


                    float timeDelta = (float)(timestamp - startTime);



                       // The same test runs again on each frame. A frame that fails inside the
                       // window keeps CHECKING, and FINISHED can come as early as the second
                       // matching frame. A timestamp earlier than startTime matches neither
                       // branch.
                       if (timeDelta >= 0 && timeDelta <= 3)
                    {
                        if (trackedJoints[7] && trackedJoints[11] && trackedJoints[5]
                        && trackedJoints[9] && trackedJoints[4] && trackedJoints[8]
                        && Mathf.Abs(jointsPos[7].y - jointsPos[5].y) < 0.2f && Mathf.Abs(jointsPos[7].y - jointsPos[4].y) < 0.2f
                        && Mathf.Abs(jointsPos[5].y - jointsPos[4].y) < 0.2f && Math.Abs(jointsPos[7].z - jointsPos[5].z) < 0.3f
                        && jointsPos[9].x - jointsPos[11].x > 0.05f && jointsPos[9].x - jointsPos[8].x > 0.05f
                        && limbsAngular[3].x > 50 && limbsAngular[3].x < 85
                        && limbsAngular[5].x > -70 && limbsAngular[5].x < -25

                        && trackedJoints[13] && trackedJoints[17] && trackedJoints[12] && trackedJoints[16]
                        && limbsAngular[8].y > 0 && limbsAngular[8].y < 80 && limbsAngular[11].y > 0 && limbsAngular[11].y < 80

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
