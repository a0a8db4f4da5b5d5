/*
 * Tracks how long joint 11 is held more than RaiseHand_Y above joint 3 while joint 7 stays below
 * joint 2. The first frame that meets checkCondition stores startTime and gestureCheckTime and
 * enters CHECKING. While the pose keeps holding, each frame passes its timestamp and 1.0 to the
 * inherited CheckGestureComplete. A failing frame sets CANCELED, and the next passing frame
 * restarts timing.
 */
using UnityEngine;

namespace VeltaNix
{
    public class RightHandOverHeadWithProgress : CustomGesture
    {
        /// <summary>
        /// Minimum height of joint 11 over joint 3; the difference must be strictly greater.
        /// </summary>
        float RaiseHand_Y = 0.1f;
        /// <summary>
        /// 举过头顶
        /// </summary>
        public RightHandOverHeadWithProgress()
        {
            name = "RightHandOverHeadWithProgress";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }

        /// <summary>
        /// 是否举过头发
        /// </summary>
        /// <param name="playerInfo"></param>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            switch (state)
            {
                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    if (checkCondition(playerInfo))
                    {
                        startTime = timestamp;
                        gestureCheckTime = timestamp;
                        state = CustomGesture.GestureState.CHECKING;
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    if (checkCondition(playerInfo))
                    {
                        CheckGestureComplete(timestamp, 1.0f);
                        // Returns the state field rather than a fixed CHECKING, so any change
                        // CheckGestureComplete makes to state reaches the caller on this frame.
                        return state;
                    }
                    else
                    {
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;

            }
            return state;
        }
        /// <summary>
        /// 举起动作检测
        /// </summary>
        /// <param name="playerInfo"></param>
        /// <returns></returns>
        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerInfo.GetPlayerJointsPos();
            // Example: joint 11 at y 1.75 and joint 3 at 1.60 give 0.15 > 0.1. With joint 7 at
            // 1.00 and joint 2 at 1.10, the second test also passes. A gap of exactly 0.1 fails.
            if (jointTracked[11] && jointTracked[3] && jointTracked[7] && jointTracked[2]
                  && jointPos[11].y - jointPos[3].y > RaiseHand_Y && jointPos[7].y< jointPos[2].y)
            {
                return true;
            }
            return false;
        }
    }
}
