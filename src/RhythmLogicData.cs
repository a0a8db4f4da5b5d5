using System.Collections.Generic;

/// <summary>
/// 一个难度的节奏点数据, in order of appearTime
/// </summary>
public class RhythmLogicData
{
    public List<RhythmModeData> RhythmModeData;
}
