// Stand-in for the IMISkeletonName joint names of the IMI body-tracking SDK (outside code, not available here).
// The skeletons carry 20 joints (hands at 7 and 11), so a fingertip is read from its hand joint.
public enum IMISkeletonName
{
    LEFT_FINGERTIP = 7,
    RIGHT_FINGERTIP = 11,
}
