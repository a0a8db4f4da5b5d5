/// <summary>
/// 截图类型
/// </summary>
public enum ScreenshootType
{
    ScreenshootMain = 0,
    ScreenshootSub = 1,
    ScreenshootOtherOne = 2,
    ScreenshootOtherTwo = 3,
    ScreenshootOtherThree = 4,
    ScreenshootOtherFour = 5,
    /// <summary>
    /// ScreenshootCount gets implicit value 6, the number of members listed before it.
    /// </summary>
    ScreenshootCount
}
