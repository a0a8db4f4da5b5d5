/// <summary>
/// Message ids take implicit values starting at 0 and are grouped by prefix: Device, UI, User, AR
/// and Menu.
/// </summary>
public enum MessageId
{
    Device_AppConnectState,
    Device_CameraConnectState,
    Device_ServerCrash,
    Device_CameraWidthChanged,
    Device_CameraHeightChanged,
    Device_CameraRotationChanged,

    UI_StartPreview,
    UI_AVProIsPlaying,
    UI_ConfigQualityIndex,

    User_PaySuccess,

    User_AccountHasLogined,     //用户账号已经登陆
    User_AccountHasBeenFrozen,  //用户账户已被冻结

    // AR
    AR_LoadBgmFinish,           //AR音乐加载完成

    /// <summary>
    /// Its value is 13, so inserting a member anywhere above it renumbers this id.
    /// </summary>
    Menu_AllNoticeFinish,     //菜单全部公告加载完成
}
