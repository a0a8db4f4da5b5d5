using System.Collections.Generic;

/// <summary>
/// Tap point: a hand in the zone during the judge time scores Perfect in its first half and Good
/// in its second; no hand by its end is a miss.
/// </summary>
public class RhythmTapCom : RhythmPointCom
{
    private float m_JudgeTime;

    public void OpenIt(int userId, int areaId, RhythmBirthPointCom birth, List<RhythmHandCom> hands, ObjMemoryPools pool)
    {
        Open(userId, areaId, birth, hands, pool);
    }

    public void ShowRhythmPoint(float appearTime, float tipTime, float judgeTime)
    {
        m_JudgeTime = judgeTime;
        StartTip(appearTime, tipTime);
    }

    protected override void OnJudgeUpdate(float now)
    {
        float passed = now - BeatTime;
        if (b_HandIn)
        {
            Judge(passed <= m_JudgeTime * 0.5f ? ConstGame.GameJudge.Perfect : ConstGame.GameJudge.Good);
        }
        else if (passed >= m_JudgeTime)
        {
            Judge(ConstGame.GameJudge.PoorJudge);
        }
    }
}
