using System.Collections.Generic;

/// <summary>
/// 本地表 CommonBgConfig 的一行: the background and dancer banners shown for one dance.
/// </summary>
public class CommonBgConfig
{
    /// <summary>
    /// 舞曲的 Id
    /// </summary>
    public string MaterialNo;
    /// <summary>
    /// the background is "bg_" + BgName
    /// </summary>
    public string BgName;
    /// <summary>
    /// 舞者个数, as text
    /// </summary>
    public string DancerCount;
    /// <summary>
    /// "0": the banners are named after the selected dance; otherwise the lists below give them
    /// </summary>
    public string IsUsbDance;
    /// <summary>
    /// one per dancer: banner "Baner_" + id, its outline colour and border colour (html colours)
    /// </summary>
    public List<string> OutlineIdList;
    public List<string> OutlineColorList;
    public List<string> BorderColorList;
}
