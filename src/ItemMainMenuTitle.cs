/*
 * Animates a main-menu title on hover: hovering shows the highlight and scales it up slightly,
 * leaving reverses both, and the button attribute receives the same hover state.
 */
using DG.Tweening;
using UnityEngine;

public class ItemMainMenuTitle : MonoBehaviour
{
	public ItemBtnAttr btnAttr;

	public Transform scaleTransform;

	public GameObject mSelected;

	private void Awake()
	{
	}

	public void OnHoverOver()
	{
		SelectAt();
		btnAttr.Hover(true);
	}

	public void OnHoverOut()
	{
		UnSelected();
		btnAttr.Hover(false);
	}

	public void SelectAt()
	{
		mSelected.SetActive(true);
		// Eases to 1.025 scale over 0.2 seconds; UnSelected eases back to 1.
		scaleTransform.DOScale(1.025f, 0.2f).SetEase(Ease.InOutBack).Play();
	}

	/// <summary>
	/// Hides the highlight but leaves the current scale as it is.
	/// </summary>
	public void Selected()
	{
		mSelected.SetActive(false);
	}

	public void UnSelected()
	{
		mSelected.SetActive(false);
		scaleTransform.DOScale(1f, 0.2f).SetEase(Ease.InOutBack).Play();
	}
}
