/*
 * Detects a fast movement of joint 11 downward and toward negative x. Once joints 8, 11 and 0 are
 * tracked and joint 11 is above joint 8, startTime is stored and CHECKING begins. A frame within
 * 0.6 timestamp units where joint 11's speed has both y and x below -0.12 logs the x speed and
 * finishes the gesture. A time-out sets CANCELED, and the next raised frame restarts.
 */
using UnityEngine;
namespace VeltaNix
{
    public class RightHandFromRightTopToLeftRow : CustomGesture
    {
        public RightHandFromRightTopToLeftRow()
        {
            name = "RightHandFromRightTopToLeftRow";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }

        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            bool[] jointTracked = playerinfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerinfo.GetPlayerJointsPos();
            Vector3[] jointSpeed = playerinfo.GetPlayerJointsSpeed();

            switch (state)
            {

                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    //检测右手是否向下运动
                    if (jointTracked[8] && jointTracked[11] && jointTracked[0])
                    {
                        // Entry needs joint 11 above joint 8 by any amount; no speed is read
                        // before CHECKING.
                        if (jointPos[11].y > jointPos[8].y)
                        {
                            startTime = timestamp;
                            state = CustomGesture.GestureState.CHECKING;
                        }
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    double duration = timestamp - startTime;
                    // 600 / 1000f evaluates to 0.6. A frame at or past it cancels.
                    if (duration < 600 / 1000f)
                    {
                        if (jointTracked[11])
                        {
                            // Both thresholds are strict. Example: speed (-0.20, -0.30) finishes,
                            // while (-0.12, -0.30) fails on x.
                            if (jointSpeed[11].y < -0.12f && jointSpeed[11].x < -0.12f)
                            {
                                // Logs at error level through Unity's Debug.LogError on each
                                // completion.
                                Debug.LogError("x spd = " + jointSpeed[11].x);
                                state = CustomGesture.GestureState.FINISHED;
                                return CustomGesture.GestureState.FINISHED;
                            }
                        }
                    }
                    else
                    {
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;
            }
            return state;
        }

    }
}
