/*
 * Holds the server's list of calorie challenge plans, one node per plan.
 */
using System.Collections.Generic;

/// <summary>
/// 卡路里挑战计划列表
/// </summary>
public class CalEvent_ChallengePlans
{
    public List<CalEvent_ChallengePlans_Node> data;
}
