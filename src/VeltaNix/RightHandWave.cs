/*
 * Detects a right-hand wave made of three horizontal motions with the hand above the right
 * shoulder: rightward, then leftward, then rightward again. stepOne and stepTwo record progress
 * across calls while CHECKING. The leftward reversal must come within 0.8 seconds of the start and
 * the final rightward motion within 1.8 seconds. Each call writes Debug.Log lines.
 */
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
	public class RightHandWave : CustomGesture
	{
		[Description("右手挥手")]
		public int GestureDes = 0;
		public RightHandWave()
		{
			name = "RightHandWave";
			startTime = 0;
			state = GestureState.UNCHECKED;
		}

		private bool stepOne = false;
		private bool stepTwo = false;

		private Vector3 jointPos;
		private int joint = -1;

		public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
		{
			Debug.Log ("Checking Right Hand Wave");

			bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
			Vector3[] jointPositions = playerInfo.GetPlayerJointsPos();
			Vector3[] jointVelocities = playerInfo.GetPlayerJointsSpeed();

			switch (state)
			{
				//only execute when state is UNCHECKED or CANCELED
			case GestureState.UNCHECKED:
			case GestureState.CANCELED:
				Debug.Log("Unchecked  " + jointTracked[rightHandIndex] + " " + jointTracked[hipCenterIndex] + " " + jointPositions[rightHandIndex].y + " " + jointPositions[hipCenterIndex].y + " " + jointVelocities[rightHandIndex].x);
				// The start test needs the x velocity above 0.02 with the z velocity magnitude
				// under 0.02; a failing start leaves the state unchanged.
				if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].y > jointPositions[rightShoulderIndex].y && jointVelocities[rightHandIndex].x > 0.02f && (Mathf.Abs(jointVelocities[rightHandIndex].z) < 0.02f))
				{
					startTime = timestamp;
					// The step flags are cleared here because Reset does not touch them.
					stepOne = stepTwo = false;
					state = GestureState.CHECKING;
				}
				break;
			case GestureState.CHECKING:
				Debug.Log("Checking...");
				if (!stepOne) {
					if (timestamp - startTime < 0.8f) {
					// The reversal test needs the x velocity below -0.02 with the same height and
					// z limits.
					if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].y > jointPositions[rightShoulderIndex].y && jointVelocities[rightHandIndex].x < -0.02f && (Mathf.Abs(jointVelocities[rightHandIndex].z) < 0.02f)) {
						stepOne = true;
						// Leaving the switch here means the second phase cannot finish on the same
						// call that found the reversal.
						break;
					}
					}
					else {
					// Before the 0.8-second deadline, a non-matching call just returns CHECKING;
					// after it, the gesture cancels.
					state = GestureState.CANCELED;
						stepOne = false;
					}
				}
				if (stepOne) {
					// For example, with a start at 0, a reversal at 0.5 followed by a rightward
					// call at 1.2 finishes. If no rightward call comes by 1.8, the gesture
					// cancels.
					if (timestamp - startTime < 1.8f) {
						if (jointTracked[rightHandIndex] && jointTracked[rightShoulderIndex] && jointPositions[rightHandIndex].y > jointPositions[rightShoulderIndex].y && jointVelocities[rightHandIndex].x > 0.02f && (Mathf.Abs(jointVelocities[rightHandIndex].z) < 0.02f)) {
							stepTwo = true;
						}
						if(stepTwo) {
							return GestureState.FINISHED;
						}
					} else {
						state = GestureState.CANCELED;
						stepOne = false;
						stepTwo = false;
					}
				}
				break;
			default:
				break;
			}
			return state;
		}
	}
}
