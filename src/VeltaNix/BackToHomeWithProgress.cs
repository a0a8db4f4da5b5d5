/*
 * Detects one fixed two-arm pose and reports CHECKING for as long as it is held. The first
 * matching call stamps startTime and gestureCheckTime with the same timestamp and enters CHECKING.
 * Each later matching call passes the timestamp and a value of 2 to the inherited
 * CheckGestureComplete. A call where the pose fails while CHECKING returns CANCELED.
 */
using VeltaNix;
using UnityEngine;

namespace VeltaNix
{
    /// <summary>
    /// 比较通用的回到首页判别
    /// </summary>
    public class BackToHomeWithProgress : CustomGesture
    {
        [System.ComponentModel.Description("返回")]
        public int GestureDes;
        public string names
        {

            get { return "asdasdasd"; }
        }

        /// <summary>
        /// These are inclusive bounds on the x angle of the Left_Forearm limb that checkCondition
        /// accepts. A value of 35 or 60 passes, while 34.9 or 60.1 fails the pose.
        /// </summary>
        private float BackToHome_leftForearmTh_min = 35;
        private float BackToHome_leftForearmTh_max = 60;

        public BackToHomeWithProgress()
        {
            name = "BackToHomeWithProgress";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerInfo))
                    {
                        startTime = timestamp;
                        gestureCheckTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    if (checkCondition(playerInfo))
                    {
                        // 如果识别距离完成时间，传入最大时间刷新进度条；
                        CheckGestureComplete(timestamp, 2f);
                        return GestureState.CHECKING;
                    }
                    else
                        return GestureState.CANCELED;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngular = playerInfo.GetPlayerLimbsAngular();

            // Every test must hold within one call. The left hand must be below its elbow and
            // within a depth band of -0.17 to 0.1 in z from it. The left forearm angle must lie
            // inside the field bounds, and the right elbow must be below the right shoulder. The
            // right Right_Forearm and Right_Postbrachium angles must each be 60 to 90 by absolute
            // value, so -75 passes as well as 75. Because the tracking flags come first in the &&
            // chain, an untracked joint ends the test before any position is compared.
            bool condition = playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.LeftElbow]
                && playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.RightElbow] && playerJoints[(int)JointIndex.RightShoulder]
                && playerJointsPos[(int)JointIndex.LeftHand].y - playerJointsPos[(int)JointIndex.LeftElbow].y < 0
                && playerJointsPos[(int)JointIndex.LeftHand].z - playerJointsPos[(int)JointIndex.LeftElbow].z > -0.17f
                && playerJointsPos[(int)JointIndex.LeftHand].z - playerJointsPos[(int)JointIndex.LeftElbow].z < 0.1f
                && limbsAngular[(int)Limb.Left_Forearm].x >= BackToHome_leftForearmTh_min
                && limbsAngular[(int)Limb.Left_Forearm].x <= BackToHome_leftForearmTh_max
                && playerJointsPos[(int)JointIndex.RightElbow].y - playerJointsPos[(int)JointIndex.RightShoulder].y < 0
                && System.Math.Abs(limbsAngular[(int)Limb.Right_Forearm].x) >= 60f
                && System.Math.Abs(limbsAngular[(int)Limb.Right_Forearm].x) <= 90f
                && System.Math.Abs(limbsAngular[(int)Limb.Right_Postbrachium].x) >= 60f
                && System.Math.Abs(limbsAngular[(int)Limb.Right_Postbrachium].x) <= 90f;

            return condition;
        }
    }
}
