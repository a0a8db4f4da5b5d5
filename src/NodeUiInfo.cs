using UnityEngine;

public class NodeUiInfo : MonoBehaviour {
    public NodeUiManager m_NodeUiManager;
    public DanceLogicNode m_DanceLogicNode;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Writes the panel's inputs back into the shown node every frame, then re-clamps
        // neighbouring times.
        if (m_DanceLogicNode != null && m_NodeUiManager != null)
        {
            m_NodeUiManager.setLogicData(m_DanceLogicNode);
            m_NodeUiManager.UpdateTime();
        }
	}
}
