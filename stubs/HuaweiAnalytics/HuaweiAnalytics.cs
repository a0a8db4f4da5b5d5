// Stand-in for HuaweiAnalytics, the Huawei analytics and remote-config wrapper (outside code, not available here).
// No analytics service is reached: events are written to the log. The remote parameters are read from a values
// file (keys = the game's RemoteParamKey names): the one that the setting REMOTE_CONFIG names, else
// remote-config.json beside this file. A parameter the file leaves out reads as unset (empty, false, 0).
using System;
using System.IO;
using System.Text.Json.Nodes;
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

    JsonObject values;

    public void UpdateRemoteData()
    {
        string path = Environment.GetEnvironmentVariable("REMOTE_CONFIG");
        if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetDirectoryName(Application.ResourcesFolder), "stubs", "HuaweiAnalytics", "remote-config.json");
        values = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        Debug.Log("[HuaweiAnalytics] UpdateRemoteData: " + values.Count + " values from " + path);
    }

    // The keys are the game's RemoteParamKey values; a value may stand under any of its names.
    JsonNode Value(Enum key)
    {
        if (values == null) UpdateRemoteData();
        foreach (var name in Enum.GetNames(key.GetType()))
            if (Enum.Parse(key.GetType(), name).Equals(key) && values[name] != null) return values[name];
        return null;
    }

    public string GetRemoteDataString(Enum key)
    {
        return Value(key)?.ToString() ?? string.Empty;
    }

    public bool GetRemoteDataBool(Enum key)
    {
        var v = Value(key);
        return v != null && (v.GetValueKind() == System.Text.Json.JsonValueKind.True || v.ToString() == "true");
    }

    public int GetRemoteDataInt(Enum key)
    {
        return int.TryParse(Value(key)?.ToString(), out int n) ? n : 0;
    }
}
