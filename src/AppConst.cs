/// <summary>
/// 应用常量
/// </summary>
public static class AppConst
{
    /// <summary>
    /// 本地 AssetBundle 目录（接在缓存目录后面）
    /// </summary>
    public const string BundlePath = "/AssetBundles/";
}
