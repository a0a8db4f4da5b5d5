/*
 * Scales a transform, this one by default, to hoverScale on hover or select and back to its Awake
 * scale when either is cleared, tweening over duration seconds with an InOutQuad ease.
 */
using UnityEngine;
using DG.Tweening;

public class ItemBtnScale : ItemBtnEffectBase
{
    public Transform tran;
    public Vector3 hoverScale = Vector3.one;
    public float duration = 0.2f;

    private Vector3 originalScale = Vector3.one;
    private Tweener tween;

    void Awake ()
    {
		if(tran == null)
		{
			     tran = transform;
		}
        originalScale = tran.localScale;
    }

    public override void OnBtnHover(bool state)
    {
		base.OnBtnHover (state);
        if (tran != null)
        {
            if (tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }
            tween = tran.DOScale(state ? hoverScale : originalScale, duration).SetEase(Ease.InOutQuad).Play();
        }
    }

    public override void OnBtnSelect(bool state)
    {
		base.OnBtnSelect (state);
		if (tran != null)
		{
			// Select reuses hoverScale and the same tween field, so a select cancels any hover
			// tween still running.
			if (tween != null && tween.IsPlaying())
			{
				tween.Kill();
			}
			tween = tran.DOScale(state ? hoverScale : originalScale, duration).SetEase(Ease.InOutQuad).Play();
		}
    }
}
