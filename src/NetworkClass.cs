/// <summary>
/// 登录令牌, sent as the access-token and refresh-token headers. Empty until the player logs in.
/// </summary>
public static class NetworkClass
{
    public static string token_access = "";
    public static string token_refresh = "";
}
