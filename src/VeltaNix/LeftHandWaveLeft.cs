/*
 * Detects a left-hand swing toward negative x. A start call needs the left hand above the hip
 * center, moving in x below -0.05 and downward in y. Between 0.1 and 1 second later, one call that
 * also finds the hand more than 0.2 beyond the left shoulder returns FINISHED. A failing start
 * sets CANCELED, and passing 1 second also cancels.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    /**
    * @ingroup GestureGroup
    * @brief 左手向左挥手势
    *
    * 判断左手是否向左平举水平挥动函数
    */
   public class LeftHandWaveLeft : CustomGesture
    {
        [Description("左手向左挥")]
        public int GestureDes = 0;
        
        /**
	    @brief 构造函数
	    */
        public LeftHandWaveLeft()
        {
           name = "LeftHandWaveLeft";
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
                 // The hip center must be tracked here because its y is the height reference.
                 if (jointTracked[leftHandIndex] && jointTracked[hipCenterIndex] && jointPositions[leftHandIndex].y > jointPositions[hipCenterIndex].y && jointVelocities[leftHandIndex].x < -0.05f && jointVelocities[leftHandIndex].y < 0f)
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
                 // For example, with a start at 10.0, a call at 10.05 is too early and stays
                 // CHECKING. A matching call at 10.5 finishes, and a call at 11.2 cancels.
                 if (timeDif >= 0.1f && timeDif <= 1f)
                 {
                    // The hand's x minus the left shoulder's x must be below -0.2, and the start
                    // velocity tests must still hold.
                    if (jointTracked[leftHandIndex] && jointTracked[leftShoulderIndex] && jointPositions[leftHandIndex].x - jointPositions[leftShoulderIndex].x < -0.2f && jointPositions[leftHandIndex].y > jointPositions[hipCenterIndex].y && jointVelocities[leftHandIndex].x < -0.05f && jointVelocities[leftHandIndex].y < 0f)
                    {
                       // Returned without storing, so state stays CHECKING until the manager
                       // resets it after Complete.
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
