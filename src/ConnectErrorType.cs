/// <summary>
/// 联机错误类型
/// </summary>
public enum ConnectErrorType
{
    /// <summary>
    /// -1 marks no error, so the first real error is 0.
    /// </summary>
    None = -1,//默认值
    ERROR_RECEIVE_LAUNCH,  //接收发起人广播失败
    ERROR_PROCESS_LAUNCH,   //处理发起人广播失败
    ERROR_RECEIVE_RUN,  //接收同玩者广播失败
    ERROR_PROCESS_RUN,  //处理同玩者广播失败
    ERROR_BROADCAST_LAUNCH, //发起人广播失败
    ERROR_BROADCAST_RUN //同玩者广播失败
}
