/// <summary>
/// 一项奖励
/// </summary>
public class GetCalJLNode
{
    public string rewardName;
    public int rewardCount;
}
