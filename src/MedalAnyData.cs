/// <summary>
/// 玩过N首歌曲: raises the OK score by a percent
/// </summary>
public class MedalAnyData
{
    public int unlockProcess_songs;
    public int unlockRequire_songs;
    public float ok_score_increment_percent;
    public string ok_score_increment_percent_des;
}
