/*
 * Two gesture detectors that report a hand raised above the shoulder on the same side once the
 * pose has lasted long enough. Each keeps its progress in the inherited state and startTime fields
 * and moves one step per CheckGesture call. UNCHECKED or CANCELED moves to CHECKING when the hand
 * is tracked above the shoulder. CHECKING drops to CANCELED if the pose breaks, and moves to
 * FINISHED once 20 timestamp units have passed since it began.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Timers;
using VeltaNix;


public class ImiGestureRaiseRightHand : CustomGesture
{
    public ImiGestureRaiseRightHand()
    {
        name = "ImiGestureRaiseRightHand";
        startTime = 0f;
        state = GestureState.UNCHECKED;
    }

    public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
    {
        bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
        Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
        Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();

        switch (state)
        {
            // This switch has no FINISHED case, so once reached, this method returns FINISHED on
            // every later call. A CANCELED state re-arms on the first call that sees the hand
            // above the shoulder again.
            case GestureState.UNCHECKED:
            case GestureState.CANCELED:
                if (playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.RightShoulder] &&
                    playerJointsPos[(int)JointIndex.RightHand].y > playerJointsPos[(int)JointIndex.RightShoulder].y)
                {
                    state = GestureState.CHECKING;
                    startTime = timestamp;
                }
                break;
            case GestureState.CHECKING:
                // The elapsed-time test runs before the pose test, so the call that reaches
                // FINISHED does not look at the hand at all. Example: the hand goes up at t = 3,
                // which sets startTime to 3. Calls up to t = 22.9 only need the hand to stay up,
                // and the first call at t = 23 or later finishes.
                if (timestamp - startTime < 20)
                {
                    if (playerJoints[(int)JointIndex.RightHand] && playerJoints[(int)JointIndex.RightShoulder] &&
                        playerJointsPos[(int)JointIndex.RightHand].y > playerJointsPos[(int)JointIndex.RightShoulder].y)
                    {

                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }
                }
                else
                {
                    state = GestureState.FINISHED;
                }
                break;
        }

        return state;
    }
}
public class ImiGestureRaiseLeftHand : CustomGesture
{
    public ImiGestureRaiseLeftHand()
    {
        name = "ImiGestureRaiseLeftHand";
        startTime = 0f;
        state = GestureState.UNCHECKED;
    }

    /// <summary>
    /// This is the same state machine as the right-hand class, tested with the left hand against
    /// the left shoulder.
    /// </summary>
    public override GestureState CheckGesture(IPlayerInfo playerInfo, double timestamp)
    {
        bool[] playerJoints = playerInfo.GetPlayerJointsTracked();
        Vector3[] playerJointsPos = playerInfo.GetPlayerJointsPos();
        Vector3[] jointSpeed = playerInfo.GetPlayerJointsSpeed();

        switch (state)
        {
            case GestureState.UNCHECKED:
            case GestureState.CANCELED:
                if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.LeftShoulder] &&
                    playerJointsPos[(int)JointIndex.LeftHand].y > playerJointsPos[(int)JointIndex.LeftShoulder].y)
                {
                    state = GestureState.CHECKING;
                    startTime = timestamp;
                }
                break;
            case GestureState.CHECKING:
                if (timestamp - startTime < 20)
                {
                    if (playerJoints[(int)JointIndex.LeftHand] && playerJoints[(int)JointIndex.LeftShoulder] &&
                        playerJointsPos[(int)JointIndex.LeftHand].y > playerJointsPos[(int)JointIndex.LeftShoulder].y)
                    {

                    }
                    else
                    {
                        state = GestureState.CANCELED;
                    }
                }
                else
                {
                    state = GestureState.FINISHED;
                }
                break;
        }

        return state;
    }
}
