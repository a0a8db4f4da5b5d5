/// <summary>
/// 设置下周卡路里计划的请求 ("easy_train" or "challenge_train")
/// </summary>
public class CalSet
{
    public string caloriePlanChoiceNextWeek;
}
