/// <summary>
/// Guest is 2 here, the same number as LoginMode.Guest.
/// </summary>
public enum RequestLoginType
{
    Normal = 0,//正常登录
    Entrance = 1,//新入口登录
    Guest = 2,//游客登录
}
