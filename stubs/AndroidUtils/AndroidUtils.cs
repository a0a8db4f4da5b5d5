// Stand-in for AndroidUtils, a vendor C# wrapper over Android device utilities (outside code, not available here).
// Answers come from the machine the game runs on.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

public class AndroidUtils
{
    private static AndroidUtils instance;

    public static AndroidUtils GetInstance()
    {
        if (instance == null)
        {
            instance = new AndroidUtils();
        }
        return instance;
    }

    public string GetDeviceAttr()
    {
        return Environment.MachineName;
    }

    public string GetDeviceInfo(int index)
    {
        return RuntimeInformation.OSDescription;
    }

    public bool IsNetworkAvalible()
    {
        return NetworkInterface.GetIsNetworkAvailable();
    }

    public string GetNetworkType()
    {
        NetworkInterface up = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
            n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
        return up == null ? "NONE" : up.NetworkInterfaceType.ToString();
    }

    // Available memory in MB.
    public long GetCurAvailableMemSize()
    {
        return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024);
    }
}
