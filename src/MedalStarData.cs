/// <summary>
/// 玩过某歌曲N次，且某次达成N星: raises the Perfect score by a percent
/// </summary>
public class MedalStarData
{
    public int unlockProcess_songs;
    public int unlockRequire_songs;
    public float perfect_score_increment_percent;
    public string perfect_score_increment_percent_des;
}
