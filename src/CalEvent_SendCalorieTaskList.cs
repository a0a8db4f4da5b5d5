/*
 * Holds the server's calorie task list, one node per task.
 */
using System.Collections.Generic;

/// <summary>
/// 卡路里任务列表
/// </summary>
public class CalEvent_SendCalorieTaskList
{
    public List<CalEvent_SendCalorieTaskNode> TaskList;
}
