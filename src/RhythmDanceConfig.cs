/// <summary>
/// AR舞台舞曲服务端信息. Every field is text as the server sends it; RhythmDanceCls converts them.
/// </summary>
public class RhythmDanceConfig
{
    public string id;
    public string materialNo;
    public string materialName;
    public string singer;
    /// <summary>
    /// 资源名: the cover is "cover_" + info
    /// </summary>
    public string info;
    /// <summary>
    /// "1" 需要会员
    /// </summary>
    public string payRequired;
    public string fullMvClear;
    public string fullMvMiddle;
    public string fullMvSuper;
    /// <summary>
    /// 视频预加载百分比
    /// </summary>
    public string preloadPercent;
    public string preloadPercent4K;
    public string preloadPercent6K;
    public string preloadPercent8K;
    /// <summary>
    /// 最高分, overall and for difficulty 1 to 4
    /// </summary>
    public string maxScore;
    public string difficultyScore1;
    public string difficultyScore2;
    public string difficultyScore3;
    public string difficultyScore4;
}
