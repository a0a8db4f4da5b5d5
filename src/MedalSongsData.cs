/// <summary>
/// 玩过N类型且达成星级N的歌曲: raises the Great score by a percent
/// </summary>
public class MedalSongsData
{
    public int unlockProcess_songs;
    public int unlockRequire_songs;
    public float great_score_increment_percent;
    public string great_score_increment_percent_des;
}
