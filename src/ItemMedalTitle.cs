/*
 * Switches a medal tab between three looks. SelectAt and Selected each show their own background,
 * while UnSelected shows only the base background. The base background stays visible in all three
 * states, and the label is white except in UnSelected, where it is black.
 */
using UnityEngine;

public class ItemMedalTitle : MonoBehaviour
{
	public UISprite mBgSelectAt;

	public UISprite mBgSelected;

	public UISprite mBgUnSelect;

	public UISprite mRedDot;

	public UILabel mLb;

	private void Awake()
	{
	}

	public void OnHoverOver()
	{
		// Enlarges the tab by 8% while hovered; OnHoverOut restores full size.
		base.transform.localScale = new Vector3(1.08f, 1.08f, 1.08f);
	}

	public void OnHoverOut()
	{
		base.transform.localScale = Vector3.one;
	}

	public void OnClick()
	{
	}

	public void SelectAt()
	{
		mBgSelectAt.gameObject.SetActive(true);
		mBgSelected.gameObject.SetActive(false);
		mBgUnSelect.gameObject.SetActive(true);
		mLb.color = Color.white;
	}

	public void Selected()
	{
		mBgSelectAt.gameObject.SetActive(false);
		mBgSelected.gameObject.SetActive(true);
		mBgUnSelect.gameObject.SetActive(true);
		mLb.color = Color.white;
	}

	public void UnSelected()
	{
		mBgSelectAt.gameObject.SetActive(false);
		mBgSelected.gameObject.SetActive(false);
		mBgUnSelect.gameObject.SetActive(true);
		mLb.color = Color.black;
	}

	/// <summary>
	/// Shows the red dot by default; passing false hides it.
	/// </summary>
	public void OpenRedDot(bool index = true)
	{
		mRedDot.gameObject.SetActive(index);
	}
}
