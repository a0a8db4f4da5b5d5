/// <summary>
/// 一枚新获得的勋章
/// </summary>
public class UpdateMedalNode
{
    public string medalName;
    public string unlockRequireIntro;
    /// <summary>
    /// "icon,back"
    /// </summary>
    public string resourceName;
    public string specialResource;
    /// <summary>
    /// 1: the player wears this medal from now on
    /// </summary>
    public int triggerWearingThis;
}
