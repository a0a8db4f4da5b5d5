/*
 * Shows one player slot in the identification panel. Init fixes the slot's area, cartoon avatar
 * and join prompt. Update then polls that area's tracked player id each frame, and RefreshPlayerId
 * switches effects, avatar pose and label only when the id changes. PosTipsUpdate turns the area's
 * stored position into move hints shown in a tip.
 */
using UnityEngine;
using DG.Tweening;

public class ItemIdentifyPlayer : MonoBehaviour
{
    public GameObject m_SelectedEff;
    public GameObject m_UnSelectEff;
    public GameObject m_BeChanged;

    public UITexture m_PlayerIcon;
    public UILabel m_PlayerName;

    [HideInInspector]
    public ItemCartoonStatus m_CartoonStatus;

    public GameObject m_PosTips;//提示
    public UILabel m_PosTipsLabel;//提示

    private string pName;
    private string txtLb;

    [HideInInspector]
    public int m_ID = -1;

    [HideInInspector]
    public int AreaID = -1;

    private PlayerDirection lastPlayerState = new PlayerDirection();//上次的位置，只发生变化的时候才触发UI显示

    public void Init(int _areaId, ImiConfigs.UserExtractMode mode, int id = -1)
    {
        AreaID = _areaId;

        // AreaID is zero-based while name keys and avatars start at 1, so area 0 uses
        // Lb_CartoonName_01 and avatar index 1.
        pName = Localization.Get(string.Format("Lb_CartoonName_0{0}", AreaID + 1));
        m_CartoonStatus.Init(AreaID + 1, 0);
        // Area 0 gets the join-on-the-left prompt and any other area the join-on-the-right one,
        // each followed by a colour-tagged player name.
        txtLb = AreaID == 0
            ? "站在左侧加入[DA17D4FF]" + pName
            : "站在右侧加入[00E8E8FF]" + pName;

        m_PlayerName.text = txtLb;
    }

    public void RefreshPlayerId(int nId)
    {
        // The icon follows the id on every call, even when nothing else changes.
        m_PlayerIcon.enabled = nId >= 0;

        if (m_ID != nId)
        {
            m_ID = nId;
            // Toggling m_BeChanged off and then on reactivates it each time a new positive id
            // arrives.
            if (m_ID > 0)
            {
                m_BeChanged.SetActive(false);
                m_BeChanged.SetActive(true);
            }
            // Positive ids show the selected effect and the singing pose, and negative ids show
            // the unselected effect and the sleeping pose. An id of 0 turns both effects off while
            // the label shows the name.
            m_SelectedEff.SetActive(m_ID > 0);
            m_UnSelectEff.SetActive(m_ID < 0);
            m_CartoonStatus.HasUser(m_ID > 0);

            m_PlayerName.text = nId >= 0 ? pName : txtLb;
        }

    }

    /// <summary>
    /// 打开位置提示
    /// </summary>
    /// <param name="tip"></param>
    public void OpenPositionTips(string tip)
    {
        m_PosTipsLabel.text = tip;
        m_PosTips.SetActive(true);
    }
    /// <summary>
    /// 关闭位置提示
    /// </summary>

    public void ClosePositionTips()
    {
        m_PosTipsLabel.text = string.Empty;
        m_PosTips.SetActive(false);
    }
    /// <summary>
    /// 轮询寻找提示的变化
    /// </summary>
    private void PosTipsUpdate()
    {
        if (PlayerPosition.Ins.PlayerPositionDic.ContainsKey(AreaID))
        {
            PlayerDirection tempPlayerPos = PlayerPosition.Ins.PlayerPositionDic[AreaID];

            // Hints are rebuilt only when the area's position differs from the last one handled.
            if (lastPlayerState != tempPlayerPos)
            {
                string X_tip = string.Empty;
                string Z_tip = string.Empty;


                switch (tempPlayerPos.X_Direction)
                {
                    case PlayerPositionInfo.None:
                        X_tip = "未检测到玩家";
                        break;
                    case PlayerPositionInfo.Left:
                        X_tip = "向右靠";
                        break;
                    case PlayerPositionInfo.Right:
                        X_tip = "向左靠";
                        break;
                    case PlayerPositionInfo.Center:
                        ClosePositionTips();
                        break;
                }

                switch (tempPlayerPos.Z_Direction)
                {
                    case PlayerPositionInfo.None:
                        Z_tip = "未检测到玩家";
                        break;
                    case PlayerPositionInfo.Backward:
                        Z_tip = "向前靠";
                        break;
                    case PlayerPositionInfo.Forward:
                        Z_tip = "向后靠";
                        break;
                    case PlayerPositionInfo.Center:
                        ClosePositionTips();
                        break;
                }

                // Matching hints, such as both axes reporting no player, are shown once. Otherwise
                // the non-empty hint is shown, or both are joined with a comma.
                if (X_tip.Equals(Z_tip))
                {
                    OpenPositionTips(X_tip);
                }
                else if (X_tip.Equals(string.Empty))
                {
                    OpenPositionTips(Z_tip);
                }
                else if (Z_tip.Equals(string.Empty))
                {
                    OpenPositionTips(X_tip);
                }
                else
                {
                    OpenPositionTips(X_tip + "," + Z_tip);
                }

                lastPlayerState = tempPlayerPos;
            }


        }
    }

    void Update()
    {
        if(AreaID >= 0)
        {
            // Area 0 follows the main player and area 1 the sub player; other areas are not
            // refreshed.
            if (AreaID == 0)
            {
                RefreshPlayerId(IMIPlayerManager.Instance.GetMainPlayerId());
            }
            else if (AreaID == 1)
            {
                RefreshPlayerId(IMIPlayerManager.Instance.GetSubPlayerId());
            }
        }
    }

}
