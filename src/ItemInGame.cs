/*
 * Sets up and drives the in-game dance overlay: two player panels, a shared score-rank display and
 * a countdown timer. InitThemn must run first. It configures both panels with the star thresholds,
 * picks the one- or two-player layout, and starts a coroutine that fills judgeDict with judgment
 * effect prefabs over several frames. ShowJudge then sends each judgment to the panel for its area
 * and refreshes ranks and stars from both players' scores. StartTimer waits for video playback
 * before counting down, and UnloadAsset empties judgeDict so no judgment effects show until it is
 * filled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using At.Table;
using DG.Tweening;
using UnityEngine;

public class ItemInGame : MonoBehaviour
{
	public ItemPlayerInGame m_P1;

	public ItemPlayerInGame m_P2;

	public ItemScoreRanks m_ScoreRanks;

	public UIWidget timerGo;

	public UILabel timerMinute;

	public UILabel timeSecond;

	public UILabel calLabel;

	/// <summary>
	/// Whole seconds left in the video at the latest check; lastCountDown holds the value last
	/// written to the labels.
	/// </summary>
	private int curCountDown = 0;

	private int lastCountDown = 0;

	/// <summary>
	/// Judgment effect prefabs by judgment type, filled asynchronously by DelayPreLoadJudgeEffect;
	/// entries may be absent until it finishes.
	/// </summary>
	private Dictionary<ConstGame.GameJudge, GameObject> judgeDict = new Dictionary<ConstGame.GameJudge, GameObject>();

	public void InitThemn()
	{
		GlobalStaticConfigCls danceGlobalConfig = GameStaticDataMgr.GetDanceGlobalConfig();
		m_ScoreRanks.SetInitData(danceGlobalConfig);
		// The five star score thresholds in ascending star order, shared by both player panels.
		int[] scoreArr = new int[5]
		{
			danceGlobalConfig.Score_Star1,
			danceGlobalConfig.Score_Star2,
			danceGlobalConfig.Score_Star3,
			danceGlobalConfig.Score_Star4,
			danceGlobalConfig.Score_Star5
		};
		m_P1.Init(Localization.Get("Lb_CartoonName_01"), 0, Color.red, scoreArr);
		m_P2.Init(Localization.Get("Lb_CartoonName_02"), 1, Color.blue, scoreArr);
		m_P1.Show(false);
		m_P2.Show(false);
		// Only the value 2 selects the two-player layout; any other value takes the single-player
		// branch.
		if (IMIPlayerManager.Instance.isDoublePlayer == 2)
		{
			My_Umeng.MyUmeng.Instance.Point_DanceClick("双人");
			calLabel.text = "双人消耗          kcal";
			IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance010);
			m_P1.Show(true);
			m_P2.Show(true);
			m_ScoreRanks.Show(true, true);
		}
		else
		{
			My_Umeng.MyUmeng.Instance.Point_DanceClick("单人");
			calLabel.text = "消耗          kcal";
			IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance009);
			m_P1.Show(true);
			m_ScoreRanks.Show(true, false);
			if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT)
			{
				m_P1.Show(false);
				m_ScoreRanks.Show(false, false);
			}
		}
		// Applied after the mode branch, so the rank object's active state always follows the
		// device type: inactive on WatchMode, active otherwise.
		m_ScoreRanks.gameObject.SetActive(GameManager.Ins.CurDeviceType != DeviceType.WatchMode);
		StartCoroutine(DelayPreLoadJudgeEffect());
	}

	private IEnumerator DelayPreLoadJudgeEffect()
	{
		// Cleared first because Dictionary.Add throws on a duplicate key, so a repeated InitThemn
		// would otherwise fail here.
		judgeDict.Clear();
		yield return new WaitForSeconds(0.3f);
		// After a 0.3 second delay, loads one prefab per frame, then instantiates one copy of each
		// under this object with PreLoadInit(0.2f), again one per frame.
		judgeDict.Add(ConstGame.GameJudge.Miss, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemJudgeMiss" + JudgeSuffix()));
		yield return null;
		judgeDict.Add(ConstGame.GameJudge.OK, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemJudgeOK" + JudgeSuffix()));
		yield return null;
		judgeDict.Add(ConstGame.GameJudge.Good, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemJudgeGood" + JudgeSuffix()));
		yield return null;
		judgeDict.Add(ConstGame.GameJudge.Great, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemJudgeGreat" + JudgeSuffix()));
		yield return null;
		judgeDict.Add(ConstGame.GameJudge.Perfect, GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, "ItemJudgePerfect" + JudgeSuffix()));
		yield return null;
		UnityEngine.Object.Instantiate(judgeDict[ConstGame.GameJudge.Miss], base.transform).GetComponent<ItemJudgeEff>().PreLoadInit(0.2f);
		yield return null;
		UnityEngine.Object.Instantiate(judgeDict[ConstGame.GameJudge.OK], base.transform).GetComponent<ItemJudgeEff>().PreLoadInit(0.2f);
		yield return null;
		UnityEngine.Object.Instantiate(judgeDict[ConstGame.GameJudge.Good], base.transform).GetComponent<ItemJudgeEff>().PreLoadInit(0.2f);
		yield return null;
		UnityEngine.Object.Instantiate(judgeDict[ConstGame.GameJudge.Great], base.transform).GetComponent<ItemJudgeEff>().PreLoadInit(0.2f);
		yield return null;
		UnityEngine.Object.Instantiate(judgeDict[ConstGame.GameJudge.Perfect], base.transform).GetComponent<ItemJudgeEff>().PreLoadInit(0.2f);
	}

	/// <summary>
	/// Returns "_Children" or "_Classic" for those libraries and null for any other; concatenating
	/// null adds nothing, so the bare asset name is used.
	/// </summary>
	private string JudgeSuffix()
	{
		string result = null;
		switch (GameManager.Ins.CurDanceLibrary)
		{
		case DanceLibrary.Children:
			result = "_Children";
			break;
		case DanceLibrary.Classic:
			result = "_Classic";
			break;
		}
		return result;
	}

	/// <summary>
	/// areaId 0 goes to player 1 and 1 to player 2; any other id is ignored. Effects not yet loaded
	/// are skipped, but ranks still update, and the score popup appears only when effType is 2.
	/// </summary>
	public void ShowJudge(int areaId, ConstGame.GameJudge judge, int addScore, int effType)
	{
		if (areaId == 0)
		{
			if (judgeDict.ContainsKey(judge) && judgeDict[judge] != null)
			{
				m_P1.ShowJudge(judgeDict[judge], effType);
			}
			ShowScoreRank(0, judge);
			if (effType == 2)
			{
				m_P1.ShowScore(addScore);
			}
		}
		else if (areaId == 1)
		{
			if (judgeDict.ContainsKey(judge) && judgeDict[judge] != null)
			{
				m_P2.ShowJudge(judgeDict[judge], effType);
			}
			ShowScoreRank(1, judge);
			if (effType == 2)
			{
				m_P2.ShowScore(addScore);
			}
		}
	}

	/// <summary>
	/// Reads both players' totals regardless of area. While both are zero, nothing is refreshed;
	/// otherwise ranks are redrawn with the triggering area and judgment, and each panel's stars
	/// follow its own score.
	/// </summary>
	private void ShowScoreRank(int area, ConstGame.GameJudge judge)
	{
		int score = GameManager.DataMgr.GetScore(0);
		int score2 = GameManager.DataMgr.GetScore(1);
		if (score == 0 && score2 == 0)
		{
			return;
		}
		m_ScoreRanks.UpdateScores(score, score2, area, judge);
		m_P1.UpdateStar(score);
		m_P2.UpdateStar(score2);
	}

	public void HideAllUi()
	{
		m_P1.gameObject.SetActive(false);
		m_P2.gameObject.SetActive(false);
		m_ScoreRanks.gameObject.SetActive(false);
	}

	public void StartTimer(float videoLength)
	{
		StartCoroutine(StartCountDown(videoLength));
	}

	private IEnumerator StartCountDown(float videoLength)
	{
		// Blocks each frame until the video is playing, checked through the AVPro flag or the
		// video manager state depending on configuration.
		if (GlobalGameConfig.Ins.UseAVProVideo)
		{
			while (!ImiMediaView.Instance.IsAVProPlaying)
			{
				yield return null;
			}
		}
		else
		{
			while (GameManager.VideoMgr.VideoState != ImiMediaView.PLAY_STATE.PLAYING)
			{
				yield return null;
			}
		}
		// A passed length of exactly 1 is replaced by the video manager's own length before
		// anything uses it.
		if (videoLength == 1f)
		{
			videoLength = (float)GameManager.VideoMgr.Length;
		}
		GameManager.Ins.CurDanceLength = videoLength;
		// Truncates to whole seconds: length 125.7 with time 3.2 gives 122, shown as "02" and
		// "02".
		curCountDown = (int)((double)videoLength - GameManager.VideoMgr.Time);
		lastCountDown = curCountDown;
		timerMinute.text = (lastCountDown / 60).ToString("00");
		timeSecond.text = (lastCountDown % 60).ToString("00");
		// Fades the timer from transparent to opaque over 0.6 seconds.
		DOTween.ToAlpha(() => new Color(1f, 1f, 1f, 0f), delegate(Color color)
		{
			timerGo.color = color;
		}, 1f, 0.6f).Play();
		// Polls every 0.2 seconds and rewrites the labels only when the whole-second value
		// changes. Polls where the video time is not positive are skipped, and the loop ends once
		// the count reaches zero or below.
		while (lastCountDown > 0)
		{
			yield return new WaitForSeconds(0.2f);
			if (GameManager.VideoMgr.Time > 0.0)
			{
				curCountDown = (int)((double)videoLength - GameManager.VideoMgr.Time);
				if (lastCountDown != curCountDown)
				{
					lastCountDown = curCountDown;
					timerMinute.text = (lastCountDown / 60).ToString("00");
					timeSecond.text = (lastCountDown % 60).ToString("00");
				}
			}
		}
	}

	public void UnloadAsset()
	{
		judgeDict.Clear();
	}
}
