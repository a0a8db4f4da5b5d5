using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slide point: a hand that came into the zone must move on in the slide direction (0 up,
/// 1 right, 2 down, 3 left) by the zone's radius within the judge time: Perfect in its first half,
/// Good in its second, a miss after it. The arrow shows the direction.
/// </summary>
public class RhythmSlideCom : RhythmPointCom
{
    public Transform m_Arrow;

    private float m_JudgeTime;
    private int m_SlideDir;
    private Vector3 m_StartPos;

    public void OpenIt(int userId, int areaId, RhythmBirthPointCom birth, List<RhythmHandCom> hands, ObjMemoryPools pool)
    {
        Open(userId, areaId, birth, hands, pool);
    }

    public void ShowRhythmPoint(float appearTime, float tipTime, float judgeTime, int slideDir)
    {
        m_JudgeTime = judgeTime;
        m_SlideDir = slideDir;
        if (m_Arrow != null)
        {
            // The arrow art points up; each direction step turns it a quarter clockwise.
            m_Arrow.localRotation = Quaternion.Euler(0, 0, -90f * slideDir);
        }
        StartTip(appearTime, tipTime);
    }

    protected override void OnHandIn(RhythmHandCom hand)
    {
        m_StartPos = hand.transform.position;
    }

    protected override void OnJudgeUpdate(float now)
    {
        float passed = now - BeatTime;
        if (m_InHand != null && m_InHand.IsValid)
        {
            float radius = (m_Collier.m_CkFlag.position - m_Collier.transform.position).magnitude;
            Vector3 moved = m_InHand.transform.position - m_StartPos;
            if (Vector3.Dot(moved, RhythmBirthPointCom.DirVector(m_SlideDir)) >= radius)
            {
                Judge(passed <= m_JudgeTime * 0.5f ? ConstGame.GameJudge.Perfect : ConstGame.GameJudge.Good);
                return;
            }
        }
        if (passed >= m_JudgeTime)
        {
            Judge(ConstGame.GameJudge.PoorJudge);
        }
    }
}
