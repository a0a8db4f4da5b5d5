/*
 * Detects a pose from the player's tracked joints and limb angles, using checkCondition as the
 * single test for both entering and holding it. CheckGesture drives the inherited state field. The
 * first passing frame from UNCHECKED or CANCELED stores startTime and gestureCheckTime and enters
 * CHECKING. While the pose holds, each frame passes its timestamp and 0.5 to the inherited
 * CheckGestureComplete. A frame that fails while CHECKING yields CANCELED to the caller.
 */
using System;
using UnityEngine;

namespace VeltaNix
{
    //校准姿态
    public class CalibrationWithProgress : CustomGesture
    {
        /// <summary>
        /// Upper bound on the absolute x of limb angles 0 and 3. The test is strict less-than, so a
        /// reading of exactly 20 fails.
        /// </summary>
        float Calibration_horizontalForearmTh = 20f;
        /// <summary>
        /// Largest gap allowed between limb angles 0 and 2, and between limb angles 3 and 5.
        /// Example: 15 and -20 differ by 35 and pass, while 15 and -30 differ by 45 and fail.
        /// </summary>
        float Calibration_horizontalDif = 40f;
        public CalibrationWithProgress()
        {
            name = "CalibrationWithProgress";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }
        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            switch (state)
            {
                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    // UNCHECKED and CANCELED share this entry test, so a cancelled pose restarts
                    // on the first frame it holds again.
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
                        CheckGestureComplete(timestamp, 0.5f);
                        return CustomGesture.GestureState.CHECKING;
                    }
                    else
                    {
                        // The state field is not changed here. The caller sees CANCELED for this
                        // frame, the next call is again handled by the CHECKING case, and
                        // startTime is kept.
                        return CustomGesture.GestureState.CANCELED;
                    }
            }
            return state;
        }
        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAng = playerInfo.GetPlayerLimbsAngular();

                // Joints 4 and 8 must be tracked, although their positions are not read. Joint 7
                // must lie at smaller x than joint 5, and joint 11 at greater x than joint 9. Each
                // pair must also be within 0.3 of each other in z.
                var horizontalFore = jointTracked[7] && jointTracked[5] && jointTracked[4] &&
                         jointTracked[11] && jointTracked[9] && jointTracked[8] &&
                         (jointPos[7].x - jointPos[5].x) < 0 &&
                         (jointPos[11].x - jointPos[9].x) > 0 &&
                         Math.Abs(jointPos[7].z - jointPos[5].z) < 0.3f &&
                         Math.Abs(jointPos[11].z - jointPos[9].z) < 0.3f &&
                         Math.Abs(limbsAng[0].x) < Calibration_horizontalForearmTh &&
                         Math.Abs(limbsAng[0].x - limbsAng[2].x) < Calibration_horizontalDif &&
                         Math.Abs(limbsAng[3].x) < Calibration_horizontalForearmTh &&
                         Math.Abs(limbsAng[3].x - limbsAng[5].x) < Calibration_horizontalDif;
            return horizontalFore;
        }
        /// <summary>
        /// Empty override: this gesture takes no action on gesture events.
        /// </summary>
        public override void GestureEventCallback(CustomGesture gesture, IPlayerInfo player, GestureEvent gevent)
        {

        }
    }
}
