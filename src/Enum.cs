/// <summary>
/// 入口
/// </summary>
public enum EntranceType
{
    None,
    MainMenu,//无面具系统
    Dance,//舞蹈游戏
    /* 儿童模式游戏 */
    Children,//儿童模式系统
    Classic,//经典模式系统
}

/// <summary>
/// 舞蹈曲库
/// </summary>
public enum DanceLibrary
{
    None,
    Children,//儿童曲库
    Classic,//经典曲库
}

/// <summary>
/// 游戏输入类型
/// </summary>
public enum GameInputType
{
    /// <summary>
    /// None is 0, so an unset input type matches no input.
    /// </summary>
    None,//默认值
    Somatosensory,//体感联动指令
    SixAxis,//上下左右
}

public enum GameMode
{
    None,
    NormalMode,
    RhythmMode,
}

/// <summary>
/// InMenu is 0, so an unset status reads as in the menu. Loading comes last, as 6.
/// </summary>
public enum GameStatus
{
    InMenu,
    Ready,//准备好
    Playing,//游戏中
    Finished,//已完成
    Paused,//暂停
    Break,//退出
    Loading,   //游戏过度页
}
