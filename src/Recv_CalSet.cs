/// <summary>
/// 设置下周卡路里计划的回复
/// </summary>
public class Recv_CalSet
{
    public int code;
    public string msg;
}
