/*
 * Tweens a transform's local rotation toward rotateAngel with an InOutQuad ease on hover or
 * select, and back to the Euler angles captured in Awake when either is cleared; both share one
 * tween field.
 */
using UnityEngine;
using DG.Tweening;

public class ItemBtnRotation : ItemBtnEffectBase
{
    public Transform tran;
    public Vector3 rotateAngel = Vector3.zero;
    public float duration = 0.5f;

    private Vector3 originalAngel = Vector3.zero;
    private Tweener tween;

    void Awake()
    {
        if (tran == null)
        {
            tran = transform;
        }
        originalAngel = tran.localEulerAngles;
    }

    public override void OnBtnHover(bool state)
    {
        base.OnBtnHover(state);

        if (tran != null)
        {
            // A playing tween is killed first so the new rotation starts from the current angle
            // instead of competing with the old one.
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }
            tween = tran.DOLocalRotate(state ? rotateAngel : originalAngel, duration).SetEase(Ease.InOutQuad).Play();
        }
    }

    public override void OnBtnSelect(bool state)
    {
        base.OnBtnSelect(state);
        if (tran != null)
        {
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }
            tween = tran.DOLocalRotate(state ? rotateAngel : originalAngel, duration).SetEase(Ease.InOutQuad).Play();
        }
    }
}
