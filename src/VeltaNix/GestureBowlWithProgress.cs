/*
 * Four bowling arm detectors. Each fires when one wrist is at least 0.15 in z behind or in front
 * of the shoulder on the same side. All four share the same two-step state machine. A first call
 * that meets the condition records startTime and enters CHECKING. The next call then finishes if
 * the condition still holds, or cancels if it does not. A pose therefore has to be seen on two
 * consecutive calls, and a single matching frame only arms it. The classes differ only in the side
 * used and the sign of the z difference.
 */
using UnityEngine;

namespace VeltaNix
{
    public class Left_Hand_Back : CustomGesture
    {
        [System.ComponentModel.Description("保龄左手向后")]
        public int GestureDes;
        public Left_Hand_Back()
        {
            name = "Left_Hand_Back";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            // This switch has no FINISHED case, so once reached, this method keeps returning
            // FINISHED. From CANCELED, the next matching call re-arms it.
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // No time is compared here, so the second consecutive matching call finishes
                    // however soon it arrives.
                    if (checkCondition(playerinfo))
                    {

                        state = GestureState.FINISHED;
                        return GestureState.FINISHED;
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

        /// <summary>
        /// HipCenter must be tracked, although its position is never compared. Example: a wrist at
        /// z 2.30 and a shoulder at z 2.10 give 0.20, which passes. A wrist at 2.20 against the
        /// same shoulder gives about 0.10, which fails.
        /// </summary>
        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            if (playerJoints[(int)JointIndex.LeftWrist] && playerJoints[(int)JointIndex.LeftShoulder] && playerJoints[(int)JointIndex.HipCenter])
            {
                // The >= means a difference of exactly 0.15 counts as back.
                if (playerJointsPos[(int)JointIndex.LeftWrist].z - playerJointsPos[(int)JointIndex.LeftShoulder].z >= 0.15f)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// This mirrors Left_Hand_Back using the right wrist and right shoulder, with the same two-call
    /// confirmation.
    /// </summary>
    public class Right_Hand_Back : CustomGesture
    {
        [System.ComponentModel.Description("保龄右手向后")]
        public int GestureDes;
        public Right_Hand_Back()
        {
            name = "Right_Hand_Back";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    if (checkCondition(playerinfo))
                    {

                        state = GestureState.FINISHED;
                        return GestureState.FINISHED;
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            if (playerJoints[(int)JointIndex.RightWrist] && playerJoints[(int)JointIndex.RightShoulder] && playerJoints[(int)JointIndex.HipCenter])
            {
                if (playerJointsPos[(int)JointIndex.RightWrist].z - playerJointsPos[(int)JointIndex.RightShoulder].z >= 0.15f)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// This uses the same flow as Left_Hand_Back with the subtraction reversed, so the wrist must
    /// have a z at least 0.15 smaller than the shoulder.
    /// </summary>
    public class Left_Hand_Front : CustomGesture
    {
        [System.ComponentModel.Description("保龄左手向前")]
        public int GestureDes;
        public Left_Hand_Front()
        {
            name = "Left_Hand_Front";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    if (checkCondition(playerinfo))
                    {

                        state = GestureState.FINISHED;
                        return GestureState.FINISHED;
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            if (playerJoints[(int)JointIndex.LeftWrist] && playerJoints[(int)JointIndex.LeftShoulder] && playerJoints[(int)JointIndex.HipCenter])
            {
                // Example: a shoulder at z 2.10 and a wrist at z 1.90 give 0.20, which passes. A
                // wrist behind the shoulder gives a negative difference and fails.
                if (playerJointsPos[(int)JointIndex.LeftShoulder].z - playerJointsPos[(int)JointIndex.LeftWrist].z >= 0.15f)
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// This mirrors Left_Hand_Front for the right wrist and right shoulder.
    /// </summary>
    public class Right_Hand_Front : CustomGesture
    {
        [System.ComponentModel.Description("保龄右手向前")]
        public int GestureDes;
        public Right_Hand_Front()
        {
            name = "Right_Hand_Front";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerinfo, double timestamp)
        {
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (checkCondition(playerinfo))
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    if (checkCondition(playerinfo))
                    {

                        state = GestureState.FINISHED;
                        return GestureState.FINISHED;
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            if (playerJoints[(int)JointIndex.RightWrist] && playerJoints[(int)JointIndex.RightShoulder] && playerJoints[(int)JointIndex.HipCenter])
            {
                // A right wrist exactly level with the shoulder in z gives 0, which fails, so the
                // arm has to be pushed forward by the full 0.15.
                if (playerJointsPos[(int)JointIndex.RightShoulder].z - playerJointsPos[(int)JointIndex.RightWrist].z >= 0.15f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
