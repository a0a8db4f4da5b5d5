/*
 * Gesture detectors that advance their inherited state once per CheckGesture call. Each works from
 * the tracked flags, joint positions, joint speeds and limb angles supplied through IPlayerInfo.
 * The two raise-hand classes report CHECKING while a pose holds and pass the timing to
 * CheckGestureComplete. Balance and UIInterfaceGesture publish continuous values in public fields
 * while their pose holds. StropSlide, JumpUp and ImiJumpEasy look for upward hip and knee movement
 * against the reference heights from GetJointInfo within a one-second window. HandsOverShoulder
 * looks for both hands crossing the shoulder-centre height. The public output fields are refreshed
 * during CheckGesture, so callers read them after each call.
 */
using System;
using UnityEngine;

namespace VeltaNix
{
    public class TaiZuoShouWithProgress : CustomGesture
    {
        [System.ComponentModel.Description("抬左手")]
        public int GestureDes;

        public TaiZuoShouWithProgress()
        {
            name = "TaiZuoShouWithProgress";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        /// <summary>
        /// Entering CHECKING stamps startTime and gestureCheckTime with the same timestamp. While
        /// the pose holds, each call passes the timestamp and 1.5 to CheckGestureComplete, and the
        /// CHECKING branch always returns CHECKING. Losing the pose sets CANCELED, and the next
        /// matching call starts over with fresh timestamps.
        /// </summary>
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
                        CheckGestureComplete(timestamp, 1.5f);
                        return GestureState.CHECKING;
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

        /// <summary>
        /// The pose requires three things: the left hand is further toward negative x than its
        /// elbow, the left hand is more than 0.1 above HipCenter, and the right hand is below
        /// HipCenter (-0.0f compares equal to 0). Example: with the hip at y 1.0, a left hand at
        /// 1.15 and a right hand at 0.9 pass. A left hand at 1.08 fails.
        /// </summary>
        private bool checkCondition(IPlayerInfo playerInfo)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();

            if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.LeftElbow] &&
                playerJoints[(int)JointIndex.HipCenter] && playerJoints[(int)JointIndex.RightHand] &&
                playerJoints[(int)JointIndex.RightElbow] && playerJointsPos[(int)JointIndex.LeftHand].x < playerJointsPos[(int)JointIndex.LeftElbow].x &&
                playerJointsPos[(int)JointIndex.LeftHand].y - playerJointsPos[(int)JointIndex.HipCenter].y > 0.1f &&
                playerJointsPos[(int)JointIndex.RightHand].y - playerJointsPos[(int)JointIndex.HipCenter].y < -0.0f)
            {
                return true;
            }
            return false;
        }
    }


    /// <summary>
    /// This mirrors TaiZuoShouWithProgress. The right hand must be further toward positive x than
    /// its elbow and more than 0.1 above HipCenter, while the left hand stays below HipCenter.
    /// </summary>
    public class TaiYouShouWithProgress : CustomGesture
    {
        [System.ComponentModel.Description("抬右手")]
        public int GestureDes;

        public TaiYouShouWithProgress()
        {
            name = "TaiYouShouWithProgress";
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
                        CheckGestureComplete(timestamp, 1.5f);
                        return GestureState.CHECKING;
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

            if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.LeftElbow] &&
                playerJoints[(int)JointIndex.HipCenter] && playerJoints[(int)JointIndex.RightHand] &&
                playerJoints[(int)JointIndex.RightElbow] && playerJointsPos[(int)JointIndex.RightHand].x > playerJointsPos[(int)JointIndex.RightElbow].x &&
                playerJointsPos[(int)JointIndex.RightHand].y - playerJointsPos[(int)JointIndex.HipCenter].y > 0.1f &&
                playerJointsPos[(int)JointIndex.LeftHand].y - playerJointsPos[(int)JointIndex.HipCenter].y < -0.0f)
            {
                return true;
            }
            return false;
        }
    }

    public class Balance : CustomGesture
    {
        [System.ComponentModel.Description("冒险王平衡木")]
        public int GestureDes;

        /// <summary>
        /// This is a value from 0 to 1 derived from limb angle entry 12 while the pose holds.
        /// ResetGesture sets it back to 0 whenever the pose is entered or lost.
        /// </summary>
        public float progress;
        public enum BalState
        {
            Balance,
            BalLeft,
            BalRight
        };
        public BalState balState;

        public Balance()
        {
            name = "Balance";
            startTime = 0f;
            progress = 0f;
            balState = BalState.Balance;
            state = GestureState.UNCHECKED;
        }

        /// <summary>
        /// This clears the published outputs and startTime but leaves state untouched, so each
        /// caller sets state itself right after.
        /// </summary>
        private void ResetGesture()
        {
            startTime = 0f;
            name = "Balance";
            progress = 0f;
            balState = BalState.Balance;
        }

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngle = playerInfo.GetPlayerLimbsAngular();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // The arm pose requires all six arm joints to be tracked. The x angles of limb
                    // entries 0 and 2 must be within 30 of each other, and likewise entries 3 and
                    // 5. Each hand may sit no more than 0.4 in z in front of its shoulder. Along
                    // x, the right arm must run shoulder < elbow < hand and the left arm hand <
                    // elbow < shoulder.
                    if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.RightHand] &&
                        playerJoints[(int)JointIndex.LeftElbow] && playerJoints[(int)JointIndex.RightElbow] &&
                        playerJoints[(int)JointIndex.LeftShoulder] && playerJoints[(int)JointIndex.RightShoulder] &&
                        Math.Abs(limbsAngle[0].x - limbsAngle[2].x) < 30 && Math.Abs(limbsAngle[3].x - limbsAngle[5].x) < 30 &&
                       (playerJointsPos[(int)JointIndex.LeftHand].z - playerJointsPos[(int)JointIndex.LeftShoulder].z) > -0.4f &&
                       (playerJointsPos[(int)JointIndex.RightHand].z - playerJointsPos[(int)JointIndex.RightShoulder].z) > -0.4f &&
                        playerJointsPos[(int)JointIndex.RightHand].x > playerJointsPos[(int)JointIndex.RightElbow].x &&
                        playerJointsPos[(int)JointIndex.RightShoulder].x < playerJointsPos[(int)JointIndex.RightElbow].x &&
                        playerJointsPos[(int)JointIndex.LeftHand].x < playerJointsPos[(int)JointIndex.LeftElbow].x &&
                        playerJointsPos[(int)JointIndex.LeftElbow].x < playerJointsPos[(int)JointIndex.LeftShoulder].x)
                    {
                        // At least one hand must also be above its shoulder. With both hands at or
                        // below shoulder height, the state stays where it was.
                        if (playerJointsPos[(int)JointIndex.RightHand].y > playerJointsPos[(int)JointIndex.RightShoulder].y ||
                            playerJointsPos[(int)JointIndex.LeftHand].y > playerJointsPos[(int)JointIndex.LeftShoulder].y)
                        {
                            ResetGesture();
                            startTime = timestamp;
                            state = GestureState.CHECKING;
                        }
                    }
                    break;
                case GestureState.CHECKING:
                    // The same pose test as on entry is repeated on every call. Either part
                    // failing falls through to the reset and CANCELED below.
                    if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.RightHand] &&
                        playerJoints[(int)JointIndex.LeftElbow] && playerJoints[(int)JointIndex.RightElbow] &&
                        playerJoints[(int)JointIndex.LeftShoulder] && playerJoints[(int)JointIndex.RightShoulder] &&
                        Math.Abs(limbsAngle[0].x - limbsAngle[2].x) < 30 && Math.Abs(limbsAngle[3].x - limbsAngle[5].x) < 30 &&
                       (playerJointsPos[(int)JointIndex.LeftHand].z - playerJointsPos[(int)JointIndex.LeftShoulder].z) > -0.4f &&
                       (playerJointsPos[(int)JointIndex.RightHand].z - playerJointsPos[(int)JointIndex.RightShoulder].z) > -0.4f
                       && playerJointsPos[(int)JointIndex.RightHand].x > playerJointsPos[(int)JointIndex.RightElbow].x &&
                        playerJointsPos[(int)JointIndex.RightShoulder].x < playerJointsPos[(int)JointIndex.RightElbow].x &&
                        playerJointsPos[(int)JointIndex.LeftHand].x < playerJointsPos[(int)JointIndex.LeftElbow].x &&
                        playerJointsPos[(int)JointIndex.LeftElbow].x < playerJointsPos[(int)JointIndex.LeftShoulder].x)
                    {
                        if (playerJointsPos[(int)JointIndex.RightHand].y > playerJointsPos[(int)JointIndex.RightShoulder].y ||
                            playerJointsPos[(int)JointIndex.LeftHand].y > playerJointsPos[(int)JointIndex.LeftShoulder].y)
                        {
                            float progressThresh = 15f;


                            // progress is (84 - |angle|) / 15, clamped to 0..1. Example: |angle| =
                            // 76 gives 8/15 ≈ 0.53, and any |angle| of 69 or less gives 1. At 84
                            // or more, the else branch sets progress to 0 and balState to Balance.
                            // An angle of exactly 0 gives progress 1 but leaves balState as it
                            // was.
                            if (Math.Abs(limbsAngle[12].x) < 84)
                            {
                                progress = Mathf.Clamp01((84 - Math.Abs(limbsAngle[12].x)) / progressThresh);
                                if (limbsAngle[12].x < 0)
                                    balState = BalState.BalLeft;
                                else if (limbsAngle[12].x > 0)
                                    balState = BalState.BalRight;
                            }
                            else
                            {
                                progress = 0;
                                balState = BalState.Balance;
                            }

                            // This returns FINISHED while state stays CHECKING, so every later
                            // call re-tests the pose and refreshes progress and balState. Only a
                            // failed pose resets the outputs and cancels.
                            return GestureState.FINISHED;

                        }
                    }
                    ResetGesture();
                    state = GestureState.CANCELED;
                    break;
            }
            return state;
        }
    }

    public class StropSlide : CustomGesture
    {
        [System.ComponentModel.Description("冒险王举手跳滑索")]
        public int GestureDes;

        /// <summary>
        /// This holds the timestamp of the last finish. Because it starts at 0, the first check
        /// passes the 0.6 gap test whenever the timestamp is above 0.6.
        /// </summary>
        private double completeTime;
        /// <summary>
        /// stepOne and stepTwo latch once seen and are only cleared on entry. The two steps can
        /// therefore be met on different calls within the same window.
        /// </summary>
        private bool stepOne;
        private bool stepTwo;

        public StropSlide()
        {
            name = "StropSlide";
            startTime = 0f;
            completeTime = 0f;
            stepOne = false;
            stepTwo = false;
            state = GestureState.UNCHECKED;
        }

        private void ResetGesture()
        {
            stepOne = false;
            stepTwo = false;
        }
        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngle = playerInfo.GetPlayerLimbsAngular();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();

            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // Entry requires a rising jump start: the knees, hips and HipCenter are
                    // tracked, HipCenter is above the fixHipPosY reference, and the hip and both
                    // knees move up at more than 0.02.
                    if (playerJoints[(int)JointIndex.LeftKnee] && playerJoints[(int)JointIndex.RightKnee] &&
                        playerJoints[(int)JointIndex.LeftHip] && playerJoints[(int)JointIndex.RightHip] &&
                        playerJoints[(int)JointIndex.HipCenter] && jointSpeed[(int)JointIndex.HipCenter].y > 0.02f)
                    {
                        if (playerJointsPos[(int)JointIndex.HipCenter].y > playerInfo.GetJointInfo().fixHipPosY &&
                            jointSpeed[(int)JointIndex.RightKnee].y > 0.02f && jointSpeed[(int)JointIndex.LeftKnee].y > 0.02f)
                        {
                            ResetGesture();
                            startTime = timestamp;
                            state = GestureState.CHECKING;
                        }
                    }
                    break;
                case GestureState.CHECKING:
                    float flashTime = (float)(timestamp - startTime);
                    float checkTime = (float)(timestamp - completeTime);
                    if (flashTime < 1f && checkTime > 0.6f)     // 做动作不可能超过1s，做完间隔不可能小于0.6s，时间限制加点
                    {
                        // A call with an untracked hip or knee is skipped without cancelling,
                        // while the one-second window keeps running.
                        if (playerJoints[(int)JointIndex.HipCenter] && playerJoints[(int)JointIndex.LeftKnee] &&
                            playerJoints[(int)JointIndex.RightKnee])
                        {
                            // stepOne requires the hip to be more than 0.06 above fixHipPosY and
                            // both hands to be more than 0.1 above their shoulders.
                            if (playerJointsPos[(int)JointIndex.HipCenter].y - playerInfo.GetJointInfo().fixHipPosY > 0.06f &&
                                playerJointsPos[(int)JointIndex.LeftHand].y - playerJointsPos[(int)JointIndex.LeftShoulder].y > 0.1f &&
                                playerJointsPos[(int)JointIndex.RightHand].y - playerJointsPos[(int)JointIndex.RightShoulder].y > 0.1f)
                            {
                                stepOne = true;
                            }
                            // stepTwo requires the hip and both knees to rise faster than 0.05
                            // while the hip is above fixHipPosY.
                            if (jointSpeed[(int)JointIndex.HipCenter].y > 0.05f && jointSpeed[(int)JointIndex.LeftKnee].y > 0.05f
                                && jointSpeed[(int)JointIndex.RightKnee].y > 0.05f)
                            {
                                if (playerJointsPos[(int)JointIndex.HipCenter].y > playerInfo.GetJointInfo().fixHipPosY)
                                {
                                    stepTwo = true;
                                }
                            }
                            if (stepOne && stepTwo)
                            {
                                // This returns FINISHED but leaves state at CHECKING and the flags
                                // set. Because completeTime now equals the timestamp, the next
                                // call fails the 0.6 gap and cancels, so one jump yields one
                                // FINISHED. Example: a finish at t = 5.0 followed by a call at t =
                                // 5.03 gives a checkTime of 0.03, which cancels. A new jump then
                                // only counts on calls after t = 5.6.
                                completeTime = timestamp;
                                return GestureState.FINISHED;
                            }
                        }
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }

    }
    /// <summary>
    /// This uses the same entry and timing rules as StropSlide but without any hand condition.
    /// During the window, it tracks the most extreme sideways knee speed so that the finished jump
    /// can be labelled left, right or up.
    /// </summary>
    public class JumpUp : CustomGesture
    {

        [System.ComponentModel.Description("冒险王跳(含跳跃方向枚举)")]
        public int GestureDes;

        public enum Direction
        {
            JumpUp,
            JumpLeft,
            JumpRight
        };
        public Direction direction;

        /// <summary>
        /// This is the signed extreme of the knee x speeds seen during the current window.
        /// ResetGesture sets it back to 0 on entry and on cancel, but not on finish.
        /// </summary>
        public float kneeSpdX;
        private double completeTime;
        private bool stepOne;
        private bool stepTwo;

        public JumpUp()
        {
            name = "JumpUp";
            startTime = 0f;
            completeTime = 0f;
            stepOne = false;
            stepTwo = false;
            direction = Direction.JumpUp;
            state = GestureState.UNCHECKED;
        }

        private void ResetGesture()
        {
            direction = Direction.JumpUp;
            kneeSpdX = 0;
            stepOne = false;
            stepTwo = false;
        }

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngle = playerInfo.GetPlayerLimbsAngular();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    if (playerJoints[(int)JointIndex.LeftKnee] && playerJoints[(int)JointIndex.RightKnee] &&
                        playerJoints[(int)JointIndex.LeftHip] && playerJoints[(int)JointIndex.RightHip] &&
                        playerJoints[(int)JointIndex.HipCenter] && jointSpeed[(int)JointIndex.HipCenter].y > 0.02f)
                    {
                        if (playerJointsPos[(int)JointIndex.HipCenter].y > playerInfo.GetJointInfo().fixHipPosY &&
                            jointSpeed[(int)JointIndex.RightKnee].y > 0.02f && jointSpeed[(int)JointIndex.LeftKnee].y > 0.02f)
                        {
                            ResetGesture();
                            startTime = timestamp;
                            state = GestureState.CHECKING;
                        }
                    }
                    break;
                case GestureState.CHECKING:
                    float flashTime = (float)(timestamp - startTime);
                    float checkTime = (float)(timestamp - completeTime);
                    if (flashTime < 1f && checkTime > 0.6f)     // 做动作不可能超过1s，做完间隔不可能小于0.6s，时间限制加点
                    {
                        if (playerJoints[(int)JointIndex.HipCenter] && playerJoints[(int)JointIndex.LeftKnee] &&
                            playerJoints[(int)JointIndex.RightKnee])
                        {
                            if (direction != Direction.JumpRight)
                            {
                                // Each update needs both knees below the stored value, so the
                                // stored value only moves further negative. Example: starting from
                                // 0, knee speeds of -0.03 and -0.05 store -0.05. A later call with
                                // -0.04 and -0.06 does not update, because -0.04 is not below
                                // -0.05.
                                if (jointSpeed[(int)JointIndex.LeftKnee].x < kneeSpdX && jointSpeed[(int)JointIndex.RightKnee].x < kneeSpdX && kneeSpdX <= 0f)
                                {
                                    if (jointSpeed[(int)JointIndex.LeftKnee].x < jointSpeed[(int)JointIndex.RightKnee].x)
                                    {
                                        kneeSpdX = jointSpeed[(int)JointIndex.LeftKnee].x;
                                    }
                                    else
                                    {
                                        kneeSpdX = jointSpeed[(int)JointIndex.RightKnee].x;
                                    }
                                    // Marking JumpLeft shuts out the right-side block below until
                                    // the next reset, so whichever side registers first is the
                                    // only one tracked for the rest of the window.
                                    direction = Direction.JumpLeft;
                                }
                            }
                            // For the right side, the value stored is the larger of the two knee
                            // speeds. That means the faster-right knee is recorded.
                            if (direction != Direction.JumpLeft)
                            {
                                if (jointSpeed[(int)JointIndex.LeftKnee].x > kneeSpdX && jointSpeed[(int)JointIndex.RightKnee].x > kneeSpdX && kneeSpdX >= 0f)
                                {
                                    if (jointSpeed[(int)JointIndex.LeftKnee].x > jointSpeed[(int)JointIndex.RightKnee].x)
                                    {
                                        kneeSpdX = jointSpeed[(int)JointIndex.LeftKnee].x;
                                    }
                                    else
                                    {
                                        kneeSpdX = jointSpeed[(int)JointIndex.RightKnee].x;
                                    }
                                    direction = Direction.JumpRight;
                                }
                            }

                            // Unlike StropSlide, stepTwo needs only the upward speeds and not a
                            // hip above fixHipPosY.
                            if (playerJointsPos[(int)JointIndex.HipCenter].y - playerInfo.GetJointInfo().fixHipPosY > 0.06f)
                            {
                                stepOne = true;
                            }
                            if (jointSpeed[(int)JointIndex.LeftKnee].y > 0.05f && jointSpeed[(int)JointIndex.RightKnee].y > 0.05f
                                && jointSpeed[(int)JointIndex.HipCenter].y > 0.05f)
                            {
                                stepTwo = true;
                            }
                            if (stepOne && stepTwo)
                            {
                                // The final label re-reads kneeSpdX with a dead zone of 0.04. A
                                // value of -0.05 gives JumpLeft. A value of -0.03 gives JumpUp,
                                // even though JumpLeft was set while tracking.
                                if (kneeSpdX > 0.04f)
                                {
                                    direction = Direction.JumpRight;
                                }
                                else if (kneeSpdX < -0.04f)
                                {
                                    direction = Direction.JumpLeft;
                                }
                                else
                                {
                                    direction = Direction.JumpUp;
                                }
                                // The steps are cleared here, but direction and kneeSpdX stay
                                // readable after the return. State stays CHECKING, so the next
                                // call within 0.6 resets and cancels.
                                completeTime = timestamp;
                                stepOne = false;
                                stepTwo = false;
                                return GestureState.FINISHED;

                            }
                        }
                    }
                    else
                    {
                        ResetGesture();
                        state = GestureState.CANCELED;
                    }
                    break;
            }

            return state;
        }

    }

    public class HandsOverShoulder : CustomGesture
    {

        [System.ComponentModel.Description("冒险王双手过肩")]
        public int GestureDes;

        public HandsOverShoulder()
        {
            name = "HandsOverShoulder";
            startTime = 0f;
            state = GestureState.UNCHECKED;
        }

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngle = playerInfo.GetPlayerLimbsAngular();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();

            // These are positive while each hand is below the shoulder centre. Both are computed
            // before any tracking flag is checked.
            float hvisDelY = playerJointsPos[(int)JointIndex.ShoulderCenter].y - playerJointsPos[(int)JointIndex.LeftHand].y;
            float hvisDelYR = playerJointsPos[(int)JointIndex.ShoulderCenter].y - playerJointsPos[(int)JointIndex.RightHand].y;
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // Entry needs both hands just under the shoulder centre, between 0 and 0.1
                    // below it. Example: with the shoulder centre at 1.40, hands at 1.35 give 0.05
                    // and pass. Hands at 1.25 give 0.15 and fail.
                    if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.ShoulderCenter] &&
                       hvisDelY < 0.1f && hvisDelY > 0f &&
                       hvisDelYR < 0.1f && hvisDelYR > 0f)
                    {
                        startTime = timestamp;
                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    float flashTime = (float)(timestamp - startTime);

                    // Both hands must cross above the shoulder centre within 0.8 of entry. Until
                    // then, calls that see them still below keep CHECKING, and the pose only
                    // cancels once the 0.8 has passed.
                    if (flashTime < 0.8f)
                    {
                        if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.ShoulderCenter] &&
                        hvisDelY < 0f &&
                        hvisDelYR < 0f)
                        {
                            // This switch has no FINISHED case, so once reached, this method keeps
                            // returning FINISHED.
                            state = GestureState.FINISHED;
                        }
                    }
                    else
                        state = GestureState.CANCELED;
                    break;
            }
            return state;
        }
    }

    public class ImiJumpEasy : CustomGesture
    {

        [System.ComponentModel.Description("冒险王跳跃(灵敏)")]
        public int GestureDes;
        private Vector3 lastSegHeadPositionJump = Vector3.zero;
        private Vector3 lastSegHipCenterPositionJump = Vector3.zero;
        private Vector3 lastSegLeftKneePositionJump = Vector3.zero;
        private Vector3 lastSegRightKneePositionJump = Vector3.zero;
        private Vector3 referenceHipCenterPositionJump = Vector3.zero;

        public enum Direction
        {
            JumpUp,
            JumpLeft,
            JumpRight
        }
        public Direction direction;

        private double completeTime;
        /// <summary>
        /// This flag and time set a 0.5 cooldown after a finish. The cooldown is only consulted in
        /// the UNCHECKED or CANCELED branch.
        /// </summary>
        private bool jumpDetected;
        private double jumpDetectedTime;
        /// <summary>
        /// This is set to the entry timestamp and serves as the base for the average speeds
        /// computed while CHECKING.
        /// </summary>
        private double lastSegSuccessTime;

        public ImiJumpEasy()
        {
            name = "ImiJumpEasy";
            startTime = 0f;
            completeTime = 0f;
            direction = Direction.JumpUp;
            state = GestureState.UNCHECKED;
        }

        private void ResetGesture()
        {
            direction = Direction.JumpUp;
        }

        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] limbsAngle = playerInfo.GetPlayerLimbsAngular();
            Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                    // Example: a jump finishes at t = 10.0. A call at t = 10.3 leaves without
                    // testing anything. A call at t = 10.6 clears the flag and goes on to test for
                    // entry.
                    if (jumpDetected && timestamp - jumpDetectedTime < 0.5)
                    {
                        break;
                    }
                    else
                    {
                        jumpDetected = false;
                    }
                    // Entry needs the knees tracked and the hip nearly still, with |y speed| < 0.1
                    // and |z speed| < 0.05, while already more than 0.02 above fixHipPosY. The
                    // knee and hip positions at that moment are stored along with the entry time.
                    if (playerJoints[(int)JointIndex.LeftKnee] && playerJoints[(int)JointIndex.RightKnee] &&
                        Mathf.Abs(jointSpeed[(int)JointIndex.HipCenter].y)<0.1f &&
                        Mathf.Abs(jointSpeed[(int)JointIndex.HipCenter].z)<0.05f)
                    {
                        if (playerJointsPos[(int)JointIndex.HipCenter].y - playerInfo.GetJointInfo().fixHipPosY >0.02f)
                        {
                            lastSegHipCenterPositionJump = playerJointsPos[(int)JointIndex.HipCenter];
                            lastSegLeftKneePositionJump = playerJointsPos[(int)JointIndex.LeftKnee];
                            lastSegRightKneePositionJump = playerJointsPos[(int)JointIndex.RightKnee];
                            lastSegSuccessTime = timestamp;
                            ResetGesture();
                            startTime = timestamp;
                            state = GestureState.CHECKING;
                        }
                    }
                    break;
                case GestureState.CHECKING:
                    // The window is strictly between 0 and 1 after entry, so a second call with
                    // the entry timestamp itself cancels.
                    if (timestamp - startTime < 1 && timestamp - startTime > 0)
                    {
                        if (playerJoints[(int)JointIndex.HipCenter] && playerJoints[(int)JointIndex.LeftKnee] &&
                       playerJoints[(int)JointIndex.RightKnee])
                        {
                            long timeDiffMillisSegLast = (long)((timestamp - lastSegSuccessTime) * 1000);
                            // Each speed is the displacement from its fix reference divided by the
                            // time since entry, taken via whole milliseconds. Example: a hip 0.10
                            // above fixHipPosY, 250 ms after entry, gives 0.10 × 1000 / 250 = 0.4,
                            // which clears the 0.08 test.
                            double curSegHipCenterSpeedY = (playerJointsPos[(int)JointIndex.HipCenter].y - playerInfo.GetJointInfo().fixHipPosY) * 1000f / timeDiffMillisSegLast;
                            double curSegLeftKneeSpeedY = (playerJointsPos[(int)JointIndex.LeftKnee].y - playerInfo.GetJointInfo().fixLeftKneePosY) * 1000f / timeDiffMillisSegLast;
                            double curSegRightKneeSpeedY = (playerJointsPos[(int)JointIndex.RightKnee].y - playerInfo.GetJointInfo().fixRightKneePosY) * 1000f / timeDiffMillisSegLast;

                            float curSegLeftKneePosY = playerJointsPos[(int)JointIndex.LeftKnee].y - playerInfo.GetJointInfo().fixLeftKneePosY;
                            if (curSegHipCenterSpeedY > 0.08f)
                            {
                                // Beyond the hip average speed, the hip must also be more than
                                // 0.06 above its reference, both knee average speeds must exceed
                                // 0.08, and each knee must sit more than 0.05 above its own
                                // reference.
                                if (playerJointsPos[(int)JointIndex.HipCenter].y - playerInfo.GetJointInfo().fixHipPosY > 0.06f &&
                                    curSegLeftKneeSpeedY > 0.08f && curSegRightKneeSpeedY > 0.08f)
                                {
                                    if (playerJointsPos[(int)JointIndex.LeftKnee].y - playerInfo.GetJointInfo().fixLeftKneePosY > 0.05f)
                                    {
                                        if (playerJointsPos[(int)JointIndex.RightKnee].y - playerInfo.GetJointInfo().fixRightKneePosY > 0.05f)
                                        {
                                            jumpDetected = true;
                                            jumpDetectedTime = timestamp;
                                            // The label comes from the hip's current x speed at
                                            // the moment of detection, with a dead zone of 0.02
                                            // either way.
                                            if (jointSpeed[(int)JointIndex.HipCenter].x > 0.02f)
                                            {
                                                direction = Direction.JumpRight;
                                            }
                                            else if (jointSpeed[(int)JointIndex.HipCenter].x < -0.02f)
                                            {
                                                direction = Direction.JumpLeft;
                                            }
                                            else
                                            {
                                                direction = Direction.JumpUp;
                                            }
                                            // Unlike JumpUp and StropSlide, this sets state to
                                            // FINISHED itself. This switch has no FINISHED case,
                                            // so the cooldown only matters once state is back to
                                            // UNCHECKED or CANCELED.
                                            completeTime = timestamp;
                                            state = GestureState.FINISHED;
                                            return GestureState.FINISHED;
                                        }
                                    }
                                }
                            }
                        }


                        // When a threshold is missed inside the window, state stays CHECKING and
                        // the next call tries again until the window closes.
                        break;
                    }
                    else
                    {
                        ResetGesture();
                        state = GestureState.CANCELED;
                    }
                    break;
            }

            return state;
        }
    }

    public class UIInterfaceGesture : CustomGesture
    {

        [System.ComponentModel.Description("冒险王界面)")]
        public int GestureDes;

        // UI界面类游戏使用//
        public float heightProgress;
        /// <summary>
        /// These are recomputed by each checkCondition call from the current shoulder-centre and
        /// hip heights, so nothing carries over between calls.
        /// </summary>
        private float topPos;
        private float bottomPos;
        private float centerPos;
        private float length;

        public UIInterfaceGesture()
        {
            name = "UIInterfaceGesture";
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

                        state = GestureState.CHECKING;
                    }
                    break;
                case GestureState.CHECKING:
                    // While the hand stays in the band, every call returns CHECKING and the result
                    // is read from heightProgress. This method never produces FINISHED.
                    if (checkCondition(playerInfo))
                    {
                        return GestureState.CHECKING;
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

            if (playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.ShoulderCenter] &&
                playerJoints[(int)JointIndex.HipCenter])
            {
                // The band runs from the hip height up to one shoulder-to-hip length above the
                // shoulder centre. Example: a shoulder centre at 1.4 and a hip at 1.0 give a
                // length of 0.4 and a top of 1.8.
                centerPos = playerJointsPos[(int)JointIndex.ShoulderCenter].y;
                bottomPos = playerJointsPos[(int)JointIndex.HipCenter].y;
                length = Mathf.Abs(centerPos - bottomPos);
                topPos = centerPos + length;

                // The right hand must be on the positive-x side of the shoulder centre and within
                // the band, with both ends included.
                if (playerJointsPos[(int)JointIndex.RightHand].x > playerJointsPos[(int)JointIndex.ShoulderCenter].x &&
                    playerJointsPos[(int)JointIndex.RightHand].y <= topPos && playerJointsPos[(int)JointIndex.RightHand].y >= bottomPos)
                {
                    // This divides by the full band height, 2 × length, so the value runs from 0
                    // at the hip to 1 at the top. Example: with the band above, a hand at 1.2
                    // gives 0.2 / 0.8 = 0.25.
                    heightProgress = (playerJointsPos[(int)JointIndex.RightHand].y - bottomPos) / (2 * length);
                    return true;
                }

                // A hand outside the band resets heightProgress to 0. If a joint is untracked, the
                // return below leaves the previous value in place.
                heightProgress = 0f;
                return false;
            }

            return false;
        }
    }
}
