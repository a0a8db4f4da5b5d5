/// <summary>
/// 玩家区域编号，即 GameDataMgr 里按区域记分用的 areaId（0 为第一区域）。
/// Kept as int constants because the score calls take the area id as an int.
/// </summary>
public static class EPlayerArea
{
    public const int FIRST = 0;
    public const int SECOND = 1;
}
