/*
 * Moves a transform, this one by default, to selectPosition in local space while selected and back
 * to the local position recorded in Awake when deselected; the move is instant.
 */
using UnityEngine;

public class ItemBtnPosition : ItemBtnEffectBase
{
    public Transform targetTran;

    private Vector3 oriPosition;
    public Vector3 selectPosition = Vector3.zero;

    void Awake()
    {
        if (targetTran == null)
        {
            targetTran = transform;
        }
        oriPosition = targetTran.localPosition;
    }

    public override void OnBtnSelect(bool state)
    {
        base.OnBtnSelect(state);
        targetTran.localPosition = state ? selectPosition : oriPosition;
    }
}
