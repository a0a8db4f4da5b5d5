using UnityEngine;

/// <summary>
/// 云参数Key
/// </summary>
public enum RemoteParamKey
{
    #region UI参数信息
    /// <summary>
    /// Numbering does not restart at regions: Notice_Maintain is 4, Switch_UseAvPro 15 and TestData
    /// 16.
    /// </summary>
    IsOpenChooseDevice,                 //是否开启选择设备页面
    IxdanexQrAddress,                     //酷碗二维码链接
    ServicesQrAddress,                  //客服微信二维码地址
    AdQrAddress,                        //广告二维码链接
    #endregion

    #region 公告
    /// <summary>
    /// Each notice key matches a switch key below by suffix, e.g. Switch_Maintain.
    /// </summary>
    Notice_Maintain,                    //维护公告
    Notice_Upgrade,                     //升级公告
    Notice_StopServer,                  //停服公告
    #endregion

    #region 功能开关
    Switch_Maintain,                    //维护开关
    Switch_Upgrade,                     //升级开关
    Switch_StopServer,                  //停服开关
    Switch_OtherChannel_VallanixPay,        //其他渠道时，是否调用教学会议支付二维码

    Switch_SpeedConfig,                 //速度配置开关
    Switch_QualityConfig,               //质量配置开关
    Switch_Ad,                          //小度广告开关
    #endregion

    Coupons_Issue,                      //小度发放40个代金券

	#region 新添加
	Switch_UseAvPro,					//是否使用AvPro播放器
    TestData,                           //测试数据
    KuwanQrAddress = IxdanexQrAddress,
    #endregion
}
