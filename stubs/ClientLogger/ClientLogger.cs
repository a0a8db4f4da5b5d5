// Stand-in for the ClientLogger logging package (outside code, not available here).
public static class ClientLogger
{
    public static void Debug(string message)
    {
        UnityEngine.Debug.Log(message);
    }
}
