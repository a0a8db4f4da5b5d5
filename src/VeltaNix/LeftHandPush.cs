/*
 * Detects a forward push of the left hand from joint velocities. A call starts timing when the
 * left hand is above the hip center, its z velocity is below -0.1 and its x velocity is nearly
 * zero. A later call within deltaTime with the same velocities finishes it, and a start test that
 * fails sets CANCELED, so the manager raises Cancel on each idle call.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
	public class LeftHandPush : CustomGesture
	{
		[Description("左手向前推")]
		public int GestureDes = 0;

		public LeftHandPush()
		{
			name = "LeftHandPush";
			startTime = 0;
			state = GestureState.UNCHECKED;
		}
		/// <summary>
		/// Window in seconds for the confirming call; the parameterless constructor used by
		/// CustomGestureManager keeps 0.8.
		/// </summary>
		private float deltaTime = 0.8f;
		public LeftHandPush(float deltaTime)
		{
			name = "LeftHandPush";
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
				if (jointTracked [leftHandIndex] && jointPositions[leftHandIndex].y > jointPositions[hipCenterIndex].y  && jointVelocities [leftHandIndex].z < -0.1f && Mathf.Abs (jointVelocities [leftHandIndex].x) < 0.01f) 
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
				// With deltaTime 0.8, a matching call at 0.3 s finishes and a call at 0.9 s
				// cancels. At exactly 0.8, neither branch runs and the gesture stays CHECKING. The
				// confirming call does not re-test hand height.
				if (timeDif < deltaTime && jointTracked [leftHandIndex]&& jointVelocities [leftHandIndex].z <= -0.1f && Mathf.Abs (jointVelocities [leftHandIndex].x) < 0.01f) 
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
