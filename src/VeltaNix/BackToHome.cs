/*
 * Recognizes a held two-arm pose and reports it as finished once it has lasted past two seconds.
 * checkCondition tests the pose from the player's tracked flags, joint positions and limb
 * angulars. CheckGesture is a small state machine: a matching pose in UNCHECKED or CANCELED
 * records startTime and enters CHECKING. While CHECKING, each call within two seconds re-tests the
 * pose, and the first call after that sets FINISHED.
 */
using System;
using System.ComponentModel;
using UnityEngine;

namespace VeltaNix
{
    public class BackToHome : CustomGesture
    {
        [Description("退出姿势")]
        public int GestureDes = 0;

        /// <summary>
        /// Inclusive bounds on the x component of the left forearm's limb angular, in the same
        /// units as GetPlayerLimbsAngular; for example 45 passes and 30 fails.
        /// </summary>
        private float BackToHome_leftForearmTh_min = 35f;
        private float BackToHome_leftForearmTh_max = 60f;

        public BackToHome()
        {
            name = "BackToHome";
            startTime = 0;
            state = GestureState.UNCHECKED;
        }

        /// override function from CustomGesture class
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            switch (state)
            {
                //only execute when state is UNCHECKED or CANCELED
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerInfo))
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    //In sencond detection need to confrom that all conditions are still satisfied
                    float timeDif = (float)(timestamp - startTime);

                    // timeDif is in seconds, because the manager passes seconds since its base
                    // time. For example, with startTime 100.0, a call at 101.5 gives 1.5 and
                    // re-tests the pose, while a call at 102.1 gives 2.1 and finishes.
                    if (timeDif <= 2)
                    {
                        bool result = checkCondition(playerInfo);
                        if (result)
                        {
                            // These returns do not write to state, so state stays CHECKING;
                            // CustomGestureManager calls Reset when it receives CANCELED.
                            return GestureState.CHECKING;
                        }
                        else
                        {
                            return GestureState.CANCELED;
                        }
                    }
                    else
                    {
                        // This branch sets FINISHED without testing the pose on the finishing
                        // call.
                        state = GestureState.FINISHED;
                    }
                    break;
                default:
                    break;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerInfo) {
            bool[] jointTracked = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointPositions = playerInfo.GetPlayerJointsPos();
            Vector3[] limbAngulars = playerInfo.GetPlayerLimbsAngular();

            // Requires both hands and elbows and the right shoulder to be tracked.
            bool tracked = jointTracked[leftHandIndex] && jointTracked[leftElbowIndex] &&
                    jointTracked[rightHandIndex] && jointTracked[rightElbowIndex] && jointTracked[rightShoulderIndex];

            // The left hand must be lower than the left elbow, and the hand-minus-elbow z
            // difference must lie strictly between -0.17 and 0.1.
            bool wavingUp = jointPositions[leftHandIndex].y - jointPositions[leftElbowIndex].y < 0
                    && jointPositions[leftHandIndex].z - jointPositions[leftElbowIndex].z > -0.17f
                    && jointPositions[leftHandIndex].z - jointPositions[leftElbowIndex].z < 0.1f;
            
            bool leftForearmAngular = limbAngulars[leftForearmIndex].x >= BackToHome_leftForearmTh_min && limbAngulars[leftForearmIndex].x <= BackToHome_leftForearmTh_max;

            // This compares positions, not angles: the right elbow must be below the right
            // shoulder.
            bool rightForearmAngular = jointPositions[rightElbowIndex].y - jointPositions[rightShoulderIndex].y < 0;

            // Abs makes the sign irrelevant, so an x of -75 passes like 75, while 95 or 50 fails.
            bool rightPostbrachiumAngular = Math.Abs(limbAngulars[rightPostbrachiumIndex].x) >= 60 && Math.Abs(limbAngulars[rightPostbrachiumIndex].x) <= 90;

            bool rightForearmAngular2 = Math.Abs(limbAngulars[rightForearmIndex].x) >= 60 && Math.Abs(limbAngulars[rightForearmIndex].x) <= 90;

            // Every test must hold; during CHECKING a single failing call before two seconds
            // yields CANCELED.
            bool result = tracked && wavingUp && leftForearmAngular && rightForearmAngular && rightPostbrachiumAngular && rightForearmAngular2;

            return result;
        }
    }
}
