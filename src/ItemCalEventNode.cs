/*
 * Drives one calorie task entry. init copies a task node's reward, description, progress and
 * status into the widgets, and the button handler acts on that stored status. An unfinished task
 * sends the player to the dance menu. A reached task posts a reward claim and a task list request,
 * and their replies update the shared calorie manager and rebuild the calorie page's day and week
 * lists.
 */
using UnityEngine;

using System;

public class ItemCalEventNode : MonoBehaviour
{
    public ItemBtnAttr btnAttr;

    public UISprite m_EventIcon;
    public UILabel m_UserCal;
    public GameObject m_JLIconA;
    public GameObject m_JLIconB;
    public UILabel m_JLValueA;
    public UILabel m_JLValueB;
    public UISprite m_spBar;
    public UILabel m_spBarValue;
    //卡路里菜单
    public GameObject m_MenuCaloriePage;
    public GameObject m_selected;
    public GameObject m_selectat;
    public GameObject m_selectatFont;
    public GameObject m_success;
    public UISprite m_Circle;
    //DatePeriod
    public string datePeriod;
    public int taskId;
    public GameObject m_red;
    //按钮状态
    private int reachStatus;//按钮状态 1达成
    //图片名称
    //初始状态
    private const string UnfinishSpriteName = "Btn_DayTask";
    //选中状态
    private const string RewardSpriteName = "Btn_WeekTask";

    //初始状态
    private const string UnfinishFrameName = "Frame_DayTask";
    //选中状态
    private const string RewardFrameName = "Frame_WeekTask";

    public void Start()
    {
        m_selectat.SetActive(false);
    }

    public void OnHoverOver(GameObject go)
    {
        btnAttr.Hover(true);
    }

    public void OnHoverOut()
    {
        m_selectat.SetActive(false);
        btnAttr.Hover(false);
    }

    public void ButOpenGetJL()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);

        // Status 0 leaves the calorie page for the dance menu and status 1 claims the reward; any
        // other value, such as 2, only plays the click sound.
        switch (reachStatus)
        {
            case 0:
                // The calorie page's selection and title state are reset before it closes, leaving
                // it on page 0 with no item selected.
                MenuCaloriePage page = m_MenuCaloriePage.GetComponent<MenuCaloriePage>();
                page.ItemUnSelected(true);
                page.selectedPage = 0;
                page.TitleSelected(false);


                GameManager.UIMgr.Add<MenuClassicDance>();
                GameManager.UIMgr.Close<MenuCaloriePage>(true);
                break;
            case 1:
                SendGetCalJL CalSend = new SendGetCalJL();
                CalSend.taskId = taskId;
                CalSend.datePeriod = datePeriod;

                // Both posts sit between InitHttp and SendServer on the shared request instance,
                // and the task list reply is the one that rebuilds the lists after the claim.
                At.Networking.MyUnityWebRequest.Instance.InitHttp("reSendGetCalJL");
                DanceNetwork.Post_SendGetCalJL(CalSend, SendGetCalJL);
                DanceNetwork.Post_SendCalorieTaskList(SendCalorieTaskList);
                At.Networking.MyUnityWebRequest.Instance.SendServer();
                break;
        }


    }

    //发送获取奖励回复
    public void SendGetCalJL(RecvGetCalJLList JL)
    {
        GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList = JL;
        // The coin balance is taken from the claim reply, not computed by adding the reward
        // locally.
        GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin = GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.calorieCoin;

    }

    public void SendCalorieTaskList(CalEvent_SendCalorieTaskList CalorieTaskList)
    {
        // Stores the refreshed task list, then rebuilds both lists, refreshes the home page red
        // dot only if that page exists, and calls WeekJLOpen last.
        GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList = CalorieTaskList;
        m_MenuCaloriePage.GetComponent<MenuCaloriePage>().CreateDayEventList();
        m_MenuCaloriePage.GetComponent<MenuCaloriePage>().CreateWeekEventList();
        GameManager.UIMgr.Get<MenuHomePage>()?.UpDateEventRed();
        m_MenuCaloriePage.GetComponent<MenuCaloriePage>().WeekJLOpen();
    }

    public void init(CalEvent_SendCalorieTaskNode TaskNode, BtnCommonAttr attr)
    {
        btnAttr.SetBtnCommonAttr(attr);
        //DatePeriod
        datePeriod = TaskNode.datePeriod;
        taskId = TaskNode.id;

        //活动图标
        m_JLIconA.SetActive(true);
        m_JLValueA.text = "X" + TaskNode.calorieCoin;

        //卡路里描述
        m_UserCal.text = TaskNode.intro;
        //bar
        m_spBar.fillAmount = TaskNode.reachPercent / 100f;
        m_spBarValue.text = "(" + TaskNode.reachPercent + "%)";
        m_EventIcon.spriteName = TaskNode.taskPic;

        // The second reward icon shows whenever scoreMultiple is non-zero, but its text is always
        // X1.
        if (TaskNode.scoreMultiple == 0)
        {
            m_JLIconB.SetActive(false);
        }
        else
        {
            m_JLIconB.SetActive(true);
            m_JLValueB.text = "X" + "1";
        }



        // When reachStatus is null, the stored status keeps its previous value. On a fresh
        // component that value is 0, so the button acts as unfinished.
        if (TaskNode.reachStatus != null)
        {
            //选中状态
            reachStatus = Convert.ToInt32(TaskNode.reachStatus);


            // Statuses 0 and 1 share the selectable look and differ only in the red dot, which
            // marks a claimable reward. Status 2 hides the selection and shows the success mark,
            // and other values leave the widgets unchanged.
            switch (reachStatus)
            {
                case 0:
                    m_selectat.GetComponent<UISprite>().enabled = true;
                    m_selectatFont.GetComponent<UISprite>().enabled = true;
                    m_selectat.SetActive(true);
                    m_selected.SetActive(true);
                    m_success.SetActive(false);
                    m_red.SetActive(false);

                    break;
                case 1:
                    m_selectat.GetComponent<UISprite>().enabled = true;
                    m_selectatFont.GetComponent<UISprite>().enabled = true;
                    m_selectat.SetActive(true);
                    m_selected.SetActive(true);
                    m_success.SetActive(false);
                    m_red.SetActive(true);
                    break;
                case 2:
                    m_selectat.GetComponent<UISprite>().enabled = false;
                    m_selectatFont.GetComponent<UISprite>().enabled = false;
                    m_selectat.SetActive(false);
                    m_selected.SetActive(false);
                    m_success.SetActive(true);
                    m_red.SetActive(false);
                    break;
            }
        }

    }
}
