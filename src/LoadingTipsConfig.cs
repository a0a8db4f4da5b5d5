/// <summary>
/// 一条加载提示
/// </summary>
public class LoadingTipsConfig
{
    public string TipContent;
}
