/*
 * Holds area checks for the main player; the status query always returns ImiAreaStatus.None.
 */
using UnityEngine;

public class ImiAreaMonitor
{
    static ImiAreaStatus m_AreaStatus;
    public ImiAreaMonitor()
    {

    }
    //获取区域状态
    public static ImiAreaStatus UpdateImiAreaStatus(float minDis, float maxDis, float leftDis, float rightDis)
    {
        return ImiAreaStatus.None;
    }
    /// <summary>
    /// 检测主玩家骨骼(头)是否追踪到了主用户
    /// </summary>
    /// <param name="pInfo"></param>
    static bool IsLoseHead(IPlayerInfo pInfo)
    {
        // Returns true unless pInfo exists and joint 3 is reported as tracked.
        if (pInfo!=null && pInfo.GetPlayerJointsTracked() != null && pInfo.GetPlayerJointsTracked()[3])
        {
            return false;
        }
        return true;
    }
}
