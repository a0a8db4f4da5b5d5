/// <summary>
/// Holds medal-related message objects as public fields, with no logic of its own.
/// </summary>
public class GameMedalMgr {
    public Recv_MedalListData m_MedalListData;
    public Recv_UpdateMedal m_UpdateMedal;
    public RecvMedalLV m_RecvMedalLV;
    public RecvMedalRed m_RecvMedalRed;
    //新的勋章来了
    public Recv_MedalAdd m_RecvMedalAdd;
}
