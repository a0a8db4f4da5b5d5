/*
 * Recognises a pose in which joints 11 and 7 meet above joint 3, and finishes once the pose is
 * seen on two successive CheckGesture calls. The first passing call stores startTime and enters
 * CHECKING. A second passing call sets FINISHED, while a failing call sets CANCELED, after which
 * the next passing call starts over.
 */
using UnityEngine;

namespace VeltaNix
{
    public class HandsOverHeadClap : CustomGesture
    {
        public HandsOverHeadClap()
        {
            name = "HandsOverHeadClap";
            startTime = 0.0;
            state = CustomGesture.GestureState.UNCHECKED;
        }
        public override CustomGesture.GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            switch (state)
            {
                case CustomGesture.GestureState.UNCHECKED:
                case CustomGesture.GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = CustomGesture.GestureState.CHECKING;
                    }
                    break;
                case CustomGesture.GestureState.CHECKING:
                    if (checkCondition(playerinfo))
                    {
                        // No case handles FINISHED, so once it is set, later calls fall through
                        // and return it unchanged.
                        state = CustomGesture.GestureState.FINISHED;
                        return CustomGesture.GestureState.FINISHED;
                    }
                    else
                    {
                        state = CustomGesture.GestureState.CANCELED;
                    }
                    break;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerinfo)
        {
            bool[] jointTracked = playerinfo.GetPlayerJointsTracked();
            Vector3[] jointPos = playerinfo.GetPlayerJointsPos();
            // Example: joint 11 at (0.02, 1.90), joint 7 at (0.00, 1.85) and joint 3 at y 1.60.
            // The y and x gaps are 0.05 and 0.02, both under 0.1, and joint 11 stands 0.30 over
            // joint 3, above 0.2, so the test passes. Only joint 11 is compared with joint 3.
            if (jointTracked[11] && jointTracked[3] && jointTracked[7] &&
                Mathf.Abs(jointPos[11].y - jointPos[7].y) < 0.1f &&

                Mathf.Abs(jointPos[11].x - jointPos[7].x) < 0.1f &&
                jointPos[11].y - jointPos[3].y > 0.2f
                )
            {
                return true;
            }
            return false;
        }
    }
}
