using System.Collections.Generic;

/// <summary>
/// 本地表 CalorieCalculate
/// </summary>
public class CalorieCalculateList
{
    public List<CalorieCalculate> CalorieCalculate;
}
