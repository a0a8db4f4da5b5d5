/*
 * Builds and edits the list of dance logic nodes. CreateUiNodeList destroys the old rows and
 * clones one NodeUi row per node from a template. Selecting a row calls ShowLogicData, which fills
 * the detail inputs and activates NodeUiInfo. Every frame, NodeUiInfo then calls setLogicData to
 * write the inputs back into the node, and UpdateTime to keep each back time no later than the
 * next node's front time. M_DanceLogicData is set only by CreateUiNodeList, so UpdateTime needs
 * that to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeUiManager : MonoBehaviour {
    public Transform m_NodeUiParent;
    public GameObject m_NodeUiNode;
    public List<GameObject> m_NodeUiList;

    public GameObject m_UINodeList;
    public NodeUiInfo m_UINodeInfo;

    public GameObject m_SelectNode;

    public UIInput m_Group;
    public UIInput m_Time;
    public List<UIInput> m_inputWeight;
    public List<UIInput> m_inputAngleLimit;

    public UILabel m_FrontTime;
    public UILabel m_BackTime;

    public UILabel m_ListSum;

    private DanceLogicData M_DanceLogicData;
	// Use this for initialization
	void Start () {
        // The template row stays inactive so it never shows itself; CreateUiNodeList activates it
        // only while cloning.
        m_NodeUiNode.SetActive(false);
        m_UINodeList.SetActive(true);
        if (m_NodeUiList == null)
        {
            m_NodeUiList = new List<GameObject>();
        }
        m_NodeUiList.Clear();
        m_UINodeInfo.gameObject.SetActive(false);
	}
    /// <summary>
    /// 根据数据，创建点节条
    /// </summary>
    /// <param name="datas">数据</param>
    public void CreateUiNodeList(DanceLogicData datas)
    {
        M_DanceLogicData = datas;
        m_UINodeList.SetActive(true);
        for (int i = 0; i < m_NodeUiList.Count; i++)
        {
            // Destroy takes effect at the end of the frame, but the list is emptied at once, so
            // later code only sees the new rows.
            Destroy(m_NodeUiList[i]);
            m_NodeUiList[i] = null;
        }
        m_NodeUiList.Clear();
        // Clones copy the template's active state, so activating it first makes every new row
        // active.
        m_NodeUiNode.SetActive(true);

        m_ListSum.text = "列表总数 (" + datas.m_DanceLogicList.Count + ")";

        for (int i = 0; i < datas.m_DanceLogicList.Count; i++)
        {
            GameObject gameObject = Instantiate(m_NodeUiNode);
            gameObject.transform.parent = m_NodeUiParent;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localEulerAngles = Vector3.zero;
            // Rows stack downward 80 units apart: the first at y 0, the second at -80.
            gameObject.transform.localPosition = new Vector3(0, -80 * i, 0);

            NodeUi nodeUi = gameObject.GetComponent<NodeUi>();
            nodeUi.m_isSelect = false;
            nodeUi.m_id = datas.m_DanceLogicList[i].m_CurrentTime;
            nodeUi.m_DanceLogicNode = datas.m_DanceLogicList[i];
            nodeUi.m_NodeUiManager = this;
            // The label shows group, 1-based position and time, e.g. "(2)  [3]  12.5"; float.Parse
            // turns "12.50" into 12.5.
            nodeUi.m_LabDes.text = "(" + datas.m_DanceLogicList[i].m_GroupID + ")  [" + (i+1) + "]  " + float.Parse(datas.m_DanceLogicList[i].m_CurrentTime);
            m_NodeUiList.Add(gameObject);
        }
        for (int i = 0; i < m_NodeUiList.Count; i++)
        {
            // Every row gets the same list, which SelectThis uses to clear the other highlights.
            m_NodeUiList[i].GetComponent<NodeUi>().m_List = m_NodeUiList;
        }

        m_NodeUiNode.SetActive(false);
    }
    /// <summary>
    /// 更新界面数据
    /// </summary>
    public void setLogicData(DanceLogicNode datas)
    {
        int groupId;
        // Invalid group text leaves the old group unchanged; invalid window text leaves time,
        // front and back unchanged.
        if (int.TryParse(m_Group.value, out groupId))
        {
            datas.m_GroupID = groupId;
        }
        float window;
        if (float.TryParse(m_Time.value, out window))
        {
            datas.m_Time = m_Time.value;
            // The window is applied on both sides of the node time: time 10 with window 0.5 gives
            // front 9.5 and back 10.5.
            datas.m_FrontTime = "" + (float.Parse(datas.m_CurrentTime) - window);
            datas.m_BackTime = "" + (float.Parse(datas.m_CurrentTime) + window);
        }

        if (datas.m_AngleLimits == null)
        {
            datas.m_AngleLimits = new List<string>();
        }
        if (datas.m_Weight == null)
        {
            datas.m_Weight = new List<string>();
        }

        // Limits and weights are rebuilt from the inputs on every call, one entry per input field,
        // empty fields included.
        datas.m_AngleLimits.Clear();
        datas.m_Weight.Clear();

        for (int i = 0; i < m_inputAngleLimit.Count; i++)
        {
            datas.m_AngleLimits.Add(m_inputAngleLimit[i].value);
        }
        for (int i = 0; i < m_inputWeight.Count; i++)
        {
            datas.m_Weight.Add(m_inputWeight[i].value);
        }
    }

    /// <summary>
    /// 更新时间，后时间不能比下一个节点的前时间大
    /// </summary>
    public void UpdateTime()
    {
        // A single forward pass clips node i's back time to node i+1's front time; for example,
        // back 10.5 with next front 10.2 sets back to 10.2. A non-numeric time throws.
        for (int i = 0; i < M_DanceLogicData.m_DanceLogicList.Count-1; i++ )
        {
            float nowBackTime = float.Parse(M_DanceLogicData.m_DanceLogicList[i].m_BackTime);
            float nextBackTime = float.Parse(M_DanceLogicData.m_DanceLogicList[i+1].m_FrontTime);
            if (nowBackTime > nextBackTime)
            {
                M_DanceLogicData.m_DanceLogicList[i].m_BackTime = M_DanceLogicData.m_DanceLogicList[i+1].m_FrontTime;
            }
        }
    }

    /// <summary>
    /// 在右边显示数据
    /// </summary>
    public void ShowLogicData(DanceLogicNode datas)
    {
        m_UINodeInfo.gameObject.SetActive(true);
        m_UINodeInfo.m_DanceLogicNode = datas;

        m_Group.value = "" + datas.m_GroupID;
        m_Time.value = datas.m_Time;
        m_FrontTime.text = datas.m_FrontTime;
        m_BackTime.text = datas.m_BackTime;
        // Inputs are blanked first, so fields beyond the stored count don't keep the previous
        // node's values.
        for (int i = 0; i < m_inputAngleLimit.Count; i++)
        {
            m_inputAngleLimit[i].value = "";
        }
        for (int i = 0; i < m_inputWeight.Count; i++)
        {
            m_inputWeight[i].value = "";
        }
        if (datas.m_AngleLimits != null)
        {
            for (int i = 0; i < datas.m_AngleLimits.Count; i++)
            {
                m_inputAngleLimit[i].value = datas.m_AngleLimits[i];
            }
        }
        if (datas.m_Weight != null)
        {
            for (int i = 0; i < datas.m_Weight.Count; i++)
            {
                m_inputWeight[i].value = datas.m_Weight[i];
            }
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
