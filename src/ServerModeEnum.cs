/// <summary>
/// Server modes: test 0, online 1 and debug 2.
/// </summary>
public enum ServerModeEnum
{
    SERVER_TEST,
    SERVER_ONLINE,
    SERVER_DEBUG
}
