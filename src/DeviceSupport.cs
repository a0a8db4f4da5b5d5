/// <summary>
/// 设备白名单中的能力项, "0" off and anything else on
/// </summary>
public class DeviceSupport
{
    /// <summary>
    /// 标清/高清综合项
    /// </summary>
    public string S_265;
    /// <summary>
    /// 倍速
    /// </summary>
    public string S_Speed;
}
