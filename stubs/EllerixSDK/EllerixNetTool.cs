// Stand-in for EllerixNetTool, the network-quality checker of the Ellerix (IMI) SDK (outside code, not available here).
// There is no speed-test server to reach here: a check completes at once and reports the speed measured so far,
// which stays 0 because nothing is downloaded.
using System;

public class EllerixNetTool
{
    public enum NetCheckState
    {
        NOT_CHECK,
        CHECKED,
    }

    private static EllerixNetTool instance;

    public static EllerixNetTool Instance => instance ?? (instance = new EllerixNetTool());

    public NetCheckState netCheckState = NetCheckState.NOT_CHECK;
    public float netSpeed;
    public double kbps;
    public int netConnectionQuality;

    public void CheckingNetQuality()
    {
        kbps = netSpeed;
        netCheckState = NetCheckState.CHECKED;
    }

    public void StartCheckNetQuality(Action<double> onChecked)
    {
        CheckingNetQuality();
        if (onChecked != null)
        {
            onChecked(kbps);
        }
    }
}
