using System.Collections.Generic;

/// <summary>
/// 本地表 CommonBgConfig
/// </summary>
public class CommonBgConfigList
{
    public List<CommonBgConfig> CommonBgConfig;

    public CommonBgConfigList()
    {
        if (CommonBgConfig == null)
        {
            CommonBgConfig = new List<global::CommonBgConfig>();
        }
    }

    /// <summary>
    /// The row of this dance Id, or null when the dance has no special background.
    /// </summary>
    public CommonBgConfig GetConfigByMaterialNo(string materialNo)
    {
        foreach (CommonBgConfig config in CommonBgConfig)
        {
            if (config.MaterialNo == materialNo)
            {
                return config;
            }
        }
        return null;
    }
}
