using System;
using System.Globalization;

namespace Allezo.RhythmMode
{
    /// <summary>
    /// 一个出生点
    /// </summary>
    public class RhythmModePointClass
    {
        public int id;
        public float posX;
        public float posY;
        public int tipDir;

        public RhythmModePointClass()
        {

        }

        /// <summary>
        /// Null numbers become 0; a text that is not a number throws FormatException.
        /// </summary>
        public RhythmModePointClass(RhythmModePoint point)
        {
            id = Convert.ToInt32(point.id);
            posX = Convert.ToSingle(point.posX, CultureInfo.InvariantCulture);
            posY = Convert.ToSingle(point.posY, CultureInfo.InvariantCulture);
            tipDir = Convert.ToInt32(point.tipDir);
        }
    }
}
