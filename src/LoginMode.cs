/// <summary>
/// The values are explicit, so reordering the members keeps their numbers.
/// </summary>
public enum LoginMode
{
    None = 0,               //默认模式
    WeiXin = 1,             //微信登录
    Guest = 2               //游客模式
}
