/// <summary>
/// 一个节奏点, as text; RhythmModeDataCls converts it.
/// </summary>
public class RhythmModeData
{
    /// <summary>
    /// 节奏点类型, a key of the RhythmModeType table
    /// </summary>
    public string type;
    /// <summary>
    /// 出现时间(秒, video time)
    /// </summary>
    public string appearTime;
    /// <summary>
    /// 出生点 id
    /// </summary>
    public string bornPoint;
    /// <summary>
    /// 目标点 id, negative when the point has no target
    /// </summary>
    public string targetPoint;
    public string slideDir;
    public string holdTime;
    public string shiftTime;
}
