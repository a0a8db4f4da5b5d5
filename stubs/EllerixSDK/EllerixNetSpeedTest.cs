// Stand-in for EllerixNetSpeedTest, the network speed tester of the Ellerix (IMI) SDK (outside code, not available here).
// Nothing here starts a speed test, so there is no instance until one is made.
public class EllerixNetSpeedTest
{
    public static EllerixNetSpeedTest Instance { get; private set; }

    public void Destroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
