/*
 * Fills the ready screen for the dance in GameManager.m_DanceSelect and tracks which of two
 * players have joined. InitInfo sets the detail panel, the quality and speed config, the
 * background, and on two sub channels hides the second player panel. Start resets
 * IMIPlayerManager.isDoublePlayer and hides the join indicators. After that, Update calls
 * SelectPlayerLogic every frame, which polls player ids, writes the join labels and the shared
 * isDoublePlayer value, and sets IsExitMain and IsExitSub to toggle indicators and entry effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemReadyInfo : MonoBehaviour
{
    public ItemDanceDetail danceDetail;

    public List<ItemBtnAttr> btnList;

    public ItemBgIdentity bg;

    public GameObject m_objSelPlayerM;
    public GameObject m_objSelPlayerW;

    public UILabel playerState01;
    public UILabel playerState02;

    #region 添加新动画特效
    /// <summary>
    /// 角色未加入
    /// </summary>
    public GameObject m_ObjSelPlayerError;
    /// <summary>
    /// 角色01进场VFX_CircleColor
    /// </summary>
    public GameObject playerEnterEff01;
    /// <summary>
    /// 角色02进场VFX_CircleColor
    /// </summary>
    public GameObject playerEnterEff02;
    /// <summary>
    /// 角色02Panel
    /// </summary>
    public GameObject player02;

    #endregion

    bool isExitMain = false;
    bool isExitSub = false;

    public void InitInfo(int lastQualityIndex, int lastSpeedIndex, bool isCloseConfig)
    {
        if (isCloseConfig)
        {
            btnList[0].gameObject.SetActive(false);
            btnList[1].transform.localPosition = new Vector3(600, -390);
        }       

        var bgcfg = GameManager.StaticDataMgr.CurBgConfig;
        danceDetail.SetDanceDetail(GameManager.m_DanceSelect.Cover, GameManager.m_DanceSelect.Name, GameManager.m_DanceSelect.Lyricist,
            GameManager.m_DanceSelect.SongComposer, GameManager.m_DanceSelect.Singer, GameManager.m_DanceSelect.Choreographer);
        danceDetail.SetConfig((VideoQuality)lastQualityIndex, lastSpeedIndex);

        bg.gameObject.SetActive(true);

        // The current background config is used unless it is null or its BgName equals the dance's
        // info; otherwise the dance's own info and player count choose the background.
        if (bgcfg != null && !GameManager.m_DanceSelect.info.Equals(bgcfg.BgName))
        {
            bg.Set(bgcfg);
        }
        else
        {
            bg.Set(GameManager.m_DanceSelect.info, GameManager.m_DanceSelect.playNumberPeople);
        }
        
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT
            || GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
        {
            player02.SetActive(false);
        }
    }

    /// <summary>
    /// With isCloseConfig, the first entry is hidden and also removed from btnList itself, so each
    /// such call drops another entry from the shared list.
    /// </summary>
    public List<ItemBtnAttr> GetBtnList(bool isCloseConfig)
    {
        if (isCloseConfig)
        {
            btnList[0].gameObject.SetActive(false);
            btnList.RemoveAt(0);
        }
        return btnList;
    }

    public void Start()
    {
        //玩家选择逻辑---进场动画
        IMIPlayerManager.Instance.isDoublePlayer = 0;
        m_objSelPlayerM.SetActive(false);
        m_objSelPlayerW.SetActive(false);
        m_ObjSelPlayerError.SetActive(false);
        playerEnterEff01.SetActive(false);
        playerEnterEff02.SetActive(false);
    }

    /// <summary>
    /// 角色选中-进场动画
    /// </summary>
    public bool IsExitMain
    {
        get { return isExitMain; }
        set
        {
            // Objects toggle only when the value changes, so the writes made every frame cause no
            // repeated SetActive calls.
            if (isExitMain != value)
            {
                isExitMain = value;
                m_objSelPlayerM.SetActive(value);
                playerEnterEff01.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Same pattern as IsExitMain, driving the second player's indicator and entry effect.
    /// </summary>
    public bool IsExitSub
    {
        get { return isExitSub; }
        set
        {
            if (isExitSub != value)
            {
                isExitSub = value;
                m_objSelPlayerW.SetActive(value);
                playerEnterEff02.SetActive(value);
            }
        }
    }

    /// <summary>
    /// 玩家选择逻辑
    /// </summary>
    public void SelectPlayerLogic()
    {
        // Both labels reset to "not joined" every frame before the checks.
        playerState01.text = "未加入";
        playerState02.text = "未加入";
        IMIPlayerManager.Instance.isDoublePlayer = 0;
        // The main player counts as absent when its id is -1, the sub player when its id is -2.
        // isDoublePlayer ends as 0 with nobody, 1 with only the main player, and 2 whenever the
        // sub player is present, because the sub check runs last.
        IsExitMain = IMIPlayerManager.Instance.GetMainPlayerId() == -1 ? false : true;
        IsExitSub = IMIPlayerManager.Instance.GetSubPlayerId() == -2 ? false : true;
        if (IsExitMain)
        {
            playerState01.text = "已加入";
            IMIPlayerManager.Instance.isDoublePlayer = 1;
        }
        if (IsExitSub)
        {
            playerState02.text = "已加入";
            IMIPlayerManager.Instance.isDoublePlayer = 2;
        }
        m_ObjSelPlayerError.SetActive(!IsExitMain && !IsExitSub);
    }

    /// <summary>
    /// Polls join state every frame.
    /// </summary>
    public void Update()
    {
        SelectPlayerLogic();
    }

}
