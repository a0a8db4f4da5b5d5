// Stand-in for HuaweiAnalytics, the Huawei analytics and remote-config wrapper (outside code, not available here).
// No analytics service is reached: events are written to the log, and remote parameters read as unset
// (empty, false, 0) because nothing is fetched.
using System;
using UnityEngine;

public class HuaweiAnalytics
{
    private static HuaweiAnalytics ins;

    public static bool IsInstance { get; private set; }

    public static HuaweiAnalytics Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new HuaweiAnalytics();
                IsInstance = true;
            }
            return ins;
        }
    }

    public void InitSDK()
    {
        Debug.Log("[HuaweiAnalytics] InitSDK");
    }

    public void DestroySDK()
    {
        Debug.Log("[HuaweiAnalytics] DestroySDK");
        ins = null;
        IsInstance = false;
    }

    public void SetUserId(string userId)
    {
        Debug.Log("[HuaweiAnalytics] SetUserId(" + userId + ")");
    }

    public void UmengPlayerSignIn(string userId, string provider)
    {
        Debug.Log("[HuaweiAnalytics] UmengPlayerSignIn(" + userId + ", " + provider + ")");
    }

    public void UpdateRemoteData()
    {
        Debug.Log("[HuaweiAnalytics] UpdateRemoteData: no remote config service here");
    }

    // The keys are the game's RemoteParamKey values.
    public string GetRemoteDataString(Enum key)
    {
        return string.Empty;
    }

    public bool GetRemoteDataBool(Enum key)
    {
        return false;
    }

    public int GetRemoteDataInt(Enum key)
    {
        return 0;
    }
}
