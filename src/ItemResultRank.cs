/*
 * Animates one result-ranking row. Set fills in the rank, name, icon and new-record markers and
 * prepares two DOTween sequences; Show then plays the alpha and scale tweens. When the alpha tween
 * finishes, ShowOther runs after a short delay. For a positive score it rolls the score label and
 * the fill bar side by side over rollTime seconds. Set must run before Show so the sequences and
 * the fill target exist.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ItemResultRank : MonoBehaviour
{
	public Color m_Color;

	public UILabel m_LbRank;

	public UILabel m_LbName;

	public UITexture m_TexIcon;

	public UISprite m_crown;

	public UISprite m_nothingTip;

	public UILabel m_LbScore;

	public UILabel m_LbRecordTip;

	public TweenAlpha m_TA;

	public TweenScale m_TS;

	public GameObject m_ScoreObj;

	public GameObject NoneTip;

	private DG.Tweening.Sequence mScoreSequence;

	private DG.Tweening.Sequence mTipSequence;

	private int m_score;

	private float m_TipMinFill = 0.1f;

	private float targetFillValue;

	private float rollTime = 1f;

	public void Set(int rank, int score, Texture icon, string name, bool isNewRecord, Color mclr)
	{
		this.m_LbRank.text = rank.ToString();
		this.m_LbName.text = name;
		if (icon != null)
		{
			this.m_TexIcon.mainTexture = icon;
		}
		this.m_LbRecordTip.gameObject.SetActive(isNewRecord);
		this.m_crown.gameObject.SetActive(isNewRecord);
		this.m_score = score;
		this.mScoreSequence = DOTween.Sequence();
		this.mScoreSequence.SetAutoKill(true);
		this.mTipSequence = DOTween.Sequence();
		this.mTipSequence.SetAutoKill(true);
		// Fraction of the configured total: 600 of 1000 gives a 0.6 fill target. A zero total
		// makes this float division infinite or NaN.
		this.targetFillValue = (float)this.m_score * 1f / (float)GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal;
		this.m_nothingTip.fillAmount = 0f;
		this.m_LbScore.text = "0";
		this.NoneTip.SetActive(score <= 0);
	}

	public void Show(bool isFirst)
	{
		if (this.m_TA != null && this.m_TS != null)
		{
			// The first row starts at once and waits 0.3 s after its tween before ShowOther. Later
			// rows are delayed 0.3 s up front and then show their score with no wait.
			this.m_TA.delay = ((!isFirst) ? 0.3f : 0f);
			this.m_TS.delay = ((!isFirst) ? 0.3f : 0f);
			this.m_TA.AddOnFinished(new EventDelegate.Callback(delegate()
			{
				base.Invoke("ShowOther", (!isFirst) ? 0f : 0.3f);
				// Replaces the crown state that Set took from isNewRecord; after the tween, only
				// the first row keeps its crown.
				this.m_crown.gameObject.SetActive(isFirst);
			}));
			this.m_TA.ResetToBeginning();
			this.m_TS.ResetToBeginning();
			this.m_TA.PlayForward();
			this.m_TS.PlayForward();
		}
	}

	private void ShowOther()
	{
		if (this.m_score > 0)
		{
			this.m_ScoreObj.SetActive(true);
			this.AddNumAndTipFill();
		}
	}

	private void AddNumAndTipFill()
	{
		DG.Tweening.Tweener t = DOTween.To(delegate(float value)
		{
			// Flooring makes the label show whole numbers while it rolls from 0 to m_score.
			double wholeScore = Math.Floor(value);
			this.m_LbScore.text = wholeScore + string.Empty;
		}, 0, this.m_score, this.rollTime);
		DG.Tweening.Tweener tweener = DOTween.To(delegate(float value)
		{
			this.m_nothingTip.fillAmount = value;
		}, this.m_TipMinFill, this.targetFillValue, this.rollTime);
		this.mScoreSequence.Append(t);
		this.mTipSequence.Append(tweener);
	}
}
