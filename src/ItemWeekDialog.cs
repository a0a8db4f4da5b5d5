/*
 * A weekly reward dialog. init reads the reward list from CaloriesMgr, shows and places one to
 * three panels to match its count, and fills their name and value labels. It then updates the coin
 * text on the calorie page and, when one exists, on the medal page.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemWeekDialog : MonoBehaviour
{
    public GameObject m_MenuCaloriePage;
    public List<GameObject> m_objPanel;
    public List<UILabel> m_labName;
    public List<UILabel> m_labValue;
    public List<UISprite> m_spIcon;

    public void start()
    {
 
    }

    public void init()
    {
        // All panels are hidden first, so a count outside 1 to 3 leaves none shown.
        for (int i = 0; i < m_objPanel.Count; i++)
        {
            m_objPanel[i].SetActive(false);
        }
        if (GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.count == 1)
        {
            m_objPanel[0].SetActive(true);
            m_objPanel[0].transform.localPosition = new Vector3(0f, 45, 0f);
        }

        // Two rewards sit at x -200 and 200. Three put the first in the centre and the others at
        // -250 and 250.
        if (GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.count == 2)
        {
            m_objPanel[0].SetActive(true);
            m_objPanel[1].SetActive(true);
            m_objPanel[0].transform.localPosition = new Vector3(-200, 45, 0f);
            m_objPanel[1].transform.localPosition = new Vector3(200, 45, 0f);
        }

        if (GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.count == 3)
        {
            m_objPanel[0].SetActive(true);
            m_objPanel[1].SetActive(true);
            m_objPanel[2].SetActive(true);
            m_objPanel[0].transform.localPosition = new Vector3(0f, 45, 0f);
            m_objPanel[1].transform.localPosition = new Vector3(-250f, 45, 0f);
            m_objPanel[2].transform.localPosition = new Vector3(250, 45, 0f);
        }


        // Loops up to count, so the label lists need at least that many entries.
        for (int j = 0; j < GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.count; j++)
        {
            m_labName[j].text = "" + GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.GetCalJLNode[j].rewardName;
            m_labValue[j].text = "" + GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.GetCalJLNode[j].rewardCount;
        }

        m_MenuCaloriePage.GetComponent<MenuCaloriePage>().medalCoin.text = "*" + GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin ;
        // The medal page is updated only when UIMgr returns one.
        if (GameManager.UIMgr.Get<MenuMedalPage>() != null)
        {
            GameManager.UIMgr.Get<MenuMedalPage>().medalCoin.text = "*" + GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin;
        }
    }


    public void CloseMenu()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        gameObject.SetActive(false);
    }
}
