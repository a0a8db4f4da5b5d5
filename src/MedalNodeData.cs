/// <summary>
/// 一枚勋章. unlockType tells which of the *_data parts is filled:
/// "any_dance_played" any_data, "calorie_challenge_continous_days" calorie_data,
/// "specified_type_acquire_star3_songs" songs_data, "specified_dance_acquire_star" star_data,
/// "total_couple_dance_count" total_data.
/// </summary>
public class MedalNodeData
{
    public string medalName;
    public string unlockType;
    public string unlockRequireIntro;
    /// <summary>
    /// 1 已解锁
    /// </summary>
    public int unlockStatus;
    /// <summary>
    /// "date time", e.g. "2024-01-31 12:00:00"
    /// </summary>
    public string createTime;
    public int UserLevel;
    /// <summary>
    /// 0 ... 1
    /// </summary>
    public float upgradePercent;
    /// <summary>
    /// "icon,back"
    /// </summary>
    public string resourceName;
    /// <summary>
    /// "prefix:effect1,effect2"
    /// </summary>
    public string specialResource;
    public MedalAnyData any_data;
    public MedalCalorieData calorie_data;
    public MedalSongsData songs_data;
    public MedalStarData star_data;
    public MedalTotalData total_data;
}
