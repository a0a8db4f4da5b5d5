/*
 * Shows a two-player score meter. SetInitData takes the total and five star thresholds from either
 * config type, places the star markers along the bar and resets both bars. UpdateScores turns each
 * score into a fraction of the total for its bar and flashes a judge frame through ShowJudge. It
 * also lights the highest star reached by whichever player is strictly ahead. SetInitData must
 * come first, since every ratio divides by numMaxScore.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemScoreRanks : MonoBehaviour
{
	private int numMaxScore;

	public UnityEngine.Color ClrPerfect = new UnityEngine.Color(1f, 0.79607844f, 0.13333334f);

	public UnityEngine.Color ClrGreat = new UnityEngine.Color(1f, 0.3019608f, 0.80784315f);

	public UnityEngine.Color ClrGood = new UnityEngine.Color(0.13333334f, 0.49803922f, 1f);

	public UnityEngine.Color ClrOk = new UnityEngine.Color(0.3019608f, 1f, 0.39215687f);

	/// <summary>
	/// Local height at which a star whose threshold equals the score total would sit.
	/// </summary>
	private int HIGHEST_HEIGHT = 466;

	private int[] numStarScore = new int[5];

	public List<ItemScoreRank> m_ScoreRanks = new List<ItemScoreRank>();

	public List<UISprite> m_Frames;

	public List<StarCom> m_stars = new List<StarCom>();

	private void InitItems()
	{
		for (int i = 0; i < this.m_ScoreRanks.Count; i++)
		{
			this.m_ScoreRanks[i].Init();
		}
	}

	public void SetInitData(GlobalStaticConfigCls config)
	{
		this.numMaxScore = config.ScoreTotal;
		this.numStarScore[0] = config.Score_Star1;
		this.numStarScore[1] = config.Score_Star2;
		this.numStarScore[2] = config.Score_Star3;
		this.numStarScore[3] = config.Score_Star4;
		this.numStarScore[4] = config.Score_Star5;
		// Integer maths truncates: with a total of 1000 and a threshold of 300, 466*300/1000 =
		// 139.8 becomes 139. A zero total throws DivideByZeroException.
		this.m_stars[0].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[0] / this.numMaxScore));
		this.m_stars[1].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[1] / this.numMaxScore));
		this.m_stars[2].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[2] / this.numMaxScore));
		this.m_stars[3].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[3] / this.numMaxScore));
		this.m_stars[4].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[4] / this.numMaxScore));
		for (int i = 0; i < this.m_stars.Count; i++)
		{
			this.m_stars[i].Hide(i != 0);
		}
		this.InitItems();
	}

	public void SetInitData(RhythmGlobalCls config)
	{
		this.numMaxScore = config.scoreTotal;
		this.numStarScore[0] = config.star_scores1;
		this.numStarScore[1] = config.star_scores2;
		this.numStarScore[2] = config.star_scores3;
		this.numStarScore[3] = config.star_scores4;
		this.numStarScore[4] = config.star_scores5;
		this.m_stars[0].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[0] / this.numMaxScore));
		this.m_stars[1].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[1] / this.numMaxScore));
		this.m_stars[2].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[2] / this.numMaxScore));
		this.m_stars[3].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[3] / this.numMaxScore));
		this.m_stars[4].SetLocalPosition(Vector3.up * (float)(this.HIGHEST_HEIGHT * this.numStarScore[4] / this.numMaxScore));
		for (int i = 0; i < this.m_stars.Count; i++)
		{
			this.m_stars[i].Hide(i != 0);
		}
		this.InitItems();
	}

	public void UpdateScores(int mScore, int sScore, int areaId, ConstGame.GameJudge judge)
	{
		this.ShowJudge(areaId, judge, mScore, sScore);
		float process = (float)mScore * 1f / (float)this.numMaxScore;
		float process2 = (float)sScore * 1f / (float)this.numMaxScore;
		// A bar fills its other sprite when the opposing score is zero or less, and its half
		// sprite otherwise.
		this.m_ScoreRanks[0].SetScore(process, sScore <= 0);
		this.m_ScoreRanks[1].SetScore(process2, mScore <= 0);
		// Scans from the top threshold down and stops at the first one the leader has reached;
		// equal scores match nothing, so no star changes. For example, with thresholds 100 to 500,
		// mScore 250 and sScore 120, index 1 is shown. Neither score reaches 300, so star 2 gets
		// Hide(false).
		for (int num = this.numStarScore.Length - 1; num >= 0; num--)
		{
			if ((mScore >= this.numStarScore[num] && mScore > sScore) || (sScore >= this.numStarScore[num] && sScore > mScore))
			{
				this.m_stars[num].Show();
				if (num < this.numStarScore.Length - 1 && mScore < this.numStarScore[num + 1] && sScore < this.numStarScore[num + 1])
				{
					this.m_stars[num + 1].Hide(false);
				}
				break;
			}
		}
	}

	public void ShowJudge(int areaId, ConstGame.GameJudge judge, int mScore, int sScore)
	{
		if (judge == ConstGame.GameJudge.None)
		{
			return;
		}
		// Area 0 uses frame 1 when the second score is zero or less, otherwise frame 2. Other
		// areas use frame 1 when the first score is zero or less, otherwise frame 3. Frame 0 is
		// never chosen here.
		int num = (areaId == 0) ? ((sScore <= 0) ? 1 : 2) : ((mScore <= 0) ? 1 : 3);
		UnityEngine.Color color;
		switch (judge)
		{
		case ConstGame.GameJudge.OK:
		// Judges outside the four named cases fall back to the OK colour.
		default:
			color = this.ClrOk;
			break;
		case ConstGame.GameJudge.Good:
			color = this.ClrGood;
			break;
		case ConstGame.GameJudge.Great:
			color = this.ClrGreat;
			break;
		case ConstGame.GameJudge.Perfect:
			color = this.ClrPerfect;
			break;
		}
		this.m_Frames[num].color = color;
		TweenAlpha component = this.m_Frames[num].GetComponent<TweenAlpha>();
		// A frame without a TweenAlpha keeps the new colour but does not flash.
		if (component == null)
		{
			return;
		}
		component.ResetToBeginning();
		component.PlayForward();
	}

	public void OnTweenEnd(UISprite sp)
	{
		// Returns the frame to white at zero alpha, which undoes the tint from ShowJudge.
		sp.color = UnityEngine.Color.white;
		sp.alpha = 0f;
	}

	public void Show(bool showArea0, bool showArea1)
	{
		this.m_ScoreRanks[0].Show(showArea0);
		this.m_ScoreRanks[1].Show(showArea1);
	}
}
