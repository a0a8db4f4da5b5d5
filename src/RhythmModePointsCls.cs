using System.Collections.Generic;
using Allezo.RhythmMode;

/// <summary>
/// 节奏点位置(出生点)列表
/// </summary>
public class RhythmModePointsCls
{
    public List<RhythmModePointClass> RhythmModePointClass;

    /// <summary>
    /// Builds a new list every time, in the table order. A null source list makes the foreach throw.
    /// </summary>
    public RhythmModePointsCls(List<RhythmModePoint> lst)
    {
        RhythmModePointClass = new List<Allezo.RhythmMode.RhythmModePointClass>();
        foreach (RhythmModePoint item in lst)
        {
            RhythmModePointClass.Add(new Allezo.RhythmMode.RhythmModePointClass(item));
        }
    }
}
