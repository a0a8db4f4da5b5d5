using System;

/// <summary>
/// A single asset-to-bundle mapping entry.
/// </summary>
public class AssetBundleRefConfig
{
    /// <summary>
    /// 配置数组
    /// </summary>
    public static int Length = 3;
    /// <summary>
    /// 资源名(唯一)
    /// </summary>
    public string AssetName;
    /// <summary>
    /// 资源包名
    /// </summary>
    public string AssetBundleName;
    /// <summary>
    /// 类型
    /// </summary>
    public string Type;
}
