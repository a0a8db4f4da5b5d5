/// <summary>
/// VIP levels, where None shares the value 0 with Level_0, and UI modes explicitly numbered 0 to 5.
/// </summary>
public enum VipType
{
    Level_0,
    Level_1,//会议模式
    None = Level_0,
}

/// <summary>
/// UI模式，当前头像管理器已选择模式
/// </summary>
public enum WorldDanceUiModel
{
    MatchUI = 0,
    MatchSelectUI = 1,
    TrainUI = 2,
    TrainFristUI = 3,
    TrainSelectUI = 4,
    ErrorUI = 5,
}
