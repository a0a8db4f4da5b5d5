using System.Collections.Generic;

/// <summary>
/// 领取卡路里任务奖励的回复: the rewards got and the coin total after them
/// </summary>
public class RecvGetCalJLList
{
    public int count;
    public int calorieCoin;
    public List<GetCalJLNode> GetCalJLNode;
}
