/*
 * Detects a fast movement of joint 7 downward and toward positive x, starting from a raised
 * position. Once joints 4, 7 and 0 are tracked and joint 7 is more than 0.1 above joint 4,
 * startTime is stored and CHECKING begins. Any frame within 0.6 timestamp units where joint 7's
 * speed has y below -0.12 and x above 0.12 finishes the gesture. Otherwise the time-out cancels
 * it, and the next raised frame restarts.
 */
using UnityEngine;

namespace VeltaNix
{
    public class LeftHandFromLeftTopToRightRow : CustomGesture
    {
        public LeftHandFromLeftTopToRightRow()
        {
            name = "LeftHandFromLeftTopToRightRow";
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
                    //检测左手是否向下运动
                    if (jointTracked[4] && jointTracked[7] && jointTracked[0])
                    {
                        // Only the height gap is tested here; no speed is read before CHECKING.
                        if (jointPos[7].y - jointPos[4].y > 0.1f)
                        {
                            startTime = timestamp;
                            state = CustomGesture.GestureState.CHECKING;
                        }
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    double duration = timestamp - startTime;
                    // 600 / 1000f evaluates to 0.6. A frame at or past it cancels, whatever the
                    // speed.
                    if (duration < 600 / 1000f)
                    {
                        if (jointTracked[7])
                        {
                            // Example: speed (0.20, -0.30) passes. Speed (0.05, -0.30) fails on x,
                            // and the window keeps waiting.
                            if (jointSpeed[7].y < -0.12f && jointSpeed[7].x > 0.12f)
                            {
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
