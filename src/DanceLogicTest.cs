/*
 * Exercises DanceLogicData at scene start. It adds ten nodes with group ids 0 to 9 and times 0.1,
 * 0.14, 0.18 and so on, logs each node's group, time and list index, then logs the whole object as
 * JSON through LitJson.
 */
using LitJson;
using UnityEngine;

public class DanceLogicTest : MonoBehaviour
{
    public DanceLogicData m_DanceLogicData;
    void Start()
    {
        m_DanceLogicData = new DanceLogicData();

        for (int i = 0; i < 10; i++)
        {
            DanceLogicNode node = new DanceLogicNode();
            node.m_GroupID = i;
            node.m_CurrentTime = "" + (0.1f + i * 0.04f);
            // Times rise with i, so each re-sort leaves the order unchanged.
            m_DanceLogicData.AddDeviation(node);
        }
        DanceLogicNode tempNode = new DanceLogicNode();
        tempNode.m_GroupID = 100;
        tempNode.m_CurrentTime = "1";
        for (int i = 0; i < m_DanceLogicData.m_DanceLogicList.Count; i++)
        {
            Debug.Log(m_DanceLogicData.m_DanceLogicList[i].m_GroupID + "==========================" + m_DanceLogicData.m_DanceLogicList[i].m_CurrentTime);

            Debug.Log("==========================" + m_DanceLogicData.GetDeviationIndex(m_DanceLogicData.m_DanceLogicList[i]));

        }
        Debug.Log(JsonMapper.ToJson(m_DanceLogicData));
    }
    void Update() { }
}
