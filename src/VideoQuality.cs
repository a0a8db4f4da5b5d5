/// <summary>
/// 视频质量等级(serverserveraiTogame原始定义)
/// </summary>
public enum VideoQuality
{
    Best,//流畅
    Normal,//均衡
    Fast,//清晰
    /// <summary>
    /// Common jumps to 101, so no member has a value from 3 to 100.
    /// </summary>
    Common = 101,   //普通
}
