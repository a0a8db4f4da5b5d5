/*
 * Runs a world-dance menu that swaps among match, match-select, training, first-training,
 * training-select and error views. setModel hides every shared object, stores the mode in
 * m_UiModel and calls the matching Open method. That method shows its objects, fills labels and
 * sets the view's button index to -1 so nothing is highlighted. Direction events move a highlight
 * through the current view's buttons, or through twelve cloned dance nodes in training select.
 * NextPage acts on the highlighted entry and PrePage steps back. While the reward-list overlay is
 * open, page events only close it. Starting a match or training sets GameManager globals and loads
 * the in-game scene.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuWorldDanceMain : BaseUI
{
    public UILabel m_labMainModelName;
    public UILabel m_labMainModelDay;
    public UILabel m_labMainModelTime;
    public GameObject m_ObjMainRewardList;
    public GameObject m_ObjMainRewardLog;
    public GameObject m_ObjMainTabLog;
    public List<UITexture> m_objWorldRankIconList;
    public List<UILabel> m_objWorldRankNameList;
    public List<UILabel> m_objWorldRankNumList;
    public GameObject m_objMainModel;
    public GameObject m_objDanceModel;
    public GameObject m_ObjButtonPlayMatch;
    public GameObject m_ObjButtonPlayTrain;
    public GameObject m_objMyPlayerInfo;
    public GameObject m_objDanceInfo;
    public GameObject m_ObjRankList;
    public GameObject m_ObjErrorShow;
    public GameObject m_ObjTrainFrist;
    public GameObject m_ObjTrainSecond;
    public UILabel m_labMyBestRank;
    public UILabel m_labMyBestStar;
    public UILabel m_labMyBestNum;
    public UILabel m_labErrorValue;
    public UILabel m_labMyPlayerInfoName;
    public UILabel m_labMyPlayerInfoSize;
    public UILabel m_labMyPlayerInfoCal;
    public UITexture m_texMyPlayerInfoIcon;
    public UILabel m_labMyDanceInfoName;
    public UILabel m_labMyDanceInfoCal;
    public UILabel m_labMyDanceInfoLv;
    public UITexture m_texMyDanceInfoIcon;
    public List<GameObject> m_objMyDanceStar;
    public List<GameObject> m_objWorldDanceMainRankList;    
    /// <summary>
    /// Current view, set only by setModel and checked by every input handler to decide which button
    /// list it drives.
    /// </summary>
    WorldDanceUiModel m_UiModel;
    public List<GameObject> m_objMainModelButtonList;
    /// <summary>
    /// Highlighted button in the training and first-training views, where -1 means none. The first
    /// left or right press lands on 0: left gives -2, clamped up to 0, and right gives 0. In
    /// NextPage, 0 goes home, 1 opens the reward list and 2 opens song selection.
    /// </summary>
    public int m_MainModelButtonIndex = 0;
    public List<GameObject> m_objMainDanceButtonList;
    /// <summary>
    /// Same scheme for the match view: 0 goes home, 1 opens the reward list, 2 opens match select.
    /// </summary>
    public int m_MainDanceButtonIndex = 0;
    public List<GameObject> m_objMainErrorButtonList;
    /// <summary>
    /// Same scheme for the error view: 0 goes home, 1 opens the reward list.
    /// </summary>
    public int m_MainErrorButtonIndex = 0;
    public List<GameObject> m_objMainSelMatchButtonList;
    /// <summary>
    /// Same scheme for the match-select view: 0 returns to the match view, 1 starts the match.
    /// </summary>
    public int m_MainSelMatchButtonIndex = 0;
    public List<GameObject> m_objMainSelTrainButtonList;
    /// <summary>
    /// Same scheme for the training-select view: 0 returns to the training view, 1 starts training.
    /// </summary>
    public int m_MainSelTrainButtonIndex = 0;
    /// <summary>
    /// True while the up key has moved focus from the training-select buttons into the dance node
    /// list. Left and right then move SelTrainDanceNodeId, and NextPage ignores the training-select
    /// buttons.
    /// </summary>
    bool isSelTrainDance = false;
    /// <summary>
    /// Index into m_objSelDanceList of the highlighted dance node. It is not reset when the list is
    /// rebuilt, but the list always holds twelve clones, so it stays within 0..11.
    /// </summary>
    int SelTrainDanceNodeId = 0;
    /// <summary>
    /// True while the reward list overlay is shown. NextPage and PrePage close the overlay instead
    /// of acting, and left and right are ignored.
    /// </summary>
    bool isMainRewardList = false;
    /// <summary>
    /// Number cast to WorldDanceUiModel to pick the starting view in Init; the A key in Update
    /// advances it.
    /// </summary>
    int xx = 0;
    public GameObject m_objSelDanceMyInfo;
    public List<GameObject> m_objSelDanceList;
    public GameObject m_objSelDanceListPanel;
    public GameObject m_objSelDanceNode;
    public UILabel m_labSelDanceInfoRank;
    public UILabel m_labSelDanceInfoName;
    public UILabel m_labSelDanceInfoStar;
    public UILabel m_labSelDanceInfoNum;
    public UITexture m_texSelDanceInfoIcon;
    public GameObject m_objSelMatchButton;
    public GameObject m_objSelTrainButton;
    
    /// <summary>
    /// The icon download starts first. The reward and selection overlays are then hidden, and
    /// setModel opens the view numbered xx. The focus flags and node id are cleared so a reopened
    /// page starts with no overlay and no list focus.
    /// </summary>
    public override void Init()
    {
        GetWxIconFromWWW();
        m_ObjMainRewardList.SetActive(false);
        m_ObjMainRewardLog.SetActive(false);
        m_ObjMainTabLog.SetActive(false);
        m_objSelDanceMyInfo.SetActive(false);
        m_objSelMatchButton.SetActive(false);
        m_objSelTrainButton.SetActive(false);
        setModel((WorldDanceUiModel)xx);
        isMainRewardList = false;
        isSelTrainDance = false;
        SelTrainDanceNodeId = 0;
    }

   

    /// <summary>
    /// Confirms the highlighted entry of the current view. The mode checks are separate ifs, so
    /// after a case calls setModel, the later checks test the new mode. This adds no action because
    /// each Open method sets the new view's index to -1, which matches no case. Example: in the
    /// match view at index 2, ButBeginDance switches to MatchSelectUI, then the match-select switch
    /// sees -1 and does nothing.
    /// </summary>
    public override void NextPage()
    {
        if (!canExcute)
            return;
        // The overlay consumes the press: it closes, and the view underneath keeps its highlight.
        if (isMainRewardList)
        {
            m_ObjMainRewardList.SetActive(false);
            isMainRewardList = false;
            return;
        }

        Debug.Log("NextPage============="+m_UiModel);
        //训练页面确定
        if (m_UiModel == WorldDanceUiModel.TrainUI || m_UiModel == WorldDanceUiModel.TrainFristUI)
        {
            switch (m_MainModelButtonIndex)
            {
                case 0:
                    GoHome();
                    break;
                case 1:
                    //查看报酬
                    ButOpenMainRewardList();
                    break;
                case 2:
                    ButSelDance();
                    break;
                    
            }

        }
        //比赛页面开始
        if (m_UiModel == WorldDanceUiModel.MatchUI)
        {
            switch (m_MainDanceButtonIndex)
            {
                case 0:
                    GoHome();
                    break;
                 case 1:
                    //查看报酬
                    ButOpenMainRewardList();
                    break;
                 case 2:
                    //开始舞蹈
                    ButBeginDance();
                    break;
            }

        }
        if(m_UiModel== WorldDanceUiModel.ErrorUI)
        {
            switch (m_MainErrorButtonIndex)
            {
                case 0:
                    GoHome();
                    break;
                case 1:
                    ButOpenMainRewardList();
                    break;
            }
        }
        //比赛选择页面确定
        if (m_UiModel == WorldDanceUiModel.MatchSelectUI)
        {
            switch (m_MainSelMatchButtonIndex)
            {
                case 0:
                    setModel(WorldDanceUiModel.MatchUI);
                    break;
                case 1:
                    //开始比赛
                    ButPlayMatchDance();
                    break;
            }

        }
        //训练选择页面确定
        if (!isSelTrainDance && m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            switch (m_MainSelTrainButtonIndex)
            {
                case 0:
                    setModel(WorldDanceUiModel.TrainUI);
                    break;
                case 1:
                    //开始训练
                    ButPlayTrainDance();
                    break;
            }

        }

    }

    /// <summary>
    /// Back order: close the overlay if it is open; otherwise leave a select view for its parent
    /// view; otherwise return to the main menu.
    /// </summary>
    public override void PrePage()
    {
        if (!canExcute)
            return;
        if (isMainRewardList)
        {
            m_ObjMainRewardList.SetActive(false);
            isMainRewardList = false;
            return;
        }
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            setModel(WorldDanceUiModel.TrainUI);
            return;
        }
        if (m_UiModel == WorldDanceUiModel.MatchSelectUI)
        {
            setModel(WorldDanceUiModel.MatchUI);
            return;
        }
        GoHome();
    }

    /// <summary>
    /// Moves the highlight one step left in the current view, clamping at 0. All highlights in the
    /// list are turned off before the chosen one is turned on, so exactly one shows. The current
    /// view's list must not be empty.
    /// </summary>
    protected override void Ins_LeftBtnEvent(object sender, System.EventArgs e)
    {
        if (isMainRewardList)
            return;
        if (m_UiModel == WorldDanceUiModel.TrainUI || m_UiModel == WorldDanceUiModel.TrainFristUI)
        {
            m_MainModelButtonIndex--;
            if (m_MainModelButtonIndex <= 0)
                m_MainModelButtonIndex = 0;
            for (int i = 0; i < m_objMainModelButtonList.Count; i++)
            {
                m_objMainModelButtonList[i].SetActive(false);
            }
            m_objMainModelButtonList[m_MainModelButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.MatchUI)
        {
            m_MainDanceButtonIndex--;
            if(m_MainDanceButtonIndex <= 0)
                m_MainDanceButtonIndex = 0;
            for (int i = 0; i < m_objMainDanceButtonList.Count; i++)
            {
                m_objMainDanceButtonList[i].SetActive(false);
            }
            m_objMainDanceButtonList[m_MainDanceButtonIndex].SetActive(true);
         }
        if(m_UiModel == WorldDanceUiModel.ErrorUI)
        {
            m_MainErrorButtonIndex--;
            if (m_MainErrorButtonIndex <= 0)
                m_MainErrorButtonIndex = 0;
            for (int i = 0; i < m_objMainErrorButtonList.Count; i++)
            {
                m_objMainErrorButtonList[i].SetActive(false);
            }
            m_objMainErrorButtonList[m_MainErrorButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.MatchSelectUI)
        {
            m_MainSelMatchButtonIndex--;
            if (m_MainSelMatchButtonIndex <= 0)
                m_MainSelMatchButtonIndex = 0;
            for (int i = 0; i < m_objMainSelMatchButtonList.Count; i++)
            {
                m_objMainSelMatchButtonList[i].SetActive(false);
            }
            m_objMainSelMatchButtonList[m_MainSelMatchButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            if (isSelTrainDance == false)
            {
                m_MainSelTrainButtonIndex--;
                if (m_MainSelTrainButtonIndex <= 0)
                    m_MainSelTrainButtonIndex = 0;
                for (int i = 0; i < m_objMainSelTrainButtonList.Count; i++)
                {
                    m_objMainSelTrainButtonList[i].SetActive(false);
                }
                m_objMainSelTrainButtonList[m_MainSelTrainButtonIndex].SetActive(true);
            }
            else
            {
                SelTrainDanceNodeId--;
                if (SelTrainDanceNodeId <= 0)
                    SelTrainDanceNodeId = 0;
                for (int i = 0; i < m_objSelDanceList.Count; i++)
                {
                    m_objSelDanceList[i].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(false);
                }
                m_objSelDanceList[SelTrainDanceNodeId].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(true);
                // Nodes are grouped three per page. Integer division gives the page, and each page
                // shifts the panel 1300 units left. Example: node 4 gives 4 / 3 = 1, so x = -1300,
                // while nodes 0 to 2 keep x = 0.
                m_objSelDanceListPanel.transform.localPosition = new Vector3(-1300 * (SelTrainDanceNodeId / 3), 0, 0);
            }
        }
    }

    /// <summary>
    /// Mirrors the left handler but clamps at the last index; from -1, the first press selects 0.
    /// </summary>
    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
        if (isMainRewardList)
            return;
        if (m_UiModel == WorldDanceUiModel.TrainUI || m_UiModel == WorldDanceUiModel.TrainFristUI)
        {
            m_MainModelButtonIndex++;
            if (m_MainModelButtonIndex >= m_objMainModelButtonList.Count)
                m_MainModelButtonIndex = m_objMainModelButtonList.Count-1;
            for (int i = 0; i < m_objMainModelButtonList.Count; i++)
            {
                m_objMainModelButtonList[i].SetActive(false);
            }
            m_objMainModelButtonList[m_MainModelButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.MatchUI)
        {
            m_MainDanceButtonIndex++;
            if (m_MainDanceButtonIndex >= m_objMainDanceButtonList.Count)
                m_MainDanceButtonIndex = m_objMainDanceButtonList.Count - 1;
            for (int i = 0; i < m_objMainDanceButtonList.Count; i++)
            {
                m_objMainDanceButtonList[i].SetActive(false);
            }
            m_objMainDanceButtonList[m_MainDanceButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.ErrorUI)
        {
            m_MainErrorButtonIndex++;
            if (m_MainErrorButtonIndex >= m_objMainErrorButtonList.Count)
                m_MainErrorButtonIndex = m_objMainErrorButtonList.Count - 1;
            for (int i = 0; i < m_objMainErrorButtonList.Count; i++)
            {
                m_objMainErrorButtonList[i].SetActive(false);
            }
            m_objMainErrorButtonList[m_MainErrorButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.MatchSelectUI)
        {
            m_MainSelMatchButtonIndex++;
            if (m_MainSelMatchButtonIndex >= m_objMainSelMatchButtonList.Count)
                m_MainSelMatchButtonIndex = m_objMainSelMatchButtonList.Count - 1;
            for (int i = 0; i < m_objMainSelMatchButtonList.Count; i++)
            {
                m_objMainSelMatchButtonList[i].SetActive(false);
            }
            m_objMainSelMatchButtonList[m_MainSelMatchButtonIndex].SetActive(true);
        }
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            if (isSelTrainDance == false)
            {
                m_MainSelTrainButtonIndex++;
                if (m_MainSelTrainButtonIndex >= m_objMainSelTrainButtonList.Count)
                    m_MainSelTrainButtonIndex = m_objMainSelTrainButtonList.Count - 1;
                for (int i = 0; i < m_objMainSelTrainButtonList.Count; i++)
                {
                    m_objMainSelTrainButtonList[i].SetActive(false);
                }
                m_objMainSelTrainButtonList[m_MainSelTrainButtonIndex].SetActive(true);
            }
            else
            {
                SelTrainDanceNodeId++;
                // Caps at the last node, which is index 11 with twelve clones.
                if (SelTrainDanceNodeId >= (m_objSelDanceList.Count-1))
                    SelTrainDanceNodeId = m_objSelDanceList.Count - 1;
                for (int i = 0; i < m_objSelDanceList.Count; i++)
                {
                    m_objSelDanceList[i].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(false);
                }
                m_objSelDanceList[SelTrainDanceNodeId].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(true);
                m_objSelDanceListPanel.transform.localPosition = new Vector3(-1300 * (SelTrainDanceNodeId / 3), 0, 0);
            }
        }
    }

    /// <summary>
    /// In training select, moves focus from the buttons to the dance list: the remembered node is
    /// highlighted and the current button highlight is hidden. The -1 index left by
    /// OpenTrainSelectUI is raised to 0 first so the button list can be indexed. The panel position
    /// is not changed, so it keeps the offset from the last left or right move.
    /// </summary>
    protected override void Ins_UpBtnEvent(object sender, System.EventArgs e)
    {
        
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            for (int i = 0; i < m_objSelDanceList.Count; i++)
            {
                m_objSelDanceList[i].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(false);
            }
            m_objSelDanceList[SelTrainDanceNodeId].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(true);
            if (m_MainSelTrainButtonIndex < 0)
                m_MainSelTrainButtonIndex = 0;
            m_objMainSelTrainButtonList[m_MainSelTrainButtonIndex].SetActive(false);
            isSelTrainDance = true;
        }
    }
    /// <summary>
    /// Returns focus from the dance list to the buttons. All node highlights go off and the button
    /// at the current index, raised to at least 0, is shown. So a down press right after the view
    /// opens highlights button 0.
    /// </summary>
    protected override void Ins_DownBtnEvent(object sender, System.EventArgs e)
    {
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            Debug.Log(m_objSelDanceList);
            Debug.Log(m_objSelDanceList.Count);
            for (int i = 0; i < m_objSelDanceList.Count; i++)
            {
                m_objSelDanceList[i].GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(false);
            }
            if (m_MainSelTrainButtonIndex < 0)
                m_MainSelTrainButtonIndex = 0;
            m_objMainSelTrainButtonList[m_MainSelTrainButtonIndex].SetActive(true);
            isSelTrainDance = false;
        }
    }
    /// <summary>
    /// Hides the first three rank icons, then shows the first two with fixed names and scores of
    /// 10086 * (i + 1), which gives 10086 and 20172. The third icon stays hidden. Needs at least
    /// three icons and two name and score labels.
    /// </summary>
    public void SetWorldRank()
    {
        for (int i = 0; i < 3; i++)
        {
            m_objWorldRankIconList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < 2; i++)
        {
            m_objWorldRankIconList[i].gameObject.SetActive(true);
            m_objWorldRankNameList[i].text = "你爹地"+i;
            m_objWorldRankNumList[i].text = string.Empty+ 10086 * (i+1);
        }
    }
    /// <summary>
    /// Writes fixed rank, star count and score text.
    /// </summary>
    public void SetMyBestRank()
    {
        m_labMyBestRank.text = string.Empty + 1008;
        m_labMyBestStar.text = "X" + 20;
        m_labMyBestNum.text = string.Empty + 100888;
    }
    
    /// <summary>
    /// Writes fixed name, dance-count and calorie text.
    /// </summary>
    public void SetMyPlayerInfo()
    {
        m_labMyPlayerInfoName.text = "咖喱阿三";
        m_labMyPlayerInfoSize.text = "本次赛季热舞 10086 次";
        m_labMyPlayerInfoCal.text = "累积消耗 65535 卡路里";
    }
    /// <summary>
    /// Writes fixed song, calorie and percentile text. It then turns off five star objects and
    /// turns the first three back on, showing a three-star rating. The list needs at least five
    /// entries.
    /// </summary>
    public void SetMyDanceInfo()
    {
        m_labMyDanceInfoName.text = "敢问路在何方";
        m_labMyDanceInfoCal.text = "12345678901";
        m_labMyDanceInfoLv.text = "超越了 58% 的用户";
        for (int i = 0; i < 5; i++)
        {
            m_objMyDanceStar[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            m_objMyDanceStar[i].SetActive(true);
        }
    }
    /// <summary>
    /// Every rank node ends up active and initialized with its own index; the second loop undoes
    /// the first loop's hide.
    /// </summary>
    public void SetDanceMainRankList()
    {
        for (int i = 0; i < m_objWorldDanceMainRankList.Count; i++)
        {
            m_objWorldDanceMainRankList[i].SetActive(false);
        }
        for (int i = 0; i < m_objWorldDanceMainRankList.Count; i++)
        {
            m_objWorldDanceMainRankList[i].SetActive(true);
            m_objWorldDanceMainRankList[i].GetComponent<WorldDanceMainRankNode>().init(i);
        }
    }
    public void SetErrorShow()
    {
        m_labErrorValue.text = "呦呦切克闹，我说开始你就跳！";
    }
    public void SetSelDanceMyInfo()
    {
        m_labSelDanceInfoRank.text = "25";
        m_labSelDanceInfoName.text = "咖喱阿三";
        m_labSelDanceInfoStar.text = "X18";
        m_labSelDanceInfoNum.text = "5146851561";
    }
    /// <summary>
    /// Rebuilds the twelve selectable dance nodes from the m_objSelDanceNode template.
    /// </summary>
    public void SetSelDanceList()
    {
        if(m_objSelDanceList == null)
            m_objSelDanceList = new List<GameObject>();
        for (int i = 0; i < m_objSelDanceList.Count; i++)
        {
            // Old clones are destroyed and the list cleared before new ones are added, so repeated
            // calls don't pile up nodes.
            Destroy(m_objSelDanceList[i]);
        }
        m_objSelDanceList.Clear();
        // The template is active during cloning so each clone starts active. It is hidden again
        // afterwards so only the clones show.
        m_objSelDanceNode.SetActive(true);
        //设置动态创建的要挑选的舞曲动态对象
        for (int i = 0; i < 12; i++)
        {
            GameObject m_objDCurNode = Instantiate(m_objSelDanceNode);
            m_objDCurNode.name = m_objSelDanceNode.name + i;
            // Assigning transform.parent keeps the world transform, so scale and local position
            // are set again after parenting.
            m_objDCurNode.transform.parent = m_objSelDanceListPanel.transform;
            m_objDCurNode.transform.localScale = Vector3.one;
            // Nodes sit 435 units apart starting at x = -440: node 0 at -440, node 2 at 430, node
            // 3 at 865.
            m_objDCurNode.transform.localPosition = new Vector3(-440+i*435,0, 0);
            m_objDCurNode.GetComponent<WorldDanceSelectNode>().m_objSel.SetActive(false);
            m_objSelDanceList.Add(m_objDCurNode);
        }
        m_objSelDanceNode.SetActive(false);
    }
    /// <summary>
    /// Shows the match view with its play button and rank list, fills the rank data and clears the
    /// button highlights, leaving index -1. Relies on setModel having hidden the other views first.
    /// </summary>
    public void OpenMatchUI()
    {
        m_labMainModelName.text = "比赛日";
        isMainRewardList = false;
        m_objMainModel.SetActive(true);
        m_ObjButtonPlayMatch.SetActive(true);
        m_ObjRankList.SetActive(true);
        SetWorldRank();
        SetMyBestRank();
        SetDanceMainRankList();
        for (int i = 0; i < m_objMainDanceButtonList.Count; i++)
        {
            m_objMainDanceButtonList[i].SetActive(false);
        }
        m_MainDanceButtonIndex = -1;
    }
    /// <summary>
    /// Shows the dance selection model with the player summary and match buttons. It rebuilds the
    /// dance node list and clears the match-select highlight to -1.
    /// </summary>
    public void OpenMatchSelectUI()
    {
        m_objDanceModel.SetActive(true);
        m_objSelDanceMyInfo.SetActive(true);
        m_objSelMatchButton.SetActive(true);
        SetSelDanceMyInfo();
        SetSelDanceList();
        for (int i = 0; i < m_objMainSelMatchButtonList.Count; i++)
        {
            m_objMainSelMatchButtonList[i].SetActive(false);
        }
        m_MainSelMatchButtonIndex = -1;
    }
    /// <summary>
    /// Shows the training view with player info, dance info and the second training panel. It
    /// clears the highlights and fills the rank, player and dance data.
    /// </summary>
    public void OpenTrainUI()
    {
        m_labMainModelName.text = "训练日";
        isMainRewardList = false;
        m_objMainModel.SetActive(true);
        m_ObjButtonPlayTrain.SetActive(true);
        m_objMyPlayerInfo.SetActive(true);
        m_objDanceInfo.SetActive(true);
        m_ObjTrainSecond.SetActive(true);
        for (int i = 0; i < m_objMainModelButtonList.Count; i++)
        {
            m_objMainModelButtonList[i].SetActive(false);
        }
        m_MainModelButtonIndex = -1;
        SetWorldRank();
        SetMyBestRank();
        SetMyBestRank();
        SetMyPlayerInfo();
        SetMyDanceInfo();
    }
    /// <summary>
    /// Works like the training view but shows the first training panel and leaves the dance info
    /// labels unfilled.
    /// </summary>
    public void OpenTrainFristUI()
    {
        m_labMainModelName.text = "训练日";
        isMainRewardList = false;
        m_objMainModel.SetActive(true);
        m_ObjButtonPlayTrain.SetActive(true);
        m_objMyPlayerInfo.SetActive(true);
        m_objDanceInfo.SetActive(true);
        m_ObjTrainFrist.SetActive(true);
        for (int i = 0; i < m_objMainModelButtonList.Count; i++)
        {
            m_objMainModelButtonList[i].SetActive(false);
        }
        m_MainModelButtonIndex = -1;
        SetWorldRank();
        SetMyBestRank();
        SetMyPlayerInfo();
    }
    /// <summary>
    /// Shows the selection model with the training buttons and hides the player summary. It puts
    /// focus on the buttons, rebuilds the twelve dance nodes and clears the button highlight to -1.
    /// </summary>
    public void OpenTrainSelectUI()
    {
        isMainRewardList = false;
        m_objDanceModel.SetActive(true);
        m_objSelDanceMyInfo.SetActive(false);
        m_objSelTrainButton.SetActive(true);
        isSelTrainDance = false;
        SetSelDanceList();
        for (int i = 0; i < m_objMainSelTrainButtonList.Count; i++)
        {
            m_objMainSelTrainButtonList[i].SetActive(false);
        }
        m_MainSelTrainButtonIndex = -1;
    }
    //触发比赛时的异常状态显示
    public void OpenErrorUI()
    {
        // Along with the error panel, fills the rank data shown beside it and resets the
        // error-view highlight to -1.
        isMainRewardList = false;
        m_objMainModel.SetActive(true);
        m_ObjErrorShow.SetActive(true);
        for (int i = 0; i < m_objMainErrorButtonList.Count; i++)
        {
            m_objMainErrorButtonList[i].SetActive(false);
        }
        m_MainErrorButtonIndex = -1;
        SetWorldRank();
        SetMyBestRank();
        SetErrorShow();
    }
    /// <summary>
    /// The full hide list runs before the switch so nothing from the previous view stays visible.
    /// Only the view's own Open method turns objects back on. A mode with no case, which Update can
    /// produce by advancing xx, leaves everything hidden.
    /// </summary>
    public void setModel(WorldDanceUiModel Model)
    {
        //设置模式
        m_UiModel = Model;
        Debug.Log(m_UiModel);
        //先隐藏通用ui
        m_objMainModel.SetActive(false);
        m_objDanceModel.SetActive(false);
        m_ObjButtonPlayMatch.SetActive(false);
        m_ObjButtonPlayTrain.SetActive(false);
        m_objMyPlayerInfo.SetActive(false);
        m_objDanceInfo.SetActive(false);
        m_ObjRankList.SetActive(false);
        m_ObjErrorShow.SetActive(false);
        m_ObjTrainFrist.SetActive(false);
        m_ObjTrainSecond.SetActive(false);
        m_objSelDanceMyInfo.SetActive(false);
        m_objSelMatchButton.SetActive(false);
        m_objSelTrainButton.SetActive(false);
        switch (Model)
        {
            case WorldDanceUiModel.MatchUI:
                OpenMatchUI();
                break;
            case WorldDanceUiModel.MatchSelectUI:
                OpenMatchSelectUI();
                break;
            case WorldDanceUiModel.TrainUI:
                OpenTrainUI();
                break;
            case WorldDanceUiModel.TrainFristUI:
                OpenTrainFristUI();
                break;
            case WorldDanceUiModel.TrainSelectUI:
                OpenTrainSelectUI();
                break;
            case WorldDanceUiModel.ErrorUI:
                OpenErrorUI();
                break;
        }
    }
    /// <summary>
    /// Starts the avatar download only when account data exists and its icon URL is not empty. An
    /// empty URL only logs an error, and missing account data does nothing.
    /// </summary>
    public void GetWxIconFromWWW()
    {
        if (GameManager.Ins.AccountMgr.userData != null)
        {
            GameUserData user = GameManager.Ins.AccountMgr.userData;
            if (!user.icon.Equals(string.Empty))
            {
                StartCoroutine(SetWXIcon());
            }
            else
            {
                Debug.LogError("==玩家头像的地址是空");
            }
        }
    }
    /// <summary>
    /// Waits for the WWW request to finish, then puts the downloaded texture on the first two rank
    /// icons, the player info icon and the selection info icon. The request is disposed when the
    /// using block ends, after these assignments.
    /// </summary>
    IEnumerator SetWXIcon()
    {
        using (WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon))
        {
            yield return www;
            for (int i = 0; i < 2; i++)
            {
                m_objWorldRankIconList[i].mainTexture = www.texture;
            }
            m_texMyPlayerInfoIcon.mainTexture = www.texture;
            m_texSelDanceInfoIcon.mainTexture = www.texture;
        }
    }
    /// <summary>
    /// Sets the overlay flag before showing the list, then passes this page to the list's init.
    /// </summary>
    public void ButOpenMainRewardList()
    {
        isMainRewardList = true;
        m_ObjMainRewardList.SetActive(true);
        m_ObjMainRewardList.GetComponent<WorldDanceRewardList>().initRewardList(this);
    }
    public void ButBack()
    {
        GoHome();
    }
    /// <summary>
    /// Acts only in the two select views, returning each to its parent view.
    /// </summary>
    public void ButSelTrainBack()
    {
        if (m_UiModel == WorldDanceUiModel.TrainSelectUI)
        {
            setModel(WorldDanceUiModel.TrainUI);
        }
        else if (m_UiModel == WorldDanceUiModel.MatchSelectUI)
        {
            setModel(WorldDanceUiModel.MatchUI);
        }
    }
    public void ButSelDance()
    {
        Debug.Log("[世界舞池]----选择训练歌曲！！！！！！");
        setModel(WorldDanceUiModel.TrainSelectUI);
    }
    public void ButBeginDance()
    {
        Debug.Log("[世界舞池]----开始准备比赛！！！！！！");
        setModel(WorldDanceUiModel.MatchSelectUI);
    }
    /// <summary>
    /// Starts a match with the first song in the "type_hot" classic library. It sets the match
    /// model, library, loading id and mode, and picks the background by the song's Id. It then
    /// unloads unused assets, starts the async in-game scene load and clears all UI. Every global
    /// is written before the load begins.
    /// </summary>
    public void ButPlayMatchDance()
    {
        Debug.Log("[世界舞池]----开始比赛！！！！！！");
        if (GameManager.m_DanceSelect == null)
            GameManager.m_DanceSelect = new DanceStaticConfig();
        GameManager.m_DanceSelect = GameManager.StaticDataMgr.ClassicLibDict["type_hot"][0];
        GameManager.Ins.CurDanceMatchModel = DanceMatchModel.MatchModel;
        GameManager.Ins.CurDanceLibrary = DanceLibrary.Classic;
        InLoading.m_DanceSelectID = GameManager.m_DanceSelect.NetID;
        GameManager.Ins.m_CurMode = GameMode.NormalMode;
        GameManager.StaticDataMgr.CurBgConfig = GameManager.StaticDataMgr.BgConfigList.GetConfigByMaterialNo(GameManager.m_DanceSelect.Id);
        Resources.UnloadUnusedAssets();
        GameManager.SceneAsyncLoading(GameManager.SceneID.S_InGame, ()=> { }, 1, true);
        GameManager.UIMgr.ClearAll();
    }
    /// <summary>
    /// Same sequence as ButPlayMatchDance, but with the first "type_children" entry, the training
    /// model and the children library.
    /// </summary>
    public void ButPlayTrainDance()
    {
        Debug.Log("[世界舞池]----开始训练！！！！！！");
        if (GameManager.m_DanceSelect == null)
            GameManager.m_DanceSelect = new DanceStaticConfig();
        GameManager.m_DanceSelect = GameManager.StaticDataMgr.ChildrenLibDict["type_children"][0];
        GameManager.Ins.CurDanceMatchModel = DanceMatchModel.TrainModel;
        GameManager.Ins.CurDanceLibrary = DanceLibrary.Children;
        InLoading.m_DanceSelectID = GameManager.m_DanceSelect.NetID;
        GameManager.Ins.m_CurMode = GameMode.NormalMode;
        GameManager.StaticDataMgr.CurBgConfig = GameManager.StaticDataMgr.BgConfigList.GetConfigByMaterialNo(GameManager.m_DanceSelect.Id);
        Resources.UnloadUnusedAssets();
        GameManager.SceneAsyncLoading(GameManager.SceneID.S_InGame, () => { }, 1, true);
        GameManager.UIMgr.ClearAll();
    }

    /// <summary>
    /// Adds the main menu page with its page info, resets the background volume to 1 and closes
    /// this page.
    /// </summary>
    void GoHome()
    {
       
        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "世界舞池", "世界舞池_进入");
        AudioBg.Inst.SetVolume(1);
        GameManager.UIMgr.Close<MenuWorldDanceMain>(true);
    }
    /// <summary>
    /// Each A key press logs the current numbered mode, increments xx and opens the next enum
    /// value, with no wrap-around.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.Log((WorldDanceUiModel)xx);
            xx++;
            setModel((WorldDanceUiModel)xx);
        }
    }
}
