/*
 * Fills one result rank-list row with fixed values built from its index. When the row starts, it
 * loads the logged-in user's icon into the row texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class WorldDanceResultRankNode : MonoBehaviour
{
    public UILabel m_labRankLv;
    public UILabel m_labRankName;
    public UILabel m_labRankStar;
    public UILabel m_labRankNum;
    public UILabel m_labRewardName1;
    public UILabel m_labRewardName2;
    public UILabel m_labRewardNum1;
    public UILabel m_labRewardNum2;
    public List<GameObject> m_objReward;
    public UITexture m_TexRankIcon;

    public void init(int id)
    {
        // Zero-based: id 0 shows rank 1; the number is 10086 times id, so id 2 shows 20172.
        m_labRankLv.text = "" + (id + 1);
        m_labRankName.text = "阿" + id;
        m_labRankStar.text = "X" + 15;
        m_labRankNum.text = "" + 10086 * id;

        // Both reward entries are hidden, then only the first is re-shown, though both sets of
        // labels are filled.
        for (int i = 0; i < 2; i++)
        {
            m_objReward[i].SetActive(false);
        }
        for (int i = 0; i < 1; i++)
        {
            m_objReward[i].SetActive(true);
        }
        m_labRewardName1.text = "运动币";
        m_labRewardName2.text = "运动币";
        m_labRewardNum1.text = "X" + 10;
        m_labRewardNum2.text = "X" + 15;
    }
    public void GetWxIconFromWWW()
    {
        // The download starts only when user data exists and its icon address is non-empty.
        if (GameManager.Ins.AccountMgr.userData != null)
        {
            GameUserData userData = GameManager.Ins.AccountMgr.userData;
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
            // The texture is set once the request completes and before the WWW is disposed.
            m_TexRankIcon.mainTexture = www.texture;
        }
    }
    void Start ()
    {
        GetWxIconFromWWW();
    }
    void Update ()
    {
	
    }
}
