/*
 * Holds a CHECKING state while joint 7 stays more than 0.2 above joint 4, passing each such
 * frame's timestamp and 3.0 to the inherited CheckGestureComplete. The first passing frame from
 * UNCHECKED or CANCELED records startTime and gestureCheckTime. A frame that fails the test,
 * including one where either joint is untracked, sets CANCELED.
 */
using UnityEngine;

namespace VeltaNix
{
    public class RaiseLeftHandWithProgress : CustomGesture
    {
        /// <summary>
        /// Example: joint 7 at y 1.50 and joint 4 at 1.25 differ by 0.25 and pass. Joint 7 at 1.40
        /// against 1.25 differs by 0.15 and fails.
        /// </summary>
        float RaiseHand_Y = 0.2f;
        public RaiseLeftHandWithProgress()
        {
            name = "RaiseLeftHandWithProgress";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }
        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();
            switch (state)
            {
                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    if (jointTracked[7] && jointTracked[4] && jointPos[7].y - jointPos[4].y > RaiseHand_Y )
                    {
                        startTime = timestamp;
                        gestureCheckTime = timestamp;
                        state = CustomGesture.GestureState.CHECKING;
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    // This is the same inline test as the entry case. The two copies must change
                    // together, or entry and hold will disagree.
                    if (jointTracked[7] && jointTracked[4] && jointPos[7].y - jointPos[4].y > RaiseHand_Y)
                    {
                        CheckGestureComplete(timestamp, 3.0f);
                        // The caller receives CHECKING on this frame, whatever
                        // CheckGestureComplete leaves in the state field.
                        return CustomGesture.GestureState.CHECKING;
                    }
                    else
                    {
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;

            }
            return state;
        }
    }
}
