using System.Collections.Generic;

namespace Allezo.RhythmMode
{
    /// <summary>
    /// 本地表 RhythmModePoint / RhythmModePointDuos
    /// </summary>
    public class RhythmModePointList
    {
        public List<RhythmModePoint> RhythmModePoint;
    }
}
