/*
 * Detects the right hand raised and held above the right shoulder. A start call needs both
 * right-side joints tracked and the hand more than RaiseHand_Y above the shoulder. Any one
 * matching call between 1 and 3 seconds after the start returns FINISHED. Calls before 1 second
 * are not tested, and the gesture cancels after 3 seconds. A failing start leaves the state as it
 * was.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    /**
    * @ingroup GestureGroup
    * @brief 右手举手手势
    * 
    * 判断右手是否高于右肩函数
    */
    public class RaiseRightHand : CustomGesture
    {
        [Description("举右手")]
        public int GestureDes = 0;

        /// <summary>
        /// A static margin, separate from RaiseLeftHand's, shared by all RaiseRightHand instances
        /// and compared strictly.
        /// </summary>
        private static float RaiseHand_Y = 0.2f;
        /**
	    @brief 构造函数
	    */
        public RaiseRightHand()
        {
            name = "RaiseRightHand";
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
                    if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].y - jointPositions[rightShoulderIndex].y > RaiseHand_Y)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    //In sencond detection need to confrom that all conditions are still satisfied
                    float timeDif = (float)(timestamp - startTime);
                    // For example, with a start at 20.0, calls up to 21.0 are ignored; a matching
                    // call at 22.5 finishes, and a call at 23.4 cancels.
                    if (timeDif >= 1f && timeDif <= 3f)
                    {
                        if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].y - jointPositions[rightShoulderIndex].y > RaiseHand_Y)
                        {
                            // State remains CHECKING internally; CustomGestureManager calls Reset
                            // on FINISHED.
                            return GestureState.FINISHED;
                        }
                    }
                    else if (timeDif > 3)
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
