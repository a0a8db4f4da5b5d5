/*
 * Counts side-to-side swings of joint 11 made while it is above joint 0, judged by the sign of its
 * x speed. A swing with x speed above 0.05 sets step 1. From then on, each swing in the other
 * direction must come within 1 second of the last counted one, adding one to progressState and
 * toggling step between 1 and 2. Once progressState reaches 2, the call that counts a swing
 * returns CHECKING; other calls return the state field. A 1-second gap calls ResetGesture, which
 * clears the counters and sets UNCHECKED.
 */
using UnityEngine;


namespace VeltaNix
{
    public class RHandWave : CustomGesture
    {
        [System.ComponentModel.Description("右手挥动")]
        public int GestureDes;

        int step;
        /// <summary>
        /// Only ResetGesture lowers this, so after two reversals every further counted swing
        /// returns CHECKING.
        /// </summary>
        int progressState;   //进度环完整几圈


        int iWaveHand;

        public RHandWave()
        {
            name = "RHandWave";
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



            // FINISHED and any other state skip the switch and come back unchanged.
            switch (state)
            {
                case GestureState.UNCHECKED:
                case GestureState.CANCELED:
                case GestureState.CHECKING:


                    // Untracked frames neither advance the step nor test the timeout, so a gap in
                    // tracking alone does not reset progress.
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
                                // The limit is measured from the last counted swing, because
                                // startTime is reset at each one. Example: swings at 0.0 s, 0.5 s
                                // (progressState 1) and 1.2 s (progressState 2) return CHECKING on
                                // the third; a next swing at 2.3 s is 1.1 s late and triggers a
                                // reset instead.
                                if ((timestamp - startTime) < 1.0f)
                                {
                                    if (jointsPos[11].y > jointsPos[0].y)
                                    {
                                        if (jointsSpeed[11].x < -0.05f)
                                        {
                                            startTime = timestamp;
                                            this.progressState++;//向左摇动到最左边
                                            step++;
                                            if (this.progressState >= 2)
                                            {
                                                // Only the return value says CHECKING; the state
                                                // field keeps its previous value.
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
