/// <summary>
/// 卡路里计算参数: calories of one judge = its count * CalModulus. Numbers as text, as in the table.
/// </summary>
public class CalorieCalculate
{
    public string BadCount;
    public string OkCount;
    public string GoodCount;
    public string SuperCount;
    public string PerfectCount;
    public string CalModulus;
}
