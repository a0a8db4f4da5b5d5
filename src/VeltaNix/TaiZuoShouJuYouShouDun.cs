/*
 * Detects one held pose mainly by comparing the heights of tracked joints, using an
 * arm-then-confirm cycle. A first match in UNCHECKED or CANCELED records startTime and enters
 * CHECKING, and a repeat match within 3 timestamp units returns FINISHED. If the window passes
 * without a repeat match, state becomes CANCELED and the next call re-arms from scratch.
 */
using UnityEngine;
using System.ComponentModel;

namespace VeltaNix
{
    public class TaiZuoShouJuYouShouDun : CustomGesture
    {
        [DescriptionAttribute("静态抬左手举右手蹲")]
        public int GestureDes;

        public TaiZuoShouJuYouShouDun()
        {
            name = "TaiZuoShouJuYouShouDun";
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
                    // Joint 11 must sit more than 0.2 above joint 9 in y (1.45 against 1.2 gives
                    // 0.25 and passes), and joint 9 must sit above joint 8. Joints 7, 5 and 4 must
                    // be nearly level, with each neighbouring pair within 0.2 in y, so joints 7
                    // and 4 can differ by close to 0.4. Joints 12, 13, 16 and 17 need only be
                    // tracked. The y angles of limbs 8 and 11 must lie strictly between 0 and 80,
                    // so exactly 0 or 80 fails.
                    if (playerJointsTracked[11] && playerJointsTracked[8] && playerJointsTracked[9] && playerJointsTracked[7] && playerJointsTracked[4] && playerJointsTracked[5] &&
                        (playerJointsPos[11].y - playerJointsPos[9].y) > 0.2 && playerJointsPos[9].y > playerJointsPos[8].y &&
                        Mathf.Abs(playerJointsPos[7].y - playerJointsPos[5].y) < 0.2 && Mathf.Abs(playerJointsPos[5].y - playerJointsPos[4].y) < 0.2 &&
                        playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                        playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // For example, startTime 4.0 and timestamp 6.0 give 2.0, which is inside the
                    // window.
                    float time = (float)(timestamp - startTime);
                    // A negative time, from a timestamp before startTime, skips both branches and
                    // keeps CHECKING.
                    if (time >= 0 && time <= 3)
                    {
                        if (playerJointsTracked[11] && playerJointsTracked[8] && playerJointsTracked[9] && playerJointsTracked[7] && playerJointsTracked[4] && playerJointsTracked[5] &&
                        (playerJointsPos[11].y - playerJointsPos[9].y) > 0.2 && playerJointsPos[9].y > playerJointsPos[8].y &&
                        Mathf.Abs(playerJointsPos[7].y - playerJointsPos[5].y) < 0.2 && Mathf.Abs(playerJointsPos[5].y - playerJointsPos[4].y) < 0.2 &&
                        playerJointsTracked[13] && playerJointsTracked[17] && playerJointsTracked[12] && playerJointsTracked[16] &&
                        playerLimbsAngular[8].y > 0 && playerLimbsAngular[8].y < 80 && playerLimbsAngular[11].y > 0 && playerLimbsAngular[11].y < 80)
                        {
                            // Returning here leaves state at CHECKING rather than storing
                            // FINISHED.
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
