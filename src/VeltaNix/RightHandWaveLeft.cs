/*
 * Detects a right-hand swing toward negative x. A start call needs the right hand and hip center
 * tracked, the hand above the hip center, and x velocity below -0.05. One call between 0.1 and 1
 * second later that finds the hand still moving that way and more than 0.05 left of the hip center
 * in x returns FINISHED. A failing start sets CANCELED.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    /**
    * @ingroup GestureGroup
    * @brief 右手向左挥手势
    *
    * 判断右手是否向左平举水平挥动函数
    */
   public class RightHandWaveLeft : CustomGesture
    {
        [Description("右手向左挥")]
        public int GestureDes = 0;
        
        /**
	    @brief 构造函数
	    */
        public RightHandWaveLeft()
        {
           name = "RightHandWaveLeft";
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
                 if (jointTracked[rightHandIndex] && jointTracked[hipCenterIndex] && jointPositions[rightHandIndex].y > jointPositions[hipCenterIndex].y && jointVelocities[rightHandIndex].x < -0.05f)
                 {
                    startTime = timestamp;
                    state = GestureState.CHECKING;
                 }
                 else
                 {
                    state = GestureState.CANCELED;
                 }
                 break;
              case GestureState.CHECKING:
                 //In sencond detection need to confrom that all conditions are still satisfied
                 float timeDif = (float)(timestamp - startTime);
                 // Calls before 0.1 s and non-matching calls inside the window stay CHECKING;
                 // passing 1 s cancels.
                 if (timeDif >= 0.1f && timeDif <= 1f)
                 {
                    // The hand's x must be below the hip center's x minus 0.05. For example, with
                    // the hip center at x 0.1, a hand at x 0.02 passes and one at x 0.07 fails.
                    if (jointTracked[rightHandIndex] && jointTracked[hipCenterIndex] && jointVelocities[rightHandIndex].x < -0.05f && jointPositions[rightHandIndex].x < jointPositions[hipCenterIndex].x - 0.05f && jointPositions[rightHandIndex].y > jointPositions[hipCenterIndex].y)
                    {
                       // Returned without being stored; the manager's Reset after Complete returns
                       // the gesture to UNCHECKED.
                       return GestureState.FINISHED;
                    }
                 }
                 else if (timeDif > 1f)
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
