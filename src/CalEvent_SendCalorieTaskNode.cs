/// <summary>
/// 一个卡路里任务
/// </summary>
public class CalEvent_SendCalorieTaskNode
{
    public int id;
    public string datePeriod;
    /// <summary>
    /// "specified_week" for the weekly tasks, anything else for the daily ones
    /// </summary>
    public string periodType;
    public string intro;
    public string taskPic;
    public int calorieCoin;
    public int scoreMultiple;
    /// <summary>
    /// 0 ... 100
    /// </summary>
    public int reachPercent;
    /// <summary>
    /// "0" 未达成, "1" 已达成可领取, "2" 已领取
    /// </summary>
    public string reachStatus;
}
