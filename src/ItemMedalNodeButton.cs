/*
 * Handles a medal list button's hover, selection marker, money text and read marker.
 */
using UnityEngine;

public class ItemMedalNodeButton : MonoBehaviour
{
	public ItemBtnAttr btnAttr;

	public GameObject m_objRead;

	public UILabel m_lbMoney;

	public GameObject m_select;

	public GameObject m_unselect;

	private void Start()
	{
	}

	/// <summary>
	/// Enlarges the unselected graphic by 10% while hovered.
	/// </summary>
	public void OnHoverNew(bool state)
	{
		if (state)
		{
			m_unselect.transform.localScale = Vector3.one * 1.1f;
		}
		else
		{
			m_unselect.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Shows the selection marker and passes the same hover state to the button attribute.
	/// </summary>
	public void OnHover(bool state)
	{
		setSelect(state);
		btnAttr.Hover(state);
	}

	public void setMoney(string mon)
	{
		m_lbMoney.text = mon;
	}

	public void setRead(bool open)
	{
		m_objRead.SetActive(open);
	}

	private void Update()
	{
	}

	public void setSelect(bool isOpen)
	{
		m_select.SetActive(isOpen);
	}
}
