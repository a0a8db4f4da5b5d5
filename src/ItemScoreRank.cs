/*
 * Drives one player's score bar with two filled sprites; whenever SetScore or Init runs, at most
 * one of them shows progress.
 */
using DG.Tweening;
using UnityEngine;

public class ItemScoreRank : MonoBehaviour
{
	public UISprite m_SpriteHalf;

	public UISprite m_SpriteOther;

	public void Show(bool enable)
	{
		this.gameObject.SetActive(enable);
	}

	/// <summary>
	/// When showAll is set, the fill goes onto m_SpriteOther and m_SpriteHalf is emptied.
	/// </summary>
	public void SetScore(float process, bool showAll = false)
	{
		if (showAll)
		{
			this.m_SpriteHalf.fillAmount = 0f;
			this.m_SpriteOther.fillAmount = process;
		}
		else
		{
			this.m_SpriteHalf.fillAmount = process;
			this.m_SpriteOther.fillAmount = 0f;
		}
	}

	public void Init()
	{
		this.m_SpriteHalf.fillAmount = 0f;
		this.m_SpriteOther.fillAmount = 0f;
	}
}
