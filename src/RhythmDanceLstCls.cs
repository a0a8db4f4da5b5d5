/*
 * Converts server song entries into RhythmDanceCls objects, keeping their order; a null list
 * throws.
 */
using System.Collections.Generic;

public class RhythmDanceLstCls
{
    public List<RhythmDanceCls> RhythmDanceCls;

    public RhythmDanceLstCls(List<RhythmDanceConfig> lst)
    {
        // global:: picks the type, since the field has the same name.
        RhythmDanceCls = new List<global::RhythmDanceCls>();
        foreach (RhythmDanceConfig item in lst)
        {
            RhythmDanceCls.Add(new global::RhythmDanceCls(item));
        }
    }
}
