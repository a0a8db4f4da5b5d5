/// <summary>
/// 上报一局结果(勋章进度)的回复; nothing of it is read
/// </summary>
public class Recv_UpdateMedal
{
}
