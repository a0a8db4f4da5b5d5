// Stand-in for the ConstIMI main-player record of the IMI body-tracking SDK (outside code, not available here).
using UnityEngine;

public static class ConstIMI
{
    private const float LostSeconds = 3f;
    private static float lastSetTime;

    public static int mainId = -1;
    public static Vector3 mainPos;
    // Metres the main player may be from its last position and still be taken for it.
    public static float minDis = 0.5f;

    public static void SetNewMainData(int id, Vector3 pos)
    {
        mainId = id;
        mainPos = pos;
        lastSetTime = Time.time;
    }

    public static bool IsMainInited()
    {
        return mainId != -1;
    }

    // The main player counts as lost once it has not been set for LostSeconds.
    public static bool IsMainInLostTime()
    {
        return Time.time - lastSetTime > LostSeconds;
    }

    public static bool IsMainInDistance(Vector3 pos)
    {
        return Vector3.Distance(pos, mainPos) < minDis;
    }
}
