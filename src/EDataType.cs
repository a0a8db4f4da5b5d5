/// <summary>
/// 取哪份游戏数据: the areaId that GameDataMgr.GetData keys its statistics by.
/// Kept as int constants because GetData takes the area id as an int.
/// </summary>
public static class EDataType
{
    /// <summary>
    /// the first area's dance statistics
    /// </summary>
    public const int MenuDance = 0;
}
