/// <summary>
/// IMI区域状态
/// </summary>
public enum ImiAreaStatus
{
    /// <summary>
    /// None (0) means no status, which is different from Normal (1).
    /// </summary>
    None,//无
    Normal,//正常区域
    TooClose,//太近
    TooFar,//太远
    TooLeft,//极左
    TooRight,//极右
    HeadLoss,//头丢失
    FootLoss//脚丢失
}
