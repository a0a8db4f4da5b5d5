/*
 * Animated score panel: Set resets the label, fill bar and five stars, rolls the score from 0 to
 * the target and the fill from 0 to 1 over rollTime seconds, and reveals the earned stars one at a
 * time over about a second. The two Set overloads differ only in which config supplies the five
 * star thresholds. Create instantiates the ItemScoreBP UI item asset under a parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ItemScoreBP : BaseT<ItemScoreBP>
{
	public GameObject ScoreRoot;
    public UISprite uiProcess;
    public UILabel lb_score;
    public List<StarCom> Stars;

    float rollTime = 1f;

    private int m_tarScore;
    private bool bRefresh;
    private int curScore;

    private int curStar;
	private float startTime;

    private Sequence mScoreSequence;
    private Sequence mTipSequence;

    private int starShowIndex;
    private float starWaitShowTime;

    public static ItemScoreBP Create(GameObject parent)
    {
        return Create(EAssetType.UIItem, "ItemScoreBP", parent);
    }

    public void Set(int score, GlobalStaticConfigCls config)
    {
        uiProcess.fillAmount = 0f;
        lb_score.text = "" + 0;
        m_tarScore = score;

		// Stars must hold at least five entries, since these indexes are fixed.
		Stars[0].Hide();
		Stars[1].Hide();
		Stars[2].Hide();
		Stars[3].Hide();
		Stars[4].Hide();
		curScore = 0;

		curStar = 0;
        bRefresh = true;
        startTime = Time.time;


        mScoreSequence = DOTween.Sequence();
        mScoreSequence.SetAutoKill(true);
        mTipSequence = DOTween.Sequence();
        mTipSequence.SetAutoKill(true);

        // Thresholds are checked highest first: with thresholds 100 to 500 in steps of 100, score
        // 350 earns 3 stars, and anything below the first threshold earns 0.
        starShowIndex = score >= config.Score_Star5 ? 5 :
            (score >= config.Score_Star4 ? 4 :
            (score >= config.Score_Star3 ? 3 :
            (score >= config.Score_Star2 ? 2 :
            (score >= config.Score_Star1 ? 1 : 0))));
        // Each star waits 1/n seconds, so n stars finish at about 1 second, matching rollTime; 3
        // stars appear at about 0.33, 0.67 and 1.0 seconds. For 0 stars this value is infinite,
        // but SetStar then never starts the coroutine.
        starWaitShowTime = 1f / starShowIndex;

        SetStar(starShowIndex);
    }

    public void Set(int score, RhythmGlobalCls config)
    {
        uiProcess.fillAmount = 0f;
        lb_score.text = "" + 0;
        m_tarScore = score;

        Stars[0].Hide();
        Stars[1].Hide();
        Stars[2].Hide();
        Stars[3].Hide();
        Stars[4].Hide();
        curScore = 0;

        curStar = 0;
        bRefresh = true;
        startTime = Time.time;


        mScoreSequence = DOTween.Sequence();
        mScoreSequence.SetAutoKill(true);
        mTipSequence = DOTween.Sequence();
        mTipSequence.SetAutoKill(true);

        starShowIndex = score >= config.star_scores5 ? 5 :
            (score >= config.star_scores4 ? 4 :
            (score >= config.star_scores3 ? 3 :
            (score >= config.star_scores2 ? 2 :
            (score >= config.star_scores1 ? 1 : 0))));
        starWaitShowTime = 1f / starShowIndex;

        SetStar(starShowIndex);
    }

    /// <summary>
    /// The parameter is the earned star count, not the score; all stars are hidden again before the
    /// tweens and the reveal start.
    /// </summary>
    void SetStar(int score)
    {
        foreach(StarCom st in Stars)
        {
            st.Hide();
        }

        if (m_tarScore >= 0)
        {
            AddNumAndTipFill();
        }

        if (score > 0)
            StartCoroutine(ShowStar(score));
    }

	void AddNumAndTipFill()
    {
        int targetNum = 0;

        mScoreSequence.Append(DOTween.To(value =>
        {
            double roundValue = System.Math.Floor(value);
            lb_score.text = roundValue + "";
        }, targetNum, m_tarScore, rollTime));

        float targetProgress = 0f;

        // The bar always fills to 1, whatever the score.
        mTipSequence.Append(DOTween.To(value =>
        {
            float tempValue = value;
            uiProcess.fillAmount = tempValue;
        }, targetProgress, 1f, rollTime));
    }

    IEnumerator ShowStar(int score)
    {
        int index = score;
        // Each DetectStar call uses up one from the count, so exactly that many stars show, in
        // order, each after its own wait; counts above five stop at Stars[4].
        if (DetectStar(ref index))
        {
            yield return new WaitForSeconds(starWaitShowTime);
            Stars[0].Show();

            if (DetectStar(ref index))
            {
                yield return new WaitForSeconds(starWaitShowTime);
                Stars[1].Show();

                if (DetectStar(ref index))
                {
                    yield return new WaitForSeconds(starWaitShowTime);
                    Stars[2].Show();

                    if (DetectStar(ref index))
                    {
                        yield return new WaitForSeconds(starWaitShowTime);
                        Stars[3].Show();

                        if (DetectStar(ref index))
                        {
                            yield return new WaitForSeconds(starWaitShowTime);
                            Stars[4].Show();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true and decrements index while it is positive, and returns false once it reaches 0.
    /// </summary>
    bool DetectStar(ref int index)
    {
        if (index > 0)
        {
            index = index - 1;
            return true;
        }
        return false;
    }
}
