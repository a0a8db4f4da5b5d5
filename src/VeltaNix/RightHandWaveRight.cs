/*
 * Detects a right-hand swing toward positive x. A start call needs the right hand above the hip
 * center, moving in x above 0.05 and downward in y. Between 0.2 and 1 second after the start, one
 * call that finds the hand more than 0.2 beyond the right shoulder in x, still above the hip and
 * moving the same way, returns FINISHED. A failing start sets CANCELED, and the gesture cancels
 * after 1 second.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    /**
    * @ingroup GestureGroup
    * @brief 右手向右挥手势
    *
    * 判断右手是否向右平举水平挥动函数
    */
   public class RightHandWaveRight : CustomGesture
    {
        [Description("右手向右挥")]
        public int GestureDes = 0;

        private int stage;
        private float rightHandx;
        /**
	    @brief 构造函数
	    */
        public RightHandWaveRight()
        {
            name = "RightHandWaveRight";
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
               // Both the right hand and the hip center must be tracked for a start.
               if (jointTracked[rightHandIndex] && jointTracked[hipCenterIndex] && jointPositions[rightHandIndex].y > jointPositions[hipCenterIndex].y && jointVelocities[rightHandIndex].x > 0.05f && jointVelocities[rightHandIndex].y < 0f )
                 {
                     // stage and rightHandx are written here on each start, along with startTime.
                     stage = 0;
                    startTime = timestamp;
                    state = GestureState.CHECKING;
                    rightHandx = jointPositions[rightHandIndex].x;
                 }
               else
               {
                   state = GestureState.CANCELED;
               }
               break;
              case GestureState.CHECKING:
                 //In sencond detection need to confrom that all conditions are still satisfied
                 float timeDif = (float)(timestamp - startTime);
                 // This window starts at 0.2 s, later than in the other wave gestures. For
                 // example, with a start at 3.0, a call at 3.1 only stays CHECKING, a matching
                 // call at 3.6 finishes, and a call at 4.1 cancels.
                 if (timeDif >= 0.2f && timeDif <= 1f)
                 {
                    // The hand's x minus the right shoulder's x must exceed 0.2, and the start's
                    // velocity tests must still hold.
                    if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].x - jointPositions[rightShoulderIndex].x > 0.2f && jointPositions[rightHandIndex].y > jointPositions[hipCenterIndex].y && jointVelocities[rightHandIndex].x > 0.05f && jointVelocities[rightHandIndex].y < 0f )
                    {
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
