/// <summary>
/// Holds the membership products received from the server; it has no logic.
/// </summary>
public class GameVipMgr
{
    public Recv_VipPayList m_RecvVipPayList;
}
