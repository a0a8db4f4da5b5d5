using UnityEngine;
using LitJson;

/// <summary>
/// 资源加载类型
/// </summary>
public enum EAssetMode
{
    Resource,//在Resource加载
    AssetBundle,//AB包加载
    Lua,//Lua文件
}
/// <summary>
/// Numbered implicitly, so GameObject is 5; inserting a member shifts every value after it.
/// </summary>
public enum EAssetType
{
    UIPrefab,
    UIItem,
    DanceTxt,//课程文本
    DanceCover,//课程封面
    DanceBanner,//课程banner
    /* 3D对象 */
    GameObject,
    /* 其他 */
    AudioClip,//音频
    VideoClip,//视频

    TempAsset,//加密文件

    Vix,//vix视频文件

    Effect,//特效
    Menu,//菜单图

    Motion,//小人动作资源
    Audio,//音频资源

    UITexOther,//图片资源
    UITexMedalIcon,//奖章Icon资源
    UITexExercise,//练习生
}
