// Stand-in for NGUI's TweenRotation (outside code, not available here): tweens the local rotation between two Euler angles.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Vector3 e = from * (1f - factor) + to * factor;
        transform.localRotation = Quaternion.Euler(e.x, e.y, e.z);
    }
}
