using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Common part of the rhythm points (tap, hold, slide, shift). A point is taken from its pool and
/// opened on a birth point, then runs on the video time: the tip stage from appearTime for tipTime
/// (the tip ring closes in), the judge stage after it, then the judge goes to
/// InterlockingMgr.AddJudge for the point's player and the point goes back to its pool.
/// </summary>
public abstract class RhythmPointCom : MonoBehaviour
{
    /// <summary>
    /// Hit zone: reports the player's hands entering and leaving it.
    /// </summary>
    public CollierCKCom m_Collier;
    /// <summary>
    /// Ring that closes in on the point during the tip stage.
    /// </summary>
    public GameObject m_TipRing;

    protected int m_UserId;
    protected int m_AreaId;
    protected RhythmBirthPointCom m_Birth;
    protected List<RhythmHandCom> m_Hands;
    protected ObjMemoryPools m_Pool;

    protected float m_AppearTime;
    protected float m_TipTime;
    protected RhytmPointStage m_Stage = RhytmPointStage.StageWait;

    protected bool b_HandIn;
    protected RhythmHandCom m_InHand;

    /// <summary>
    /// Seconds the judge effect stays.
    /// </summary>
    const float JudgeEffTime = 0.5f;

    /// <summary>
    /// The moment the point should be hit: the end of the tip stage.
    /// </summary>
    protected float BeatTime
    {
        get { return m_AppearTime + m_TipTime; }
    }

    protected static float CurTime
    {
        get { return (float)InterlockingMgr.Ins.VideoMgr.Time; }
    }

    protected void Open(int userId, int areaId, RhythmBirthPointCom birth, List<RhythmHandCom> hands, ObjMemoryPools pool)
    {
        m_UserId = userId;
        m_AreaId = areaId;
        m_Birth = birth;
        m_Hands = hands;
        m_Pool = pool;
        b_HandIn = false;
        m_InHand = null;
        m_Stage = RhytmPointStage.StageWait;
        transform.position = birth.transform.position;
        m_Collier.SetEnterEvent(OnHandEnter, true);
        m_Collier.SetExitEvent(OnHandExit, true);
        m_Collier.SetDistanceCkMode(hands);
    }

    protected void StartTip(float appearTime, float tipTime)
    {
        m_AppearTime = appearTime;
        m_TipTime = tipTime;
        m_Stage = RhytmPointStage.StageTip;
        if (m_TipRing != null)
        {
            m_TipRing.SetActive(true);
        }
        UpdateTipRing(CurTime);
    }

    private void OnHandEnter(RhythmHandCom hand)
    {
        if (hand == null || !hand.IsValid)
        {
            return;
        }
        b_HandIn = true;
        m_InHand = hand;
        OnHandIn(hand);
    }

    private void OnHandExit(RhythmHandCom hand)
    {
        if (hand == m_InHand)
        {
            b_HandIn = false;
        }
    }

    /// <summary>
    /// Runs on the video time, so a paused game freezes the point.
    /// </summary>
    void Update()
    {
        if (m_Stage != RhytmPointStage.StageTip && m_Stage != RhytmPointStage.StageJudge)
        {
            return;
        }
        if (InterlockingMgr.Ins == null || InterlockingMgr.Ins.VideoMgr == null)
        {
            return;
        }
        float now = CurTime;
        // A hand that was hidden (player lost) no longer counts as in the zone.
        if (b_HandIn && (m_InHand == null || !m_InHand.IsValid))
        {
            b_HandIn = false;
        }
        if (m_Stage == RhytmPointStage.StageTip)
        {
            UpdateTipRing(now);
            if (now < BeatTime)
            {
                return;
            }
            m_Stage = RhytmPointStage.StageJudge;
            if (m_TipRing != null)
            {
                m_TipRing.SetActive(false);
            }
            OnJudgeBegin();
        }
        if (m_Stage == RhytmPointStage.StageJudge)
        {
            OnJudgeUpdate(now);
        }
    }

    /// <summary>
    /// The ring starts at twice the point's size and closes to it at the beat.
    /// </summary>
    private void UpdateTipRing(float now)
    {
        if (m_TipRing == null)
        {
            return;
        }
        float progress = m_TipTime > 0 ? Mathf.Clamp01((now - m_AppearTime) / m_TipTime) : 1f;
        m_TipRing.transform.localScale = Vector3.one * (2f - progress);
    }

    protected virtual void OnHandIn(RhythmHandCom hand)
    {
    }

    protected virtual void OnJudgeBegin()
    {
    }

    protected abstract void OnJudgeUpdate(float now);

    /// <summary>
    /// Scores the point for its player, shows the judge effect on the birth point (none for a
    /// miss) and returns the point to its pool.
    /// </summary>
    protected void Judge(ConstGame.GameJudge judge)
    {
        m_Stage = RhytmPointStage.StageEnd;
        InterlockingMgr.AddJudge(m_AreaId, judge);
        if (judge != ConstGame.GameJudge.PoorJudge && m_Birth != null)
        {
            ItemRhythmJudgeEff.Show(judge, m_Birth.gameObject, JudgeEffTime);
        }
        Recycle();
    }

    /// <summary>
    /// Judge from the share of the judge time the hand stayed in the zone (hold and shift).
    /// </summary>
    protected static ConstGame.GameJudge JudgeByShare(float share)
    {
        if (share >= 0.8f)
        {
            return ConstGame.GameJudge.Perfect;
        }
        if (share >= 0.4f)
        {
            return ConstGame.GameJudge.Good;
        }
        return ConstGame.GameJudge.PoorJudge;
    }

    private void Recycle()
    {
        m_Stage = RhytmPointStage.StageWait;
        m_Collier.b_setMode = false;
        m_Collier.SetEnterEvent(null, true);
        m_Collier.SetExitEvent(null, true);
        b_HandIn = false;
        m_InHand = null;
        if (m_Pool != null)
        {
            m_Pool.SetObj(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
