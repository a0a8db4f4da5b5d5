/// <summary>
/// 会员状态
/// </summary>
public class Recv_GetVipPayResult
{
    /// <summary>
    /// "1" 会员
    /// </summary>
    public string status;
    public string level;
    /// <summary>
    /// date only, e.g. "2024-01-31"
    /// </summary>
    public string endTime;
    public int leftDays;
    public int materialNum;
}
