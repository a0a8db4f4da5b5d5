/*
 * Detects a fast, nearly vertical downward movement of joint 7, starting from a raised position.
 * Once joints 4, 7 and 0 are tracked and joint 7 is more than 0.1 above joint 4, startTime is
 * stored and CHECKING begins. A frame within 0.6 timestamp units where joint 7's y speed is below
 * -0.12 and its x speed is under 0.1 in size finishes the gesture. A time-out cancels it instead.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    public class LeftHandFromTopToRow : CustomGesture
    {
        [Description("手势的种类")]
        public int GestureDes;
        public LeftHandFromTopToRow()
        {
            name = "LeftHandFromTopToRow";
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
                        // No speed is read on entry, so a raised but still joint 7 opens the
                        // window repeatedly after each time-out.
                        if (jointPos[7].y - jointPos[4].y > 0.1f)
                        {
                            startTime = timestamp;
                            state = CustomGesture.GestureState.CHECKING;
                        }
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    double duration = timestamp - startTime;
                    // A frame at or beyond 0.6 timestamp units after startTime cancels, and a
                    // later raised frame starts over.
                    if (duration < 600 / 1000f)
                    {
                        if (jointTracked[7])
                        {
                            // The x band here is narrower than the 0.12 used by the diagonal
                            // strokes. A speed of (0.11, -0.30) fails this test and also fails the
                            // x > 0.12 test of the left-top-to-right stroke, so neither of them
                            // finishes on it.
                            if (jointSpeed[7].y < -0.12f && Mathf.Abs(jointSpeed[7].x) < 0.1f)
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
