/*
 * Recognizes one held pose from per-frame skeleton data and reports it through a small state
 * machine. Each CheckGesture call reads joint tracking flags, joint positions and limb angles from
 * the player info. In UNCHECKED or CANCELED it tests the pose, and on a match it stamps startTime
 * and moves to CHECKING. In CHECKING the same test runs again: a match within 3 timestamp units of
 * startTime returns FINISHED, and a longer wait sets CANCELED so the next call starts over.
 */
using UnityEngine;
using System;
using System.ComponentModel;

namespace VeltaNix
{
    public class ShuangShouPingJuDun : CustomGesture
    {
        [DescriptionAttribute("静态双手平举蹲")]
        public int GestureDes;

        /// <summary>
        /// name, startTime and state are the inherited fields that CheckGesture reads and writes,
        /// so a new instance starts in UNCHECKED with nothing armed.
        /// </summary>
        public ShuangShouPingJuDun()
        {
            name = "ShuangShouPingJuDun";
            startTime = 0;
            state = GestureState.UNCHECKED;
        }
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            // The indexes below reach 17 in the joint arrays and 11 in the limb array, so shorter
            // arrays throw IndexOutOfRangeException.
            bool[] playerJointsTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] playerLimbsAngular = playerInfo.GetPlayerLimbsAngular();
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // Joint 7 must lie at smaller x than joint 5, and joint 11 at larger x than
                    // joint 9, with each pair within 0.3 in z (0.25 passes, 0.35 fails). The x
                    // angles of limbs 0 and 3 must be under 30 in magnitude and within 40 of limbs
                    // 2 and 5; for example, 20 against -15 gives 35 and passes. Joints 12, 13, 16
                    // and 17 need only be tracked. The y angles of limbs 8 and 11 must lie
                    // strictly between 0 and 80.
                    if (playerJointsTracked[7] && playerJointsTracked[5] && playerJointsTracked[4] && playerJointsTracked[11] && playerJointsTracked[9] && playerJointsTracked[8] &&
                        (playerJointsPos[7].x - playerJointsPos[5].x) < 0 && (playerJointsPos[11].x - playerJointsPos[9].x) > 0 &&
                        Math.Abs(playerJointsPos[7].z - playerJointsPos[5].z) < 0.3 && Math.Abs(playerJointsPos[11].z - playerJointsPos[9].z) < 0.3 &&
                        Math.Abs(playerLimbsAngular[0].x) < 30 && Math.Abs(playerLimbsAngular[3].x) < 30 && Math.Abs(playerLimbsAngular[0].x - playerLimbsAngular[2].x) < 40 && Math.Abs(playerLimbsAngular[3].x - playerLimbsAngular[5].x) < 40 &&
                        playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                        playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // For example, startTime 10.0 and timestamp 12.5 give 2.5, which is inside the
                    // window, while 13.2 gives 3.2 and cancels.
                    float time = (float)(timestamp - startTime);
                    // A timestamp earlier than startTime gives a negative time that matches
                    // neither branch, so state stays CHECKING.
                    if (time >= 0 && time <= 3)
                    {
                        if (playerJointsTracked[7] && playerJointsTracked[5] && playerJointsTracked[4] && playerJointsTracked[11] && playerJointsTracked[9] && playerJointsTracked[8] &&
                            (playerJointsPos[7].x - playerJointsPos[5].x) < 0 && (playerJointsPos[11].x - playerJointsPos[9].x) > 0 &&
                            Math.Abs(playerJointsPos[7].z - playerJointsPos[5].z) < 0.3 && Math.Abs(playerJointsPos[11].z - playerJointsPos[9].z) < 0.3 &&
                            Math.Abs(playerLimbsAngular[0].x) < 30 && Math.Abs(playerLimbsAngular[3].x) < 30 && Math.Abs(playerLimbsAngular[0].x - playerLimbsAngular[2].x) < 40 && Math.Abs(playerLimbsAngular[3].x - playerLimbsAngular[5].x) < 40 &&
                            playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                            playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                        {
                            // state is left at CHECKING, so any later call inside the window that
                            // still matches returns FINISHED again.
                            return GestureState.FINISHED;
                        }
                    }
                    else if (time > 3)
                    {
                        state = GestureState.CANCELED;
                    }
                    break;
            }
            // Returns CHECKING while waiting, CANCELED after a timeout, or the unchanged state
            // when the pose fails to arm it.
            return state;
        }
    }
}
