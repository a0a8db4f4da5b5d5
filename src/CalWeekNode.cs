/// <summary>
/// 一天的卡路里
/// </summary>
public class CalWeekNode
{
    public int calorie;
    public bool isToday;
}
