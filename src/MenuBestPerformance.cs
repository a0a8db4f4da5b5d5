/*
 * Shows the best dancer's result after a round: score, judgement counts per grade, which player
 * won and the dance. Init schedules UiResults 0.2 s later, starts a 5 s countdown that calls
 * NextPage, and binds the Next button to NextPage as well. Update lets NextPage go ahead only
 * after one second has passed since Init. NextPage then opens MenuResultReward and closes this
 * menu. UiResults also saves the higher of the two players' scores as the local best for the
 * selected dance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MenuBestPerformance : BaseUI
{
    public ItemScoreBP iScore;
    public ItemDanceBP iDance;
    public ItemJudgeBP iMiss;
    public ItemJudgeBP iOk;
    public ItemJudgeBP iGood;
    public ItemJudgeBP iGreat;
    public ItemJudgeBP iPerfect;
    public ItemPlayerBP iPlayer;
    public ItemAutoEnterLabel iAutoEnterLabel;
    DanceStatistics m_Data;

    /// <summary>
    /// Time.time at Init; Update compares against it to unlock NextPage.
    /// </summary>
    private float delayTime;
    public UIEventTrigger m_BtnNext;
    /// <summary>
    /// False for the first second after Init; NextPage plays the failed sound until this turns
    /// true.
    /// </summary>
    private bool canExcute;

    /// <summary>
    /// The higher of the two players' scores, set in UiResults and saved by SetLocalHighestScore.
    /// </summary>
    private int curHighestScore;

    public override void Init()
    {
        Invoke("UiResults", 0.2f);
        delayTime = Time.time;

        m_BtnNext.gameObject.SetActive(true);
        iAutoEnterLabel.StartCountDown(5, NextPage);
        m_BtnNext.onClick.Add(new EventDelegate(NextPage));
        IMIMainDepthTex.Open(true).ShowBackTip(false);
    }

    private void UiAnims()
    {
        // The four keys form an overshoot: 0 to 1.1 at 0.8, back to 0.9 at 0.9, and 1.0 at the
        // end, so each element passes its target, bounces back and settles.
        Keyframe[] k = new Keyframe[]
        {
            new Keyframe(),
            new Keyframe(),
            new Keyframe(),
            new Keyframe()
        };
        k[0].time = 0.0f;
        k[1].time = 0.8f;
        k[2].time = 0.9f;
        k[3].time = 1.0f;
        k[0].value = 0.0f;
        k[1].value = 1.1f;
        k[2].value = 0.9f;
        k[3].value = 1.0f;

        TweenPosition m_Player = NGUITools.AddMissingComponent<TweenPosition>(iPlayer.gameObject);
        // The player panel slides in from 400 units to the right, and the judgement rows from 1400
        // units to the right.
        m_Player.from = iPlayer.transform.localPosition + Vector3.right * 400.0f;
        m_Player.to = iPlayer.transform.localPosition;
        m_Player.animationCurve = new AnimationCurve(k);
        m_Player.duration = 0.4f;
        m_Player.ResetToBeginning();
        m_Player.PlayForward();

        TweenPosition m_Judge1 = NGUITools.AddMissingComponent<TweenPosition>(iMiss.gameObject);
        m_Judge1.from = iMiss.transform.localPosition + Vector3.right * 1400.0f;
        m_Judge1.to = iMiss.transform.localPosition;
        m_Judge1.animationCurve = new AnimationCurve(k);
        m_Judge1.duration = 0.4f;
        m_Judge1.ResetToBeginning();
        m_Judge1.PlayForward();

        TweenPosition m_Judge2 = NGUITools.AddMissingComponent<TweenPosition>(iOk.gameObject);
        m_Judge2.from = iOk.transform.localPosition + Vector3.right * 1400.0f;
        m_Judge2.to = iOk.transform.localPosition;
        m_Judge2.animationCurve = new AnimationCurve(k);
        // The row delays go 0, 0.1, 0.2, 0.3, 0.4 s from MISS to PERFECT, so the rows arrive one
        // after another.
        m_Judge2.delay = 0.1f;
        m_Judge2.duration = 0.4f;
        m_Judge2.ResetToBeginning();
        m_Judge2.PlayForward();

        TweenPosition m_Judge3 = NGUITools.AddMissingComponent<TweenPosition>(iGood.gameObject);
        m_Judge3.from = iGood.transform.localPosition + Vector3.right * 1400.0f;
        m_Judge3.to = iGood.transform.localPosition;
        m_Judge3.animationCurve = new AnimationCurve(k);
        m_Judge3.duration = 0.4f;
        m_Judge3.delay = 0.2f;
        m_Judge3.ResetToBeginning();
        m_Judge3.PlayForward();

        TweenPosition m_Judge4 = NGUITools.AddMissingComponent<TweenPosition>(iGreat.gameObject);
        m_Judge4.from = iGreat.transform.localPosition + Vector3.right * 1400.0f;
        m_Judge4.to = iGreat.transform.localPosition;
        m_Judge4.animationCurve = new AnimationCurve(k);
        m_Judge4.duration = 0.4f;
        m_Judge4.delay = 0.3f;
        m_Judge4.ResetToBeginning();
        m_Judge4.PlayForward();

        TweenPosition m_Judge5 = NGUITools.AddMissingComponent<TweenPosition>(iPerfect.gameObject);
        m_Judge5.from = iPerfect.transform.localPosition + Vector3.right * 1400.0f;
        m_Judge5.to = iPerfect.transform.localPosition;
        m_Judge5.animationCurve = new AnimationCurve(k);
        m_Judge5.duration = 0.4f;
        m_Judge5.delay = 0.4f;
        m_Judge5.ResetToBeginning();
        m_Judge5.PlayForward();

        TweenPosition m_Dance = NGUITools.AddMissingComponent<TweenPosition>(iDance.gameObject);
        // The dance panel comes in from the left, the opposite side to the other panels.
        m_Dance.from = iDance.transform.localPosition - Vector3.right * 400.0f;
        m_Dance.to = iDance.transform.localPosition;
        m_Dance.animationCurve = new AnimationCurve(k);
        m_Dance.duration = 0.4f;
        m_Dance.ResetToBeginning();
        m_Dance.PlayForward();

        TweenScale m_Score = NGUITools.AddMissingComponent<TweenScale>(iScore.ScoreRoot);
        // The score scales from its current scale up to one, after 0.2 s.
        m_Score.from = iScore.ScoreRoot.transform.localScale;
        m_Score.to = Vector3.one;
        m_Score.animationCurve = new AnimationCurve(k);
        m_Score.duration = 0.4f;
        m_Score.delay = 0.2f;
        m_Score.ResetToBeginning();
        m_Score.PlayForward();
    }

    private void UiResults()
    {
        // Uses the statistics of the player with the higher m_Score; a tie goes to player 0, and
        // one null entry selects the other. With both null nothing is filled in.
        if (GameManager.DataMgr.GetData(0) != null &&
            GameManager.DataMgr.GetData(1) != null)
            m_Data = GameManager.DataMgr.GetData(0).m_Score >= GameManager.DataMgr.GetData(1).m_Score ?
                GameManager.DataMgr.GetData(0) : GameManager.DataMgr.GetData(1);
        else if (GameManager.DataMgr.GetData(0) != null)
            m_Data = GameManager.DataMgr.GetData(0);
        else if (GameManager.DataMgr.GetData(1) != null)
            m_Data = GameManager.DataMgr.GetData(1);
        else
            return;

        int scoreP1 = GameManager.DataMgr.GetScore(0);
        int scoreP2 = GameManager.DataMgr.GetScore(1);

        // Example: P1 8000 and P2 9500 give 9500. This value comes from GetScore, separate from
        // the m_Score used above.
        curHighestScore = scoreP1 > scoreP2 ? scoreP1 : scoreP2;

        if (m_Data == null)
            m_Data = new DanceStatistics(0);

        iScore.Set(m_Data.m_Score, GameStaticDataMgr.GetDanceGlobalConfig());
        // The second value is a fixed number divided by m_totalTimes in float math. For 10 totals
        // OK gets 3.0; 0 totals gives an infinite value, not an exception.
        iOk.Set("OK", m_Data.m_FrequencyOK, 30.0f / m_Data.m_totalTimes);
        iGood.Set("GOOD", m_Data.m_FrequencyGood, 30.0f / m_Data.m_totalTimes);
        iGreat.Set("SUPER", m_Data.m_FrequencyGreat, 80.0f / m_Data.m_totalTimes);
        iPerfect.Set("PERFECT", m_Data.m_FrequencyPerfect, 40.0f / m_Data.m_totalTimes);
        iMiss.Set("MISS", m_Data.m_FrequencyMiss, 50.0f / m_Data.m_totalTimes);
        // Player 1 wins ties here, in line with the tie rule above.
        iPlayer.Set(scoreP1 >= scoreP2 ? 1 : 2);
        iDance.Set(GameManager.m_DanceSelect);
        At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiDEndB");
        //只设置本地最高分
        SetLocalHighestScore();
    }

    public void Update()
    {
        if (Time.time - delayTime > 1)
        {
            canExcute = true;
        }
    }

    #region 事件
    public override void NextPage()
    {
        if (canExcute)
        {
            // The countdown is stopped first so it cannot call NextPage again after the menu is
            // replaced.
            iAutoEnterLabel.StopCountDown();

            AudioTip.Open(AudioTip.Audio_Click_Normal, 2.0f);
            GameManager.UIMgr.Add<MenuResultReward>();
            GameManager.UIMgr.Close<MenuBestPerformance>(true);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2.0f);
        }
    }

    private void SetLocalHighestScore()
    {
        // Passes the dance id and type with the higher score; the static data manager decides
        // whether it replaces the stored best.
        GameManager.StaticDataMgr.RefreshClassicHighestScore(GameManager.m_DanceSelect.Id, curHighestScore, GameManager.m_DanceSelect.DanceType);
    }

    public override void PrePage()
    {
        base.PrePage();
    }
    #endregion
}
