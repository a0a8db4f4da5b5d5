/// <summary>
/// 设备类型
/// </summary>
public enum DeviceType
{
    /// <summary>
    /// -1 marks unset, so Mobile is 0 and TvCamera is 1.
    /// </summary>
    None = -1,//默认值
    Mobile, //手机端
    TvCamera,//电视摄像头
    WatchMode,//手表
    YDMode,//YD模式
    Normal,
    PC,
    Pro,
    IxdanexMode,
    KWHelloStudio,
}
