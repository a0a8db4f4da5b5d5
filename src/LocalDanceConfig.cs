using System.Collections.Generic;

/// <summary>
/// 本地表 LocalClassicDance / LocalChildrenDance: the guest mode's dance lists
/// </summary>
public class LocalDanceConfig
{
    public List<DanceStaticConfig> DanceConfigList;
}
