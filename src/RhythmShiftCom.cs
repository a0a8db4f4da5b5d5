using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shift point: tipped on its birth point, then from the beat it moves to the target point over
/// shiftTime, and a hand must follow it in the zone. The share of that time followed gives the
/// judge (see JudgeByShare).
/// </summary>
public class RhythmShiftCom : RhythmPointCom
{
    private RhythmBirthPointCom m_Target;
    private float m_ShiftTime;
    private float m_FollowTime;
    private float m_LastTime;

    public void OpenIt(int userId, int areaId, RhythmBirthPointCom birth, RhythmBirthPointCom target, List<RhythmHandCom> hands, ObjMemoryPools pool)
    {
        m_Target = target;
        Open(userId, areaId, birth, hands, pool);
    }

    public void ShowRhythmPoint(float appearTime, float tipTime, float shiftTime)
    {
        m_ShiftTime = shiftTime;
        m_FollowTime = 0;
        StartTip(appearTime, tipTime);
    }

    protected override void OnJudgeBegin()
    {
        m_LastTime = BeatTime;
    }

    protected override void OnJudgeUpdate(float now)
    {
        float end = BeatTime + m_ShiftTime;
        float clamped = Mathf.Min(now, end);
        if (b_HandIn && clamped > m_LastTime)
        {
            m_FollowTime += clamped - m_LastTime;
        }
        m_LastTime = System.Math.Max(m_LastTime, clamped);
        float progress = m_ShiftTime > 0 ? Mathf.Clamp01((now - BeatTime) / m_ShiftTime) : 1f;
        transform.position = Vector3.Lerp(m_Birth.transform.position, m_Target.transform.position, progress);
        if (now >= end)
        {
            float share = m_ShiftTime > 0 ? m_FollowTime / m_ShiftTime : (b_HandIn ? 1f : 0f);
            Judge(JudgeByShare(share));
        }
    }
}
