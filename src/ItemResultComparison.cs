/*
 * Shows two crowns, a faded root and a star row that compare scores. Init enters BattleIt and sets
 * the gap limit, then SetCrownStatus picks, sizes and fades a crown from the score gap, while
 * m_State records the current status and when it began.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemResultComparison : ItemBase {

	public UISprite crownY;
	public UISprite crownB;

	public List<StarCom> stars = new List<StarCom>();
	public UIWidget mRoot;

	public CrownStatusStruct m_State;

    //最大的值
    private int MAX_GAP_SCORE = 10;
	
	public void Init()
	{
		ShowStar(0);
		Hide();

		m_State = new CrownStatusStruct();
		m_State.StatusEnterTime = Time.time;
		m_State.CurStatus = CrownStatusEnum.BattleIt;

        // The limit is 5% of the total score, so ScoreTotal 1000 gives 50; gaps at or beyond it
        // count as fully behind.
        MAX_GAP_SCORE = (int)(GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal * 0.05f);
    }

	public void Show(bool isLead)
	{
		gameObject.SetActive (true);

		ShowAlpha (1);

		SetCrownStatus (CrownStatusEnum.WinOrLost,isLead ? 1 : -1, true);	
	}

	//皇冠移动
	public void SetCrownStatus(CrownStatusEnum _state,int scoreGap,bool justSet = false)
	{
		//save Motion
		if(justSet)
		{
			m_State.CurStatus = _state;
			m_State.StatusEnterTime = Time.time;
		}
		else
		{
			// For 5 seconds after entering WinOrLost, every call without justSet is ignored; a
			// repeated status keeps its original entry time.
			if(m_State.CurStatus == CrownStatusEnum.WinOrLost && (Time.time - m_State.StatusEnterTime)< 5)
				return;
			
			if(m_State.CurStatus != _state)
			{
				m_State.CurStatus = _state;
				m_State.StatusEnterTime = Time.time;
			}
		}


		switch(_state)
		{
		case CrownStatusEnum.BattleIt:

			if(scoreGap< 0)
			{
				// With a limit of 50 and a gap of -20, per is 0.4, giving alpha 0.6 and crownB at
				// scale 1.3; a gap of -80 clamps per to 1, giving alpha 0 and scale 1.
				float per = Mathf.Abs(scoreGap)*1.0f/MAX_GAP_SCORE;
				per = per > 1 ? 1 : per;

				ShowAlpha(1 - per );

				float crownSize = 1.5f - 0.5f * per;
				ShowCrown(false, crownSize);
			}
			else
			{
				ShowAlpha(1);
				ShowCrown(true);
			}
			break;
		case CrownStatusEnum.WinOrLost:
			ShowCrown (scoreGap > 0,scoreGap > 0 ? 1.2f : 1.2f);
			ShowAlpha(1);
			break;
		}
	}

	public void ShowCrown(bool isFirst , float size = 1)
	{
		crownY.gameObject.SetActive (isFirst);
		crownB.gameObject.SetActive (!isFirst);

		if(isFirst)
		{
			crownY.transform.localScale = Vector3.one * size;
		}
		else
		{
			crownB.transform.localScale = Vector3.one * size;
		}
	}

	public void ShowAlpha(float _alpha)
	{
		float alpha = _alpha > 1 ? 1 : (_alpha < 0 ? 0 : _alpha);

		mRoot.alpha = alpha;
	}

	public void ShowStar(int index)
	{
		int isShow = index;
		
		// Stars fill from the end: index 2 over five stars shows stars 4 and 3.
		for(int i =stars.Count-1;i>=0;i--)
		{
			if(isShow > 0)
			{
				stars[i].Show();
			}
			else
			{
				stars[i].Hide();
			}
			
			isShow--;
		}
	}

	public struct CrownStatusStruct
	{
		public float StatusEnterTime;
		public CrownStatusEnum CurStatus;
	}
}
