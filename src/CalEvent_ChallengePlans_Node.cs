/// <summary>
/// 一个卡路里挑战计划
/// </summary>
public class CalEvent_ChallengePlans_Node
{
    /// <summary>
    /// "easy_train" or "challenge_train"
    /// </summary>
    public string challengeFlag;
    public string challengeName;
    public string intro;
    /// <summary>
    /// 每天目标(千卡)
    /// </summary>
    public int reachRequire;
    public int WeeklyCalorieCoin;
}
