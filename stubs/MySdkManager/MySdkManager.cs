// Stand-in for MySdkManager, the TV-platform SDK wrapper (outside code, not available here).
// No platform app store exists here: the request is written to the log.
using UnityEngine;

public static class MySdkManager
{
    public static void OpenWebFromHx(string packageName)
    {
        Debug.Log("[MySdkManager] OpenWebFromHx(" + packageName + "): no platform store here");
    }
}
