namespace AnimationOrTween
{
    /// <summary>
    /// 动画播放方向
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Reverse is -1 and Forward is 1, matching the DisableCondition values for the same
        /// directions.
        /// </summary>
        Reverse = -1,//反向
        Toggle = 0,//切换
        Forward = 1,//正向
    }

    /// <summary>
    /// 播放结束后的禁用条件
    /// </summary>
    public enum DisableCondition
    {
        DisableAfterReverse = -1,//反向播放后禁用
        DoNotDisable = 0,//不禁用
        DisableAfterForward = 1,//正向播放后禁用
    }

    /// <summary>
    /// 播放前的启用条件
    /// </summary>
    public enum EnableCondition
    {
        DoNothing = 0,//不处理
        EnableThenPlay,//启用后播放
        IgnoreDisabledState,//忽略禁用状态
    }
}
