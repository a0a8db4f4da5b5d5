/*
 * Reward popup that downloads the logged-in user's icon on start and counts down seven seconds. A
 * label shows the whole seconds left, and the object deactivates itself when time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class WorldDanceMainReward : MonoBehaviour
{
    //reward标题
    public UILabel m_LabRewardName;
    public UILabel m_LabRewardNameYz;
    //reward描述
    public UILabel m_labRewardDes;
    //头像
    public UITexture m_texPlayerIcon;
    //姓名
    public UILabel m_labPlayerName;
    //榜单
    public UILabel m_labNumber;
    public UILabel m_labAllNumber;
    //自动关闭
    public UILabel m_labCloseTime;
    //记录自动气泡显示时间
    private float m_CloseTime;

    //内部节点1
    public GameObject m_ObjRewardNode1;
    public UILabel m_labRewardNodeNum1;
    public UILabel m_labRewardNodeName1;
    public UISprite m_SpRewardNodeIcon1;

    //内部节点2
    public GameObject m_ObjRewardNode2;
    public UILabel m_labRewardNodeNum2;
    public UILabel m_labRewardNodeName2;
    public UISprite m_SpRewardNodeIcon2;

    //内部节点3
    public GameObject m_ObjRewardNode3;
    public UILabel m_labRewardNodeNum3;
    public UILabel m_labRewardNodeName3;
    public UISprite m_SpRewardNodeIcon3;

    #region init
    public void init()
    {
        if (GameManager.Ins.AccountMgr.userData != null)
        {
            GameUserData userData = GameManager.Ins.AccountMgr.userData;
            // The icon is fetched only when user data exists and its address is not empty.
            if (!userData.icon.Equals(string.Empty))
            {
                StartCoroutine(SetWXIcon());
            }
            else
            {
            }
        }
    }

    IEnumerator SetWXIcon()
    {
        using (WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon))
        {
            yield return www;
            m_texPlayerIcon.mainTexture = www.texture;
        }
    }

    void Start ()
    {
        // Timer and label both start at 7 so the first frame matches the text.
        m_CloseTime = 7;
        m_labCloseTime.text = "点击按钮继续 （7s）";
        init();
    }

    private void UpDateCloseTime()
    {
        // Subtracts the elapsed frame time, so the wait is about 7 s at any frame rate.
        m_CloseTime -= Time.deltaTime;
        // Clamping to 0 keeps the last text at 0s; deactivating the object also stops Update,
        // ending the countdown.
        if (m_CloseTime <= 0)
        {
            m_CloseTime = 0;
            this.gameObject.SetActive(false);
        }
        // The cast truncates: 6.4 seconds left shows 6s.
        m_labCloseTime.text = "点击按钮继续 （" + (int)m_CloseTime + "s）";
    }

    void Update ()
    {
        UpDateCloseTime();
    }

    #endregion
}
