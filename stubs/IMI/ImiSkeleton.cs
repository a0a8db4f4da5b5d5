// Stand-in for the ImiSkeleton joint struct of the IMI body-tracking SDK's Unity layer (outside code, not available here).
using HjStream;
using UnityEngine;

public struct ImiSkeleton
{
    public enum Index
    {
    }

    public Index id;
    public bool isTracked;
    public ImiSkeletonPositionTrackingState jointTrackingState;
    public Vector3 position;
    public ImiVector4 positionV4;
    public Vector3 speed;
}
