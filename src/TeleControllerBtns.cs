/// <summary>
/// 电视遥控器按钮
/// </summary>
public enum TeleControllerBtns
{
    /// <summary>
    /// None is 0, so the default value maps to no button.
    /// </summary>
    None,//空值
    UpArrow,//上
    DownArrow,//下
    LeftArrow,//左
    RightArrow,//右
    Escape,//逃避按钮
    Confirm,//确认按钮
}
