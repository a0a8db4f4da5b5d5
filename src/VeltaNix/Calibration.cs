/*
 * Recognizes both arms held out level to the sides and reports it once held past two seconds.
 * checkCondition combines tracking, hand-versus-elbow positions and limb angulars. CheckGesture
 * starts timing on the first matching call, re-tests the pose on each call within two seconds, and
 * sets FINISHED on the first call after that. While CHECKING, the CHECKING and CANCELED results
 * are returned without being stored in state, and the manager resets the gesture on CANCELED.
 */
using System;
using System.ComponentModel;
using UnityEngine;


namespace VeltaNix
{
    public class Calibration : CustomGesture
    {
        [Description("手臂平举")]
        public int GestureDes = 0;

        /// <summary>
        /// Maximum magnitude of each forearm's angular x; with the value 20, 19.9 and -19.9 pass
        /// and 20 fails because the comparison is strict.
        /// </summary>
        private float Calibration_horizontalForearmTh = 20f;
        /// <summary>
        /// Maximum strict difference between a forearm's angular x and the same arm's upper-arm
        /// angular x.
        /// </summary>
        private float Calibration_horizontalDif = 40f;

        public Calibration()
        {
            name = "Calibration";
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
                    
                    // For example, with startTime 50.0, calls up to 52.0 keep re-testing the pose,
                    // and a call at 52.3 finishes.
                    if (timeDif <= 2)
                    {
                        bool result = checkCondition(playerInfo);
                        if (result)
                        {
                            // Returned directly, so state remains CHECKING and startTime is kept
                            // for the next call.
                            return GestureState.CHECKING;
                        }
                        else
                        {
                            return GestureState.CANCELED;
                        }
                    }
                    else
                    {
                        // No pose test happens on this finishing call.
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

            // All six arm joints on both sides must be tracked, including the left shoulder.
            bool tracked = jointTracked[leftHandIndex] && jointTracked[leftElbowIndex] && jointTracked[leftShoulderIndex] &&
                    jointTracked[rightHandIndex] && jointTracked[rightElbowIndex] && jointTracked[rightShoulderIndex];

            // The left hand must have a smaller x than the left elbow and the right hand a larger
            // x than the right elbow, so each hand lies beyond its elbow on its own side.
            bool wavingHorizontal = jointPositions[leftHandIndex].x - jointPositions[leftElbowIndex].x < 0 && jointPositions[rightHandIndex].x - jointPositions[rightElbowIndex].x > 0
                    //左臂、右臂手与肘的z距离不能超过30cm
                    && Math.Abs(jointPositions[leftHandIndex].z - jointPositions[leftElbowIndex].z) < 0.3f 
                    && Math.Abs(jointPositions[rightHandIndex].z - jointPositions[rightElbowIndex].z) < 0.3f;
            
            //小臂x坐标角度，正负都在20度内，平行与肩
            bool leftForearmAngular = Math.Abs(limbAngulars[leftForearmIndex].x) < Calibration_horizontalForearmTh;

            //左大小臂相对角度，不能超过40度
            bool dif1 = Math.Abs(limbAngulars[leftForearmIndex].x - limbAngulars[leftPostbrachiumIndex].x) < Calibration_horizontalDif;

            //右小臂x坐标角度，必须正负20度内
            bool rightForearmAngular = Math.Abs(limbAngulars[rightForearmIndex].x) < Calibration_horizontalForearmTh;

            //右大小臂相对角度，不能超过40度
            bool dif2 = Math.Abs(limbAngulars[rightForearmIndex].x - limbAngulars[rightPostbrachiumIndex].x) < Calibration_horizontalDif;

            // Worked example for dif1: a left forearm x of 10 with an upper-arm x of -25 differs
            // by 35 and passes; an upper-arm x of -35 differs by 45 and fails the whole pose.
            bool result = tracked && wavingHorizontal && leftForearmAngular && dif1 && rightForearmAngular && dif2;

            return result;
        }
    }
}
