/*
 * Drives a plan picker with two tabs: the current plan and next week's plan. OpenDay shows the
 * plan that matches caloriePlanChoice. OpenWeek either shows the chosen next-week plan or, when
 * none is chosen, lays the first two plans side by side; setSelect then highlights one and
 * SelectModel submits it. Submitting posts the choice, fetches the challenge settings again into
 * CaloriesMgr, and hides this object. All state is read from GameManager.CaloriesMgr, whose
 * settings and plan list are used as soon as Start runs.
 */
using At.Networking;
using UnityEngine;
using UnityEngine.UI;

public class ItemWeekSelectLv : MonoBehaviour
{
    public GameObject m_MenuCaloriePage;
    /// <summary>
    /// 0 marks the left card (day panel) and 1 the right card (week panel). Any other value marks
    /// neither.
    /// </summary>
    private int m_isLeft;
    public GameObject m_WeekTab;
    public GameObject m_DayTab;
    public GameObject m_WeekPanel;
    public GameObject m_DayTabPanel;
    public UILabel m_WeekDes;
    public UILabel m_WeekFont;
    public UILabel m_DayFont;
    public GameObject m_Tab;
    /// <summary>
    /// True while the next-week tab is shown. Only then can the Select methods submit a choice.
    /// </summary>
    public bool isWeek = true;
    void Start()
    { init(); }
    public void init()
    {
        m_WeekPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
        m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
        isWeek = false;
        OpenDay();
    }
    public void SelectEseay()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        if (isWeek)
        {
            // An empty next-week choice means none is set yet, so the easy plan is posted. This
            // field must not be null, because CompareTo is called on it. If a choice already
            // exists, or on the current tab, the picker just closes.
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
            {
                CalSet calSet = new CalSet();
                calSet.caloriePlanChoiceNextWeek = "easy_train";
                // Each request goes in this order: InitHttp, then the DanceNetwork call with its
                // callback, then SendServer.
                At.Networking.MyUnityWebRequest.Instance.InitHttp("reSendGetCalType");
                DanceNetwork.Post_SendSetCalType(calSet, SendSetCalType);
                At.Networking.MyUnityWebRequest.Instance.SendServer();
            }
            else
            {
                m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Reply to the plan post. The result is only logged, and whatever the code, the challenge
    /// settings are fetched again.
    /// </summary>
    public void SendSetCalType(Recv_CalSet CalSet)
    {
        Debug.LogWarning(CalSet.code + "===================" + CalSet.msg);
        At.Networking.MyUnityWebRequest.Instance.InitHttp("reSendSetCalType");
        DanceNetwork.Get_SendChallengeSet(SendChallengeSet);
        At.Networking.MyUnityWebRequest.Instance.SendServer();
    }
    public void SendChallengeSet(CalEvent_ChallengeSet ChallengeSet)
    {
        Debug.LogWarning(ChallengeSet.caloriePlanChoice + "===================" + ChallengeSet.caloriePlanChoiceNextWeek);
        // Replaces the cached settings. Once the server reports a next-week choice, a later
        // OpenWeek shows that plan instead of both cards.
        GameManager.CaloriesMgr.m_CalEvent_ChallengeSet = ChallengeSet;
        m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
        this.gameObject.SetActive(false);
    }

    public void SelectHard()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        if (isWeek)
        {
            Debug.LogWarning(GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek);
            Debug.LogWarning(GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty));
            // Same flow as SelectEseay, but posts challenge_train.
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
            {
                CalSet calSet = new CalSet();
                calSet.caloriePlanChoiceNextWeek = "challenge_train";
                At.Networking.MyUnityWebRequest.Instance.InitHttp("reSendSetCalType");
                DanceNetwork.Post_SendSetCalType(calSet, SendSetCalType);
                At.Networking.MyUnityWebRequest.Instance.SendServer();
            }
            else
            {
                m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// In the side-by-side layout, the day panel holds data[0] at x -370 and the week panel holds
    /// data[1] at x 370. So 0 highlights the left card and 1 the right card.
    /// </summary>
    public void setSelect(int isLeft)
    {
        m_isLeft = isLeft;
        if (m_isLeft == 0)
        {
            m_WeekPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
            m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOver();
        }
        else if (m_isLeft == 1)
        {
            m_WeekPanel.GetComponent<ItemSetCalEvent>().OnHoverOver();
            m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
        }
        else
        {
            m_WeekPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
            m_DayTabPanel.GetComponent<ItemSetCalEvent>().OnHoverOut();
        }
    }
    /// <summary>
    /// Maps the highlighted card to the matching Select method: 0 goes to easy, 1 to hard, and any
    /// other value does nothing.
    /// </summary>
    public void SelectModel()
    {
        if (m_isLeft == 0)
        { SelectEseay(); }
        else if (m_isLeft == 1)
        { SelectHard(); }
    }
    /// <summary>
    /// Switches to whichever tab is not currently shown.
    /// </summary>
    public void SetWeek()
    {
        if (!isWeek)
        { OpenWeek(); }
        else
        { OpenDay(); }
    }
    public void OpenDay()
    {
        m_WeekTab.SetActive(false);
        m_WeekTab.transform.localScale = new Vector3(1, 1, 1);
        m_DayTab.SetActive(true);
        // The active tab is drawn at 1.5 vertical scale with black text. The day tab's negative
        // scale mirrors it on both axes.
        m_DayTab.transform.localScale = new Vector3(-1, -1.5f, 1);
        m_WeekFont.color = Color.white;
        m_DayFont.color = Color.black;
        isWeek = false;
        // A current choice of challenge_train shows the week panel, and any other value shows the
        // day panel, each centred at x 0. The panel is filled with the first plan whose
        // challengeFlag equals the choice. With no match, the panel keeps its previous content.
        if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo("challenge_train") == 0)
        {
            m_WeekPanel.SetActive(true);
            m_WeekDes.gameObject.SetActive(false);
            m_WeekPanel.transform.localPosition = new Vector3(0, m_WeekPanel.transform.localPosition.y, m_WeekPanel.transform.localPosition.z);
            m_DayTabPanel.SetActive(false);
            for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
            {
                if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
                {
                    m_WeekPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i]);
                    break;
                }
            }
        }
        else
        {
            m_WeekPanel.SetActive(false);
            m_WeekDes.gameObject.SetActive(false);
            m_DayTabPanel.SetActive(true);
            m_DayTabPanel.transform.localPosition = new Vector3(0, m_DayTabPanel.transform.localPosition.y, m_DayTabPanel.transform.localPosition.z);
            for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
            {
                if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
                {
                    m_DayTabPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i]);
                    break;
                }
            }
        }
    }
    public void OpenWeek()
    {
        isWeek = true;
        // With no next-week choice, everything is first reset and hidden, then cards are shown by
        // plan count. 0 plans leave both hidden. 1 plan shows data[0] on the left. 2 or more also
        // show data[1] on the right, plus the week tab.
        if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
        {
            m_WeekTab.SetActive(false);
            m_WeekTab.transform.localScale = new Vector3(1, 1, 1);
            m_WeekPanel.SetActive(false);
            m_WeekDes.gameObject.SetActive(true);
            m_DayTab.SetActive(false);
            m_DayTab.transform.localScale = new Vector3(-1, -1, 1);
            m_WeekFont.color = Color.white;
            m_DayFont.color = Color.white;
            m_DayTabPanel.SetActive(false);
            m_DayTabPanel.transform.localPosition = new Vector3(0, m_DayTabPanel.transform.localPosition.y, m_DayTabPanel.transform.localPosition.z);
            m_WeekPanel.transform.localPosition = new Vector3(0, m_WeekPanel.transform.localPosition.y, m_WeekPanel.transform.localPosition.z);
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count > 0)
            {
                m_WeekDes.gameObject.SetActive(true);
                m_DayTabPanel.SetActive(true);
                m_DayTabPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[0]);
                m_DayTabPanel.transform.localPosition = new Vector3(-370, m_DayTabPanel.transform.localPosition.y, m_DayTabPanel.transform.localPosition.z);
            }
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count > 1)
            {
                m_WeekTab.SetActive(true);
                m_WeekTab.transform.localScale = new Vector3(1, 1.5f, 1);
                m_WeekFont.color = Color.black;
                m_WeekPanel.SetActive(true);
                m_WeekDes.gameObject.SetActive(true);
                m_WeekPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[1]);
                m_WeekPanel.transform.localPosition = new Vector3(370, m_WeekPanel.transform.localPosition.y, m_WeekPanel.transform.localPosition.z);
            }
        }
        else
        {
            // With a choice made, the week tab is active and only the panel for that choice is
            // shown, centred. challenge_train uses the week panel; any other value uses the day
            // panel.
            m_WeekTab.SetActive(true);
            m_WeekTab.transform.localScale = new Vector3(1, 1.5f, 1);
            m_WeekFont.color = Color.black;
            m_DayTab.SetActive(false);
            m_DayTab.transform.localScale = new Vector3(-1, -1, 1);
            m_DayFont.color = Color.white;
            m_WeekPanel.SetActive(false);
            m_WeekDes.gameObject.SetActive(true);
            m_DayTabPanel.SetActive(false);
            m_WeekPanel.transform.localPosition = new Vector3(0, m_WeekPanel.transform.localPosition.y, m_WeekPanel.transform.localPosition.z);
            m_DayTabPanel.transform.localPosition = new Vector3(0, m_DayTabPanel.transform.localPosition.y, m_DayTabPanel.transform.localPosition.z);
            if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo("challenge_train") == 0)
            {
                m_WeekPanel.SetActive(true);
                m_WeekDes.gameObject.SetActive(true);
                for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
                {
                    if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
                    {
                        m_WeekPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i]);
                        break;
                    }
                }
            }
            else
            {
                m_DayTabPanel.SetActive(true);
                for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
                {
                    if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
                    {
                        m_DayTabPanel.GetComponent<ItemSetCalEvent>().init(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i]);
                        break;
                    }
                }
            }
        }
    }
}
