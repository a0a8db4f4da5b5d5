/*
 * Checks a held pose built only from joint positions, with no limb-angle tests, and confirms it
 * through an arm-then-confirm cycle. A match in UNCHECKED or CANCELED saves startTime and enters
 * CHECKING, and a repeat match within 3 timestamp units returns FINISHED. Without a repeat match,
 * the first call past 3 units sets CANCELED, and the following call can arm again.
 */
using UnityEngine;
using System.ComponentModel;

namespace VeltaNix
{
    public class YouShouShangZuoShouXiaTaiYouTui : CustomGesture
    {
        [DescriptionAttribute("静态手右上左下抬右腿")]
        public int GestureDes;

        public YouShouShangZuoShouXiaTaiYouTui()
        {
            name = "YouShouShangZuoShouXiaTaiYouTui";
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
                    // Joints 11, 9 and 8 must each step down in y by more than 0.1, with x also
                    // decreasing from 11 to 9 to 8. For example, y values of 1.6, 1.45 and 1.3
                    // pass, while a step of 0.08 fails. Joints 4, 5 and 7 must fall in x in that
                    // order, with no height limit. Joint 17 must sit more than 0.2 above joint 13.
                    if (playerJointsTracked[11] && playerJointsTracked[8] && playerJointsTracked[9] && playerJointsTracked[7] && playerJointsTracked[4] && playerJointsTracked[5] && playerJointsTracked[13] && playerJointsTracked[17] &&
                        (playerJointsPos[11].y - playerJointsPos[9].y) > 0.1 && (playerJointsPos[9].y - playerJointsPos[8].y) > 0.1 && playerJointsPos[11].x > playerJointsPos[9].x && playerJointsPos[9].x > playerJointsPos[8].x && playerJointsPos[5].x > playerJointsPos[7].x && playerJointsPos[4].x > playerJointsPos[5].x && (playerJointsPos[17].y - playerJointsPos[13].y) > 0.2)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // For example, a time of 3.5 after startTime skips the match test and cancels,
                    // even if the pose still holds on that call.
                    float time = (float)(timestamp - startTime);
                    if (time >= 0 && time <= 3)
                    {
                        if (playerJointsTracked[11] && playerJointsTracked[8] && playerJointsTracked[9] && playerJointsTracked[7] && playerJointsTracked[4] && playerJointsTracked[5] && playerJointsTracked[13] && playerJointsTracked[17] &&
                        (playerJointsPos[11].y - playerJointsPos[9].y) > 0.1 && (playerJointsPos[9].y - playerJointsPos[8].y) > 0.1 && playerJointsPos[11].x > playerJointsPos[9].x && playerJointsPos[9].x > playerJointsPos[8].x && playerJointsPos[5].x > playerJointsPos[7].x && playerJointsPos[4].x > playerJointsPos[5].x && (playerJointsPos[17].y - playerJointsPos[13].y) > 0.2)
                        {
                            return GestureState.FINISHED;
                        }
                    }
                    else if (time > 3)
                    {
                        state = GestureState.CANCELED;
                    }
                    break;
            }
            // Returns CHECKING while waiting, CANCELED on timeout, or the prior state when arming
            // fails.
            return state;
        }
    }
}
