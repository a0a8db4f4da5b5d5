using System;
using System.Globalization;

namespace Allezo.RhythmMode
{
    /// <summary>
    /// 一种节奏点
    /// </summary>
    public class RhythmModeTypeClass
    {
        public float tipTime;
        public float judgeTime;
        public string prefabName;

        public RhythmModeTypeClass()
        {

        }

        /// <summary>
        /// Null times become 0; a text that is not a number throws FormatException.
        /// </summary>
        public RhythmModeTypeClass(RhythmModeType type)
        {
            tipTime = Convert.ToSingle(type.tipTime, CultureInfo.InvariantCulture);
            judgeTime = Convert.ToSingle(type.judgeTime, CultureInfo.InvariantCulture);
            prefabName = type.prefabName;
        }
    }
}
