/// <summary>
/// 本周与下周选择的卡路里计划; an empty next-week choice means none is chosen yet
/// </summary>
public class CalEvent_ChallengeSet
{
    public string caloriePlanChoice;
    public string caloriePlanChoiceNextWeek;
}
