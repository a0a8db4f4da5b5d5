/// <summary>
/// 平台类型
/// </summary>
public enum PlatformType
{
    /// <summary>
    /// alitv takes implicit value 0 and each later member counts up by one, so pelnelin is 22.
    /// </summary>
    alitv,
    haixin,
    vallanix,
    gartatia,
    jallanor,
    jianguo,
    sfgj,
    huawei,
    chuangwei,
    xiaomi,
    sa,
    huanwang,
    philips,
    jimi,
    liantong,
    yun_mo_bai,
    evdatro,
    weltenia,
    teltafen,
    bratelix,
    selneza,
    zentevik,
    pelnelin,
}
