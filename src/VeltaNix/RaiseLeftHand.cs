/*
 * Detects the left hand raised and held above the left shoulder. The first call finding the hand
 * more than RaiseHand_Y above the shoulder starts timing. Any single matching call from 1 to 3
 * seconds later returns FINISHED, so the hand need not stay up continuously. Calls before 1 second
 * do not test the pose. A failing start leaves the state unchanged, so the manager raises no event
 * while idle.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    /**
    * @ingroup GestureGroup
    * @brief 左手举手手势
    * 
    * 判断左手是否高于左肩函数
    */
    public class RaiseLeftHand : CustomGesture
    {
        [Description("举左手")]
        public int GestureDes = 0;

        /// <summary>
        /// A static height margin in the same units as joint positions, shared by every
        /// RaiseLeftHand instance.
        /// </summary>
        private static float RaiseHand_Y = 0.2f;
        /**
	    @brief 构造函数
	    */
        public RaiseLeftHand()
        {
            name = "RaiseLeftHand";
            startTime = 0;
            state = GestureState.UNCHECKED;
        }

        /**
        @brief 检测手势
        @param playerInfo 玩家信息
        @timestamp 时间戳
        */
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPositions = playerInfo.GetPlayerJointsPos();
            Vector3[] jointVelocities = playerInfo.GetPlayerJointsSpeed();
            switch (state)
            {
                //only execute when state is UNCHECKED or CANCELED
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (jointTracked[leftHandIndex] && jointTracked[leftShoulderIndex] && jointPositions[leftHandIndex].y - jointPositions[leftShoulderIndex].y > RaiseHand_Y)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    //In sencond detection need to confrom that all conditions are still satisfied
                    float timeDif = (float)(timestamp - startTime);
                    // For example, with a start at 5.0, a call at 5.5 only stays CHECKING and a
                    // matching call at 6.2 finishes. If the hand is down at every call up to 8.0,
                    // a call at 8.1 cancels.
                    if (timeDif >= 1f && timeDif <= 3f)
                    {
                        if (jointTracked[leftHandIndex] && jointTracked[leftShoulderIndex] && jointPositions[leftHandIndex].y - jointPositions[leftShoulderIndex].y > RaiseHand_Y)
                        {
                            // Returned without storing; the manager resets the gesture after
                            // Complete.
                            return GestureState.FINISHED;
                        }
                    }
                    else if (timeDif > 3f)
                    {
                        state = GestureState.CANCELED;
                    }
                    break;
                default:
                    break;
            }
            return state;
        }
    }
}
