/*
 * One rhythm point with its times as floats and ids as ints, converted from the text
 * RhythmModeData; the empty constructor leaves every field at its default.
 */
using System;
using System.Globalization;

/// <summary>
/// 一个节奏点
/// </summary>
public class RhythmModeDataCls
{
    public string type;
    public float appearTime;
    public int bornPoint;
    public int targetPoint;
    public int slideDir;
    public float holdTime;
    public float shiftTime;

    public RhythmModeDataCls()
    {

    }

    /// <summary>
    /// Null numbers become 0; a text that is not a number throws FormatException.
    /// </summary>
    public RhythmModeDataCls(RhythmModeData data)
    {
        type = data.type;
        // Invariant culture makes "1.5" read as 1.5 seconds on any device locale, while the int
        // fields use the current culture.
        appearTime = Convert.ToSingle(data.appearTime, CultureInfo.InvariantCulture);
        bornPoint = Convert.ToInt32(data.bornPoint);
        targetPoint = Convert.ToInt32(data.targetPoint);
        slideDir = Convert.ToInt32(data.slideDir);
        holdTime = Convert.ToSingle(data.holdTime, CultureInfo.InvariantCulture);
        shiftTime = Convert.ToSingle(data.shiftTime, CultureInfo.InvariantCulture);
    }
}
