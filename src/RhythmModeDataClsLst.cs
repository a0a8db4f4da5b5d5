using System.Collections.Generic;

public class RhythmModeDataClsLst
{
    public List<RhythmModeDataCls> RhythmModeDataCls;

    /// <summary>
    /// Builds a new list every time, in the source order. A null source list makes the foreach throw.
    /// </summary>
    public RhythmModeDataClsLst(List<RhythmModeData> lst)
    {
        RhythmModeDataCls = new List<global::RhythmModeDataCls>();
        foreach (RhythmModeData item in lst)
        {
            RhythmModeDataCls.Add(new global::RhythmModeDataCls(item));
        }
    }
}
