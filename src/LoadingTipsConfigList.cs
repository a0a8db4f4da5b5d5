using System.Collections.Generic;

/// <summary>
/// 本地表 LoadingTipsConfig
/// </summary>
public class LoadingTipsConfigList
{
    public List<LoadingTipsConfig> LoadingTipsConfig;
}
