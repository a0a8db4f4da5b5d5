/*
 * Lays out six reward entries in two columns and three rows by cloning a template under a panel,
 * and hides the whole list when ButClose is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WorldDanceRewardList : MonoBehaviour
{
    public UILabel m_LabMyNum;
    public GameObject m_RewardListPanel = null;
    public GameObject m_RewardListNode = null;
    public MenuWorldDanceMain m_DanceMain = null;

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Each call adds six more clones; clones from earlier calls are not removed.
    /// </summary>
    public void initRewardList(MenuWorldDanceMain DanceMain)
    {
        m_DanceMain = DanceMain;
        m_RewardListNode.SetActive(true);
        int heightCout = 0; //纵向的数量
        int height = 1200; //其他的行和第一行的间距差
        for (int index = 0; index < 6; index++)
        {
            GameObject m_RewardListObj = Instantiate(m_RewardListNode) as GameObject;
            m_RewardListObj.name = m_RewardListNode.name + index;
            m_RewardListObj.transform.parent = m_RewardListPanel.transform;
            m_RewardListObj.transform.localScale = Vector3.one;
            // index / 6 is 0 for all six, so x is -490 or 80 by index parity and y steps 100, 0,
            // -100 for each pair. Index 3 lands at (80, 0).
            m_RewardListObj.transform.localPosition = new Vector3((index / 6) * height - 490 + 570 * (index % 2), 100 - 100 * (index % 6 / 2), 0);
            // Every entry gets the small ID label, the text "1名" and two visible item slots.
            m_RewardListObj.GetComponent<WorldDanceRewardNode>().init(true, "1名", 2);
        }
        m_RewardListNode.SetActive(false);



    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ButClose()
    {
        this.gameObject.SetActive(false);
    }

}
