/*
 * Detects a downward stroke of joint 11 and classifies its sideways drift. A frame where joint 11
 * is above joint 8 and moving down saves that position in boxPos, records startTime and opens a
 * window. If joint 11 then falls at least Ydis below boxPos within 0.8 timestamp units, the
 * gesture finishes and direction records the x drift. Running out of time cancels it, and the next
 * qualifying frame starts again.
 */
using UnityEngine;

namespace VeltaNix
{
    public class RightHandDownRow : CustomGesture
    {

        /// <summary>
        /// Xdis is the sideways drift needed for a non-zero direction. Ydis, on the next line, is
        /// the drop below boxPos needed to finish.
        /// </summary>
        float Xdis = 0.1f;
        float Ydis = 0.2f;
        /// <summary>
        /// Written only on completion, so it keeps the previous result until the next FINISHED.
        /// </summary>
        public int direction; //0:down , 1:rightdown, -1 : leftdown 
        /// <summary>
        /// Position of joint 11 on the frame the stroke began. Both diffx and diffy are measured
        /// from it.
        /// </summary>
        private Vector3 boxPos;

        public RightHandDownRow()
        {
            name = "RightHandDownRow";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
            direction = 0;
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
                        // Only the sign of the y speed is tested, so any downward speed opens the
                        // window.
                        if (jointPos[11].y > jointPos[8].y && jointSpeed[11].y < 0)
                        {
                            boxPos = jointPos[11];
                            startTime = timestamp;
                            state = CustomGesture.GestureState.CHECKING;
                        }
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    double duration = timestamp - startTime;
                    // 800 / 1000f evaluates to 0.8. Frames inside the window that have not yet
                    // dropped far enough leave the state at CHECKING.
                    if (duration < 800 / 1000f)
                    {
                        float diffx = jointPos[11].x - boxPos.x;
                        float diffy = boxPos.y - jointPos[11].y;
                        if (diffy >= Ydis)
                        {
                            // Example: boxPos (0.30, 1.20) and joint 11 now at (0.15, 0.98) give
                            // diffy 0.22 ≥ 0.2 and diffx -0.15 ≤ -0.1, so direction is -1. A diffy
                            // of 0.18 would keep waiting.
                            if (diffx >= Xdis)
                                direction = 1;
                            else if (diffx <= -Xdis)
                                direction = -1;
                            else
                                direction = 0;
                            state = CustomGesture.GestureState.FINISHED;
                            return CustomGesture.GestureState.FINISHED;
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
