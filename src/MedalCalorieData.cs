/// <summary>
/// 连续达成卡路里目标N日: raises the Good score by a percent
/// </summary>
public class MedalCalorieData
{
    public int unlockProcess_days;
    public int unlockRequire_days;
    public float good_score_increment_percent;
    public string good_score_increment_percent_des;
}
