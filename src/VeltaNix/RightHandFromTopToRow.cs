/*
 * Detects a fast, nearly vertical downward movement of joint 11. Once joints 8, 11 and 0 are
 * tracked and joint 11 is above joint 8, startTime is stored, a message is logged and CHECKING
 * begins. A frame within 0.6 timestamp units where joint 11's y speed is below -0.12 and its x
 * speed is under 0.12 in size logs the x speed and finishes the gesture. A time-out sets CANCELED.
 */
using UnityEngine;

namespace VeltaNix
{
    /// <summary>
    /// 从上往下划
    /// </summary>
    public class RightHandFromTopToRow : CustomGesture
    {
        public RightHandFromTopToRow()
        {
            name = "RightHandFromTopToRow";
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
                        if (jointPos[11].y > jointPos[8].y)
                        {
                            startTime = timestamp;
                            state = CustomGesture.GestureState.CHECKING;
                            // Logs at error level each time the window opens. Entry needs no
                            // speed, so this fires again after every time-out while joint 11 stays
                            // above joint 8.
                            Debug.LogError("start Check" );
                        }
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    double duration = timestamp - startTime;
                    // 600 / 1000f evaluates to 0.6. Frames inside it that miss the speed test
                    // leave CHECKING in place.
                    if (duration < 600 / 1000f)
                    {
                        if (jointTracked[11] )
                        {
                            // Boundary example: speed (0.12, -0.30) fails |x| < 0.12 and also
                            // fails the x > 0.12 test of the diagonal stroke, since both tests are
                            // strict.
                            if (jointSpeed[11].y < -0.12f && Mathf.Abs(jointSpeed[11].x) < 0.12f)
                            {
                                Debug.LogError("x spd = " +  jointSpeed[11].x);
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
