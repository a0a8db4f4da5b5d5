/// <summary>
/// 节奏4个阶段
/// </summary>
public enum RhytmPointStage
{
    /// <summary>
    /// StageOther (4) marks another source rather than one of the four stages.
    /// </summary>
    StageTip = 0,  //提示阶段
    StageJudge,    //判断阶段
    StageEnd,      //结束阶段
    StageWait,     //等待结算
    StageOther     //其他来源
}
