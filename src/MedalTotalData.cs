/// <summary>
/// 单日完成多人游戏的次数: raises the couple dance total by a percent
/// </summary>
public class MedalTotalData
{
    public int unlockProcess_count;
    public int unlockRequire_count;
    public float couple_dance_total_score_addition;
    public string couple_dance_total_score_addition_des;
}
