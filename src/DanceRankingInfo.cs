using System.Collections.Generic;

/// <summary>
/// 玩家在一首舞曲上的排名
/// </summary>
public class DanceRankingInfo
{
    public string materialId;
    public int rank;
    /// <summary>
    /// 0: not played yet
    /// </summary>
    public int score;
    /// <summary>
    /// 上一名的分数
    /// </summary>
    public int preScore;
    /// <summary>
    /// 0 ... 1
    /// </summary>
    public float exceededPlayersPercent;
    public int totalPlayers;
    /// <summary>
    /// 排在前面的玩家
    /// </summary>
    public List<PrePlayerInfo> leadList = new List<PrePlayerInfo>();
}
