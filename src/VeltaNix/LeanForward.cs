/*
 * Tracks a tilt with limbsAngular[12].y between -80 and -10, exclusive, and reports it in progress
 * from 0 to 1. Frames in range set CHECKING. Nothing here sets CANCELED or FINISHED, so once
 * entered the state stays CHECKING, while progress drops to 0 out of range.
 */
using UnityEngine;
using System;



namespace VeltaNix
{
    /// <summary>
    /// 前倾状态
    /// </summary>
    public class LeanForward : CustomGesture
    {
        [System.ComponentModel.Description("前倾状态")]
        public int GestureDes;
        public float progress;
        float angularRange = 20f;        //大于-90度内的range角度




        public LeanForward()
        {
            name = "LeanForward";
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

                    if (trackedJoints[1] && trackedJoints[2]
                        && limbsAngular[12].y < -10f && limbsAngular[12].y > -80)
                    {

                        // Progress grows as the angle moves up from -80: -70 gives 0.5, -78 gives
                        // 0.1, and anything from -60 up to -10 clamps to 1.
                        progress = (80f - Math.Abs(limbsAngular[12].y)) / angularRange;
                        progress = Mathf.Clamp01(progress);
                        startTime = timestamp;
           
                        state = GestureState.CHECKING;

                    }
                    else
                    {
                        progress = 0;
                    }

                    break;
            }

            return state;
        }

    }
}
