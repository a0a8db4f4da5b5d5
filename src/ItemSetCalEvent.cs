/*
 * A card for one calorie challenge plan: init fills its labels from a plan node, and hovering
 * enlarges the card and shows its select button.
 */
using UnityEngine;

public class ItemSetCalEvent : MonoBehaviour {
    //TAb  Title  目标能量  时长  KCoin 点击
    public UILabel m_LabTab;
    public UILabel m_LabDes;
    public UILabel m_LabTime;
    public UILabel m_LabJL;
    public UILabel m_LabNeedCal;
    public GameObject m_SelectButton;

    void Start() {
        m_SelectButton.SetActive(false);
    }

    public void OnHoverOver()
    {
        gameObject.transform.localScale = Vector3.one * 1.1f;
        m_SelectButton.SetActive(true);
    }

    public void OnHoverOut()
    {
        gameObject.transform.localScale = Vector3.one;
        m_SelectButton.SetActive(false);
    }

    public void init(CalEvent_ChallengePlans_Node nodeData)
    {
        // The tab shows the challenge name followed by "per day" and the required amount in
        // kilocalories.
        m_LabTab.text = "[BBFF03FF]" + nodeData.challengeName + "/[-]每天" + nodeData.reachRequire+"千卡";
        m_LabDes.text = "" + nodeData.intro;
        // The time is 30 per 100 of reachRequire, truncated: 250 gives 75.
        m_LabTime.text = "" + (int)((nodeData.reachRequire / 100f) * 30f);
        m_LabJL.text = "*"+nodeData.WeeklyCalorieCoin;
        // Seven times the daily requirement gives the weekly total: 250 gives 1750.
        m_LabNeedCal.text = "" + nodeData.reachRequire*7;
    }
}
