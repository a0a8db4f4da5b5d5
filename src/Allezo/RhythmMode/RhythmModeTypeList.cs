/*
 * Holds the rhythm point kinds, each row still as text.
 */
using System.Collections.Generic;

namespace Allezo.RhythmMode
{
    /// <summary>
    /// 本地表 RhythmModeType
    /// </summary>
    public class RhythmModeTypeList
    {
        /// <summary>
        /// Null until assigned; RhythmModeTypeClass converts each row's times to numbers.
        /// </summary>
        public List<RhythmModeType> RhythmModeType;
    }
}
