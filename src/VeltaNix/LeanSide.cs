/*
 * Reports a sideways tilt from limbsAngular[12].x as progress from -1 to 1, with the sign
 * following the sign of the angle. Frames with joints 1 and 0 tracked and an angle size under 84
 * set CHECKING; other frames zero progress. No case sets CANCELED or FINISHED.
 */
using UnityEngine;
using System;


namespace VeltaNix
{
    public class LeanSide : CustomGesture
    {
        [System.ComponentModel.Description("左右倾状态")]
        public int GestureDes;
        public float progress;

        float angularRange = 15f;

        public LeanSide()
        {
            name = "LeanSide";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] limbsAngular = playerInfo.GetPlayerLimbsAngular();


            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                case GestureState.CHECKING:


                    if (trackedJoints[1] && trackedJoints[0] && Math.Abs(limbsAngular[12].x) < 84)
                    {
                        // Example: -76.5 gives (84 - 76.5) / 15 = 0.5, negated to -0.5; sizes of
                        // 69 or less clamp to ±1.
                        progress = (84 - Math.Abs(limbsAngular[12].x)) / angularRange;
                        progress = Mathf.Clamp01(progress);
                        if (limbsAngular[12].x < 0)
                            progress = -progress;

                        startTime = timestamp;

                        state = GestureState.CHECKING;
                        Debug.LogError(progress);
                    }
                    else
                    {
                        // Logs the value from the last in-range frame before zeroing it.
                        Debug.LogError(progress);
                        progress = 0;
                    }

                    break;

            }

            return state;
        }
    }
}
