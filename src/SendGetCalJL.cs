/// <summary>
/// 领取卡路里任务奖励的请求
/// </summary>
public class SendGetCalJL
{
    public int taskId;
    public string datePeriod;
}
