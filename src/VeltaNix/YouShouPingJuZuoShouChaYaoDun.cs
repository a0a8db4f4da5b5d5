/*
 * Matches one held pose that is asymmetric between two sides. One side is checked for a
 * small-magnitude angle and joint order, the other for angles inside fixed bands. CheckGesture
 * arms on a first match in UNCHECKED or CANCELED by saving startTime and entering CHECKING. It
 * then returns FINISHED on any repeat match within 3 timestamp units, and sets CANCELED once more
 * than 3 units pass without one.
 */
using UnityEngine;
using System;
using System.ComponentModel;

namespace VeltaNix
{
    public class YouShouPingJuZuoShouChaYaoDun : CustomGesture
    {
        [DescriptionAttribute("静态右手平举左手叉腰蹲")]
        public int GestureDes;

        public YouShouPingJuZuoShouChaYaoDun()
        {
            name = "YouShouPingJuZuoShouChaYaoDun";
            startTime = 0;
            state = GestureState.UNCHECKED;
        }
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJointsTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] playerLimbsAngular = playerInfo.GetPlayerLimbsAngular();
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // Joint 11 must lie at larger x than joint 9 and within 0.3 of it in z. The x
                    // angle of limb 3 must be under 30 in magnitude and within 40 of limb 5.
                    // Joints 7 and 4 must each exceed joint 5 in x by more than 0.05. The x angle
                    // of limb 0 must fall in (50, 85) and that of limb 2 in (-70, -25), so 60 and
                    // -40 pass while 85 and -25 fail. The y angles of limbs 8 and 11 must stay
                    // strictly between 0 and 80.
                    if (playerJointsTracked[7] && playerJointsTracked[11] && playerJointsTracked[5] && playerJointsTracked[9] && playerJointsTracked[4] && playerJointsTracked[8] && (playerJointsPos[11].x - playerJointsPos[9].x) > 0 && Math.Abs(playerLimbsAngular[3].x) < 30 && Math.Abs(playerLimbsAngular[3].x - playerLimbsAngular[5].x) < 40 && Math.Abs(playerJointsPos[11].z - playerJointsPos[9].z) < 0.3 && (playerJointsPos[7].x - playerJointsPos[5].x) > 0.05 && (playerJointsPos[4].x - playerJointsPos[5].x) > 0.05 &&
                        playerLimbsAngular[0].x > 50 && playerLimbsAngular[0].x < 85 && playerLimbsAngular[2].x > -70 && playerLimbsAngular[2].x < -25 && playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                        playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                    {
                        // The window is measured from this first match, not from the later
                        // confirming call.
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // For example, startTime 20.0 and timestamp 23.0 give exactly 3.0, which still
                    // counts because the bound is inclusive, while 23.5 cancels.
                    float time = (float)(timestamp - startTime);
                    if (time >= 0 && time <= 3)
                    {
                        if (playerJointsTracked[7] && playerJointsTracked[11] && playerJointsTracked[5] && playerJointsTracked[9] && playerJointsTracked[4] && playerJointsTracked[8] && (playerJointsPos[11].x - playerJointsPos[9].x) > 0 && Math.Abs(playerLimbsAngular[3].x) < 30 && Math.Abs(playerLimbsAngular[3].x - playerLimbsAngular[5].x) < 40 && Math.Abs(playerJointsPos[11].z - playerJointsPos[9].z) < 0.3 && (playerJointsPos[7].x - playerJointsPos[5].x) > 0.05 && (playerJointsPos[4].x - playerJointsPos[5].x) > 0.05 &&
                            playerLimbsAngular[0].x > 50 && playerLimbsAngular[0].x < 85 && playerLimbsAngular[2].x > -70 && playerLimbsAngular[2].x < -25 && playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                            playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                        {
                            // state stays CHECKING, so repeated calls inside the window keep
                            // returning FINISHED while the pose holds.
                            return GestureState.FINISHED;
                        }
                    }
                    else if (time > 3)
                    {
                        state = GestureState.CANCELED;
                    }
                    break;
            }
            return state;
        }
    }
}
