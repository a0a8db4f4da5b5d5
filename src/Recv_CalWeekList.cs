using System.Collections.Generic;

/// <summary>
/// 本周每日卡路里列表, one node per day of the week
/// </summary>
public class Recv_CalWeekList
{
    public List<CalWeekNode> CalWeekNodeList;
}
