/*
 * Holds one AR stage song with its numeric fields as ints, built either empty or from the
 * text-only RhythmDanceConfig, whose strings are copied as they stand and whose numbers are
 * converted one by one.
 */
using System;

/// <summary>
/// AR舞台舞曲
/// </summary>
public class RhythmDanceCls
{
    public string id;
    public string materialNo;
    public string materialName;
    public string singer;
    public string info;
    public string payRequired;
    public string fullMvClear;
    public string fullMvMiddle;
    public string fullMvSuper;
    public int preloadPercent;
    public int preloadPercent4K;
    public int preloadPercent6K;
    public int preloadPercent8K;
    /// <summary>
    /// Best score overall; difficultyScore1 to 4 below hold the best for each difficulty, as in
    /// RhythmDanceConfig.
    /// </summary>
    public int maxScore;
    public int difficultyScore1;
    public int difficultyScore2;
    public int difficultyScore3;
    public int difficultyScore4;
    /// <summary>
    /// 在列表中的位置
    /// </summary>
    public int ServerSortId;

    /// <summary>
    /// Empty constructor leaves every string null and every number 0.
    /// </summary>
    public RhythmDanceCls()
    {

    }

    /// <summary>
    /// Null numbers become 0; a number that is not an integer throws FormatException.
    /// </summary>
    public RhythmDanceCls(RhythmDanceConfig config)
    {
        // A null config throws NullReferenceException on this first read.
        id = config.id;
        materialNo = config.materialNo;
        materialName = config.materialName;
        singer = config.singer;
        info = config.info;
        payRequired = config.payRequired;
        fullMvClear = config.fullMvClear;
        fullMvMiddle = config.fullMvMiddle;
        fullMvSuper = config.fullMvSuper;
        // Each count is parsed as a whole number: "30" becomes 30, while "30%" or "30.0" throw.
        preloadPercent = Convert.ToInt32(config.preloadPercent);
        preloadPercent4K = Convert.ToInt32(config.preloadPercent4K);
        preloadPercent6K = Convert.ToInt32(config.preloadPercent6K);
        preloadPercent8K = Convert.ToInt32(config.preloadPercent8K);
        maxScore = Convert.ToInt32(config.maxScore);
        difficultyScore1 = Convert.ToInt32(config.difficultyScore1);
        difficultyScore2 = Convert.ToInt32(config.difficultyScore2);
        difficultyScore3 = Convert.ToInt32(config.difficultyScore3);
        difficultyScore4 = Convert.ToInt32(config.difficultyScore4);
    }
}
