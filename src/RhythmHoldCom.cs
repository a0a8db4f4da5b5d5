using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hold point: from the beat on, a hand must stay in the zone for holdTime. The share of that
/// time it stayed gives the judge (see JudgeByShare); the fill shows the time held.
/// </summary>
public class RhythmHoldCom : RhythmPointCom
{
    public UISprite m_HoldFill;

    private float m_HoldTime;
    private float m_HeldTime;
    private float m_LastTime;

    public void OpenIt(int userId, int areaId, RhythmBirthPointCom birth, List<RhythmHandCom> hands, ObjMemoryPools pool)
    {
        Open(userId, areaId, birth, hands, pool);
    }

    public void ShowRhythmPoint(float appearTime, float tipTime, float holdTime)
    {
        m_HoldTime = holdTime;
        m_HeldTime = 0;
        SetFill(0);
        StartTip(appearTime, tipTime);
    }

    protected override void OnJudgeBegin()
    {
        m_LastTime = BeatTime;
    }

    protected override void OnJudgeUpdate(float now)
    {
        float end = BeatTime + m_HoldTime;
        float step = Mathf.Min(now, end) - m_LastTime;
        if (b_HandIn && step > 0)
        {
            m_HeldTime += step;
        }
        m_LastTime = System.Math.Max(m_LastTime, Mathf.Min(now, end));
        float share = m_HoldTime > 0 ? m_HeldTime / m_HoldTime : (b_HandIn ? 1f : 0f);
        SetFill(share);
        if (now >= end)
        {
            Judge(JudgeByShare(share));
        }
    }

    private void SetFill(float value)
    {
        if (m_HoldFill != null)
        {
            m_HoldFill.fillAmount = Mathf.Clamp01(value);
        }
    }
}
