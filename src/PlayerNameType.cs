/// <summary>
/// 双人模式的玩家，值为 GameDataMgr 里按区域记分用的 areaId。
/// Kept as int constants because the score calls take the area id as an int.
/// </summary>
public static class PlayerNameType
{
    public const int Player1 = 0;
    public const int Player2 = 1;
}
