using UnityEngine;

/// <summary>
/// 子平台类型
/// </summary>
public enum SubChannel
{
    /// <summary>
    /// None is 0 and the rest are numbered implicitly, e.g. hj is 16. This huawei is separate from
    /// PlatformType.huawei.
    /// </summary>
    None,
    XiaoDu,//小度微信电视版
    Sharp,//夏普 
    haier,//相对独立的平台，海尔
    huawei,//相对独立的平台，华为

    wukong,//相对独立的平台,悟空
    sony,//相对独立的平台,索尼
    gartatia_wf, //相对独立的平台，当贝-微蜂
    mobaihe, //相对独立的平台,摩拜合平台
    xiaopai,//相对独立的平台,小派
    xiaopai_update,//相对独立的平台,小派(外网sdk)
    gartatia_pptv, //相对独立的平台，当贝-pp体育 
    gartatia_dsj,//相对独立的平台，当贝-小米三方海外渠道 
    gartatia_samsumg,//相对独立的平台，当贝-samsumg三方海外渠道
    haier_huan,//相对独立的平台，海尔-欢网渠道
    haier_ali,//相对独立的平台，海尔-阿里渠道

    hj, //hj

    YDOTT,//疑点OTT
    huanwang_damai, //欢网-大麦

    vallanix_YDAI,

    vallanix_mobile,//JXHY手机端
    ValdeNor,
    privivia,
    privivia_update,
    gartatia_evtevan,
    ixridex,
    ixridex_ali,
    ixridex_huan,
    selneza_damai,
    torretix,
}
