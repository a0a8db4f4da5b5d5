/*
 * Counts side-to-side swings of joint 11 made while it is above joint 0, using the x component of
 * joint 11's speed. CheckGesture runs a small step machine kept in fields. A positive-x swing
 * opens it, and each later swing must reverse direction within 1 second of the previous counted
 * swing; every reversal adds one to progressState. Once two reversals are counted, the call that
 * counts a swing returns CHECKING, and any other call returns the state field. A gap of a second
 * or more calls ResetGesture, which zeroes step and progressState and puts state back to
 * UNCHECKED.
 */
using UnityEngine;


namespace VeltaNix
{
    public class EllerixJump : CustomGesture
    {
        [System.ComponentModel.Description("跳")]
        public int GestureDes;

        /// <summary>
        /// Step 0 waits for an x speed above 0.05, step 1 for one below -0.05, and step 2 for one
        /// above 0.05 again; step 2 always hands back to step 1.
        /// </summary>
        int step;
        int progressState;   //进度环完整几圈


        int iWaveHand;

        public EllerixJump()
        {
            name = "EllerixJump";
            startTime = 0.0d;
            state = GestureState.UNCHECKED;
        }


        public void ResetGesture()
        {
            step = 0;
            progressState = 0;
            iWaveHand = 0;
            state = GestureState.UNCHECKED;
        }


        public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
        {
            bool[] trackedJoints = playerInfo.GetPlayerJointsTracked();
            Vector3[] jointsPos = playerInfo.GetPlayerJointsPos();
            Vector3[] jointsSpeed = playerInfo.GetPlayerJointsSpeed();



            // FINISHED and any other state skip this switch and are returned unchanged.
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                case GestureState.CHECKING:


                    // While either joint is untracked, no step advances and no timeout is checked,
                    // so losing tracking does not by itself reset the count.
                    if (trackedJoints[11]
                        && trackedJoints[0]
                         )
                    {
                        switch (step)
                        {
                            case 0:
                                if (jointsPos[11].y > jointsPos[0].y)
                                {
                                    if (jointsSpeed[11].x > 0.05f)
                                    {
                                        startTime = timestamp;
                                        step = 1;           //向右摇手到最右边
                                    }
                                }
                                break;
                            case 1:
                                // startTime is refreshed at every counted swing, so the 1-second
                                // limit runs between consecutive swings. Example: a swing at 0.0
                                // s, a reverse at 0.6 s (progressState 1), and another at 1.3 s
                                // (0.7 s later, progressState 2) returns CHECKING.
                                if ((timestamp - startTime) < 1.0f)
                                {
                                    if (jointsPos[11].y > jointsPos[0].y)
                                    {
                                        if (jointsSpeed[11].x < -0.05f)
                                        {
                                            startTime = timestamp;
                                            this.progressState++;//向左摇动到最左边
                                            step++;
                                            // The state field is left as it was, so only this
                                            // return value reports CHECKING. Later swings keep
                                            // returning it because progressState is only lowered
                                            // by ResetGesture.
                                            if (this.progressState >= 2)
                                            {
                                                return GestureState.CHECKING;
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    ResetGesture();
                                }
                                break;
                            case 2:
                                if ((timestamp - startTime) < 1.0f)
                                {
                                    if (jointsPos[11].y > jointsPos[0].y)
                                    {
                                        if (jointsSpeed[11].x > 0.05f)
                                        {
                                            startTime = timestamp;
                                            this.progressState++;       //向右摇动到最右边
                                            step = 1;

                                            if (this.progressState >= 2)
                                            {
                                                return GestureState.CHECKING;
                                            }

                                        }
                                    }

                                }
                                else
                                {
                                    ResetGesture();
                                }
                                break;
                        }



                    }


                    break;

            }
            return state;
        }
    }
}
