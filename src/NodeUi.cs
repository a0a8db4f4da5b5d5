/*
 * One selectable row in the logic-node list that NodeUiManager builds. Selecting it clears the
 * highlight on every row in the shared list, then seeks DanceToolEditor's video to this node's
 * time plus mPlayGap, rounded to one decimal. Finally it shows the node in the manager's detail
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class NodeUi : MonoBehaviour {
    public NodeUiManager m_NodeUiManager;
    public string m_id;
    public UILabel m_LabDes;
    public bool m_isSelect;
    public List<GameObject> m_List;
    public GameObject m_Select;
    public DanceLogicNode m_DanceLogicNode;
	// Use this for initialization
	void Start () {
        m_isSelect = false;
        m_Select.SetActive(false);
	}
	
    public void SelectThis()
    {
        for (int i = 0; i < m_List.Count; i++)
        {
            // m_List includes this row too, so it is cleared here and then set again below.
            m_List[i].GetComponent<NodeUi>().m_isSelect = false;
            m_List[i].GetComponent<NodeUi>().m_Select.SetActive(false);
        }
        m_isSelect = true;
        m_Select.SetActive(true);
        // m_id holds the node time as text and is parsed with the current culture. For example,
        // "12.34" with mPlayGap 0.5 gives 12.84, which is seeked as 12.8.
        double id = double.Parse(m_id) + MonoSingleton<DanceToolEditor>.instance.mgr.mPlayGap;
        MonoSingleton<DanceToolEditor>.instance.vPlayer.time = double.Parse(id.ToString("0.0"));
        m_NodeUiManager.ShowLogicData(m_DanceLogicNode);
        Debug.Log(double.Parse(id.ToString("0.0")));
    }
	// Update is called once per frame
	void Update () {
        
	}
}
