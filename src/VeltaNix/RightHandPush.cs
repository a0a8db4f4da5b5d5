/*
 * Detects a forward push of the right hand, mirroring LeftHandPush. A start call needs the right
 * hand above the hip center, with z velocity below -0.1 and x velocity magnitude under 0.01. A
 * later call within deltaTime that still shows that motion returns FINISHED. A failing start sets
 * CANCELED, so idle calls produce Cancel events through the manager.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
	public class RightHandPush : CustomGesture
	{
		[Description("右手向前推")]
		public int GestureDes = 0;
		public RightHandPush()
		{
			name = "RightHandPush";
			startTime = 0;
			state = GestureState.UNCHECKED;
		}
		/// <summary>
		/// Seconds allowed for the confirming call; instances created by CustomGestureManager use
		/// this 0.8 default.
		/// </summary>
		private float deltaTime = 0.8f;
		public RightHandPush(float deltaTime)
		{
			name = "RightHandPush";
			startTime = 0;
			state = GestureState.UNCHECKED;
			this.deltaTime = deltaTime;
		}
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
				if (jointTracked [rightHandIndex] && jointPositions[rightHandIndex].y > jointPositions[hipCenterIndex].y  && jointVelocities [rightHandIndex].z < -0.1f && Mathf.Abs (jointVelocities [rightHandIndex].x) < 0.01f) 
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
				// For example, with deltaTime 0.8, a matching call at 0.5 s finishes and a call at
				// 0.85 s cancels. A call at exactly 0.8 changes nothing, and height is not
				// re-tested here.
				if (timeDif < deltaTime && jointTracked[rightHandIndex] && jointVelocities [rightHandIndex].z <= -0.1f && Mathf.Abs (jointVelocities [rightHandIndex].x) < 0.01f) 
				{
					state = GestureState.FINISHED;
				} 
				else if(timeDif > deltaTime) 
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
