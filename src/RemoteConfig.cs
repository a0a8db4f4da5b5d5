/// <summary>
/// 远程配置（config.json），由 GlobalGameConfig.ParseConfig 填写；缺项保持默认值
/// </summary>
public class RemoteConfig
{
    #region 升级配置
    public string updatePlayerList;   //定向升级的玩家 id 或设备列表
    public string welteniaWhiteList;  //weltenia 渠道白名单
    public int updateNum;             //定向升级批次号
    public string updateChannel;      //需要升级的渠道
    public string oldestVersion;      //最低可用版本
    public string lastestVersion;     //最新版本
    #endregion

    public bool isCameraBlackList;    //本机型是否在摄像头黑名单
    public bool isUvcBlackList;       //本机型是否在 UVC 黑名单
    public bool isCloseLogOutput;     //是否关闭日志输出
    public bool isStopServer;         //是否停服
    public int giveVipday;            //停服赠送的会员天数
}
