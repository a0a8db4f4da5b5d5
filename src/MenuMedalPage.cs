using System;
using System.Collections.Generic;
using At.Networking;
using UnityEngine;

/// <summary>
/// Medal tab of the home page: the player's calorie coins, one ItemMedalNode per medal of
/// GameManager.MedalMgr.m_MedalListData and the upgrade button, which asks the server for the
/// medals' current levels and plays the level-up and experience effects of those that rose.
/// The home page hands the focus over with SelectUpGradeBtn (awakeLayer 0); Left or Back gives it
/// back to the home page's buttons.
/// </summary>
public class MenuMedalPage : BaseUI
{
    public UILabel medalCoin;

    public ItemMedalTitle m_Title;

    public UIGrid m_Grid;

    public ItemMedalNodeButton m_UpGradeBtn;

    private const string MedalNodeItem = "ItemMedalNode";

    private readonly List<ItemMedalNode> m_Nodes = new List<ItemMedalNode>();

    private bool isUpGradeSelected;

    private bool isRequesting;

    public override void Init()
    {
        base.Init();
        layer = 0;
        isUpGradeSelected = false;
        m_Title.UnSelected();
        m_Title.OpenRedDot(false);
        m_UpGradeBtn.setSelect(false);
        ShowCoin();
        UpdateMedalNodes(true);
    }

    /// <summary>
    /// Shown as the home page's current tab: coins and medals are drawn again, without effects.
    /// </summary>
    public override void Show()
    {
        base.Show();
        ShowCoin();
        UpdateMedalNodes(true);
        if (!isUpGradeSelected)
        {
            m_Title.SelectAt();
        }
    }

    public override void Hide()
    {
        if (isUpGradeSelected)
        {
            isUpGradeSelected = false;
            m_UpGradeBtn.OnHover(false);
        }
        m_Title.UnSelected();
        base.Hide();
    }

    /// <summary>
    /// The page takes the focus on its upgrade button.
    /// </summary>
    public void SelectUpGradeBtn()
    {
        isUpGradeSelected = true;
        m_Title.Selected();
        m_UpGradeBtn.OnHover(true);
    }

    /// <summary>
    /// Turns off the level-up effects still playing on the medals.
    /// </summary>
    public void ClearEffectLvUp()
    {
        for (int i = 0; i < m_Nodes.Count; i++)
        {
            if (m_Nodes[i] != null)
            {
                m_Nodes[i].CancelInvoke("CloseLvUpEffect");
                m_Nodes[i].CloseLvUpEffect();
            }
        }
    }

    private void ShowCoin()
    {
        if (GameManager.CaloriesMgr.m_CalInfo != null)
        {
            medalCoin.text = "*" + GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin;
        }
    }

    /// <summary>
    /// One node per medal, in the list's order, so a refreshed list meets the nodes that showed the
    /// same medals. isInit draws the state only; otherwise each node plays the effects of what rose.
    /// </summary>
    private void UpdateMedalNodes(bool isInit)
    {
        Recv_MedalListData medalList = GameManager.MedalMgr.m_MedalListData;
        int count = medalList != null && medalList.MedalNodeDatas != null ? medalList.MedalNodeDatas.Count : 0;

        while (m_Nodes.Count < count)
        {
            GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, MedalNodeItem);
            if (prefab == null)
            {
                break;
            }
            GameObject go = NGUITools.AddChild(m_Grid.gameObject, prefab);
            go.name = MedalNodeItem + m_Nodes.Count;
            m_Nodes.Add(go.GetComponent<ItemMedalNode>());
        }

        for (int i = 0; i < m_Nodes.Count; i++)
        {
            bool used = i < count && medalList.MedalNodeDatas[i] != null;
            m_Nodes[i].gameObject.SetActive(used);
            if (used)
            {
                m_Nodes[i].UpMedalNode(medalList.MedalNodeDatas[i], isInit);
            }
        }
        m_Grid.Reposition();
    }

    /// <summary>
    /// Fetches the medal list again; the nodes then show the new levels and experience.
    /// </summary>
    private void UpGradeMedals()
    {
        if (isRequesting)
        {
            AudioTip.Open(AudioTip.Audio_Medal_Failed, 2f);
            return;
        }
        isRequesting = true;
        AudioTip.Open(AudioTip.Audio_Medal_Select, 2f);
        MyUnityWebRequest.Instance.InitHttp("reSendMedalList");
        DanceNetwork.Post_SendMedalList(1, 1000, OnRecvMedalList);
        MyUnityWebRequest.Instance.SendServer();
    }

    private void OnRecvMedalList(Recv_MedalListData datas)
    {
        isRequesting = false;
        if (this == null)
        {
            return;
        }
        if (datas == null)
        {
            AudioTip.Open(AudioTip.Audio_Medal_Failed, 2f);
            return;
        }
        GameManager.MedalMgr.m_MedalListData = datas;
        ShowCoin();
        UpdateMedalNodes(false);
    }

    /// <summary>
    /// The focus goes back to the home page's buttons (the home page raises awakeLayer to 1).
    /// </summary>
    private void BackToHome()
    {
        isUpGradeSelected = false;
        m_UpGradeBtn.OnHover(false);
        m_Title.SelectAt();
        MenuHomePage home = GameManager.UIMgr.Get<MenuHomePage>();
        if (home != null)
        {
            home.SetSelected();
        }
        else
        {
            GameManager.UIMgr.awakeLayer = 1;
        }
    }

    #region 按键
    public override void NextPage()
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        if (isUpGradeSelected)
        {
            UpGradeMedals();
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }

    public override void PrePage()
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        BackToHome();
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        BackToHome();
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || !isCurLayer)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
    }
    #endregion
}
