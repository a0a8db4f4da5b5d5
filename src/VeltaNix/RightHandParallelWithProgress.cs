/*
 * Tracks how long a pose is held. In the pose, joint 11 sits at greater x than joint 9 with limb
 * angle 3 near level, and joints 4, 5 and 7 step downward. The first frame that meets
 * checkCondition stores startTime and gestureCheckTime and enters CHECKING. While the pose holds,
 * each frame passes its timestamp and 3.0 to the inherited CheckGestureComplete. A failing frame
 * sets CANCELED, from which the next passing frame restarts.
 */
using System;
using UnityEngine;

namespace VeltaNix
{
    public class RightHandParallelWithProgress : CustomGesture
    {
        public RightHandParallelWithProgress()
        {
            name = "RightHandParallelWithProgress";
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
                        CheckGestureComplete(timestamp, 3.0f);
                        // The caller receives CHECKING on this frame, whatever
                        // CheckGestureComplete leaves in the state field.
                        return CustomGesture.GestureState.CHECKING;
                    }
                    else
                    {
                        // Setting the field, not only returning it, makes the next call take the
                        // entry path and reset startTime.
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;
            }
            return state;
        }
        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAng = playerInfo.GetPlayerLimbsAngular();

            // Local thresholds for limb angle 3: its absolute x must stay under 20 and differ from
            // limb angle 5 by under 40. Both tests are strict.
            float rightHandTh = 20f;
            float rightfore_upper_dif = 40;
            // Joint 7 must be more than 0.1 below joint 5, which must be more than 0.1 below joint
            // 4. Joint 11 must lie at greater x than joint 9 and within 0.3 of it in z. Example:
            // joints 4, 5 and 7 at y 1.40, 1.25 and 1.05 give steps of -0.15 and -0.20, both below
            // -0.1.
            var horizontalFore = jointTracked[7] && jointTracked[5] && jointTracked[4] &&
                        jointTracked[11] && jointTracked[9] && jointTracked[8] &&
                        jointPos[7].y - jointPos[5].y < -0.1f &&
                        jointPos[5].y - jointPos[4].y < -0.1f &&
                        jointPos[11].x - jointPos[9].x > 0 &&
                        Math.Abs(jointPos[11].z - jointPos[9].z) < 0.3f &&
                        Math.Abs(limbsAng[3].x) < rightHandTh &&
                        Math.Abs(limbsAng[3].x - limbsAng[5].x) < rightfore_upper_dif;


            if (horizontalFore) return true;
            else return false;
        }
    }
}
