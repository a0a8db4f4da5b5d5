/// <summary>
/// 卡路里上传结果
/// </summary>
public class Recv_CalUpdateData
{
    public int calorieOfToday;
}
