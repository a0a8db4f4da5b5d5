/*
 * Detects a quick, nearly straight upward motion of joint 11 while it is above joint 3. It reports
 * FINISHED once checkCondition passes on two successive CheckGesture calls. The first passing call
 * stores startTime and enters CHECKING. A failing call while CHECKING sets CANCELED, and the next
 * passing call starts over. No case handles FINISHED, so the state stays as it is on later calls.
 */
using UnityEngine;

namespace VeltaNix
{
    public class RightHandUppercut : CustomGesture
    {
        /// <summary>
        /// 上勾拳
        /// </summary>
        public RightHandUppercut()
        {
            name = "RightHandUppercut";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }
        /// <summary>
        /// 右上勾拳，go
        /// </summary>
        /// <param name="playerinfo"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            switch (state)
            {
                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = CustomGesture.GestureState.CHECKING;
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    // Two consecutive qualifying frames are needed. After a single fast frame the
                    // gesture stays CHECKING, and the next frame decides.
                    if (checkCondition(playerinfo))
                    {
                        state = CustomGesture.GestureState.FINISHED;
                        return CustomGesture.GestureState.FINISHED;
                    }
                    else
                    {
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;
            }
            return state;

        }

        private bool checkCondition(IPlayerInfo playerinfo)
        {
            bool[] jointTracked = playerinfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerinfo.GetPlayerJointsPos();
            Vector3[] jointSpeed = playerinfo.GetPlayerJointsSpeed();
            Vector3[] limbsAngular = playerinfo.GetPlayerLimbsAngular();
            // Example: speed (0.05, 0.35, -0.03) passes, with y above 0.2 and x and z under 0.1 in
            // size. Speed (0.15, 0.35, 0) fails on x. Beyond the height check only speeds are
            // tested, so a slow rise does not count.
            if (jointTracked[11] && jointTracked[3] &&
                jointPos[11].y > jointPos[3].y &&
                jointSpeed[11].y > 0.2f &&
                Mathf.Abs(jointSpeed[11].x) < 0.1f &&
                Mathf.Abs(jointSpeed[11].z) < 0.1f

                )
            {
                return true;
            }
            return false;
        }
    }
}
