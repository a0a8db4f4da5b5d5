namespace ImiConfigs
{
    /// <summary>
    /// 深度/彩色画面的玩家提取模式。The value is passed on as the mode argument of
    /// HjUtils.ForegroundDepth, where 1 keeps the first given player.
    /// </summary>
    public enum UserExtractMode
    {
        ALL = 0,          //全部画面
        MAIN_USER = 1,    //只提取主玩家
        SUB_USER = 2,     //只提取副玩家
        BOTH_USER = 3,    //提取主副玩家
        Custom_USER = 4,  //提取指定 id 的玩家
        No_USER = 5,      //不提取，原始画面
    }
}
