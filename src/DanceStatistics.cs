/*
 * Keeps one play area's running score, star rating, per-judgement hit counts and combo streaks.
 * Each scored hit goes through AddScore, which adds the points, works out stars from the capped
 * score, counts the judgement, records the current streaks into the best ones and then extends or
 * resets the streaks. The score read back is capped by the manager's maximum score limit, while
 * the raw total keeps growing.
 */
using static ConstGame;
using UnityEngine;

public class DanceStatistics
{
    public int m_MainSub;   //主角打仔
    public int m_AreaId;   //位置
    /// <summary>
    /// Raw, uncapped total; AddScore adds to it directly, and only the m_Score getter applies the
    /// cap.
    /// </summary>
    int mScore;       //分数
    public int m_totalTimes;    //总次数
    public int m_FrequencyPerfect;  //Perfect
    public int m_FrequencyGreat;    //Great
    public int m_FrequencyGood;
    public int m_FrequencyOK;
    public int m_FrequencyMiss; //miss
    /// <summary>
    /// Counts any run of non-Miss hits, while the Great streak counts Great or Perfect hits and the
    /// Perfect streak counts Perfect hits only.
    /// </summary>
    public int m_ContinuityAdd; //当前连击
    public int m_ContinuityPerfect; //当前连击perfect
    public int m_ContinuityGreat;   //当前连击great
    /// <summary>
    /// Best streaks are recorded from the current streak before it changes, so they trail by one
    /// hit: after five Perfects in a row m_MaxAdd is 4 and m_ContinuityAdd is 5.
    /// </summary>
    public int m_MaxAdd;    //最大连击
    public int m_MaxPerfect;    //最大连击perfect
    public int m_MaxGreat;  //最大连击great
    public int m_Stars; //星星
    /// <summary>
    /// m_Stars and m_MainSub are not set here and keep the int default of 0.
    /// </summary>
    public DanceStatistics(int id)
    {
        m_AreaId = id;
        m_Score = 0;
        m_totalTimes = 0;   //次数归0
        m_FrequencyPerfect = 0; //Perfect
        m_FrequencyGreat = 0;  //Great
        m_FrequencyMiss = 0;    //miss
        m_FrequencyGood = 0;
        m_FrequencyOK = 0;
        m_ContinuityAdd = 0;    //连击归0
        m_ContinuityGreat = 0;  //连击Great
        m_ContinuityPerfect = 0;    //连击Perfect
        m_MaxAdd = 0;   //连击归0
        m_MaxGreat = 0;  //连击Great
        m_MaxPerfect = 0;    //连击Perfect
    }

    /// <summary>
    /// Reads min(limit, raw), so a score past the limit reads as the limit; the setter stores the
    /// value uncapped.
    /// </summary>
    public int m_Score
    {
        get { return Mathf.Min(GameManager.Ins.GetMaxScoreLMT(), mScore); }
        set { mScore = value; }
    }

    public void AddScore(int id, int _score, GameJudge judge)  //计算分数
    {
        m_totalTimes++;     //计算总次数
        mScore += _score;   //计算分数
        // Checked from five stars down with strict greater-than, so a score exactly equal to a
        // tier's limit earns the tier below it; stars use the capped score after this hit is
        // added.
        m_Stars = m_Score > GameManager.Ins.GetStarScoreLMT(5) ? 5 :
                  m_Score > GameManager.Ins.GetStarScoreLMT(4) ? 4 :
                  m_Score > GameManager.Ins.GetStarScoreLMT(3) ? 3 :
                  m_Score > GameManager.Ins.GetStarScoreLMT(2) ? 2 :
                  m_Score > GameManager.Ins.GetStarScoreLMT(1) ? 1 : 0;
        // The total and score above are already updated, so a judge value outside these cases
        // still counts toward them.
        switch (judge)
        {
            case GameJudge.Miss:
                {
                    m_FrequencyMiss++;
                    // A Miss records the best streaks and then resets all three streaks to zero.
                    if (m_MaxAdd < m_ContinuityAdd) //最大连击
                        m_MaxAdd = m_ContinuityAdd;
                    if (m_MaxGreat < m_ContinuityGreat)
                        m_MaxGreat = m_ContinuityGreat;
                    if (m_MaxPerfect < m_ContinuityPerfect)
                        m_MaxPerfect = m_ContinuityPerfect;
                    m_ContinuityAdd = 0;
                    m_ContinuityGreat = 0;
                    m_ContinuityPerfect = 0;
                }
                break;
            case GameJudge.OK:
                {
                    m_FrequencyOK++;
                    if (m_MaxAdd < m_ContinuityAdd) //最大连击
                        m_MaxAdd = m_ContinuityAdd;
                    if (m_MaxGreat < m_ContinuityGreat)
                        m_MaxGreat = m_ContinuityGreat;
                    if (m_MaxPerfect < m_ContinuityPerfect)
                        m_MaxPerfect = m_ContinuityPerfect;
                    // OK and Good keep the overall combo going but break the Great and Perfect
                    // streaks.
                    m_ContinuityAdd++;
                    m_ContinuityGreat = 0;
                    m_ContinuityPerfect = 0;
                }
                break;
            case GameJudge.Good:
                {
                    m_FrequencyGood++;
                    if (m_MaxAdd < m_ContinuityAdd) //最大连击
                        m_MaxAdd = m_ContinuityAdd;
                    if (m_MaxGreat < m_ContinuityGreat)
                        m_MaxGreat = m_ContinuityGreat;
                    if (m_MaxPerfect < m_ContinuityPerfect)
                        m_MaxPerfect = m_ContinuityPerfect;
                    m_ContinuityAdd++;
                    m_ContinuityGreat = 0;
                    m_ContinuityPerfect = 0;
                }
                break;
            case GameJudge.Great:
                {
                    m_FrequencyGreat++;
                    if (m_MaxAdd < m_ContinuityAdd) //最大连击
                        m_MaxAdd = m_ContinuityAdd;
                    if (m_MaxGreat < m_ContinuityGreat)
                        m_MaxGreat = m_ContinuityGreat;
                    if (m_MaxPerfect < m_ContinuityPerfect)
                        m_MaxPerfect = m_ContinuityPerfect;
                    m_ContinuityAdd++;
                    // Great extends the overall and Great streaks and breaks the Perfect streak.
                    m_ContinuityGreat++;
                    m_ContinuityPerfect = 0;
                }
                break;
            case GameJudge.Perfect:
                {
                    m_FrequencyPerfect++;
                    if (m_MaxAdd < m_ContinuityAdd) //最大连击
                        m_MaxAdd = m_ContinuityAdd;
                    if (m_MaxGreat < m_ContinuityGreat)
                        m_MaxGreat = m_ContinuityGreat;
                    if (m_MaxPerfect < m_ContinuityPerfect)
                        m_MaxPerfect = m_ContinuityPerfect;
                    m_ContinuityAdd++;
                    m_ContinuityGreat++;
                    // Only a Perfect extends all three streaks.
                    m_ContinuityPerfect++;
                }
                break;
        }
    }
}
