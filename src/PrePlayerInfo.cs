/// <summary>
/// 排名列表中的一个玩家
/// </summary>
public class PrePlayerInfo
{
    public string nickname;
    public string icon;
    /// <summary>
    /// Best score is held as text, exactly as handed to the constructor; no number parsing happens
    /// here.
    /// </summary>
    public string maxScore;

    public PrePlayerInfo()
    {
    }

    public PrePlayerInfo(string nickname, string icon, string maxScore)
    {
        this.nickname = nickname;
        this.icon = icon;
        this.maxScore = maxScore;
    }
}
