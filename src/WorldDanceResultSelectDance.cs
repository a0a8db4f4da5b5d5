/*
 * Builds a horizontal row of 12 dance entries by cloning a template node under a panel, clearing
 * any earlier clones first, and runs this once from Start. Each clone starts with its selection
 * marker hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldDanceResultSelectDance : MonoBehaviour
{
    public List<GameObject> m_objSelDanceList = null;
    public GameObject m_objSelDanceListPanel = null;
    public GameObject m_objSelDanceNode = null;


    // Start is called before the first frame update
    void Start()
    {
        SetSelDanceList();

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Can be called again: the clones from the last call are destroyed and the list is refilled,
    /// so there are never more than 12 at a time.
    /// </summary>
    public void SetSelDanceList()
    {
        if (m_objSelDanceList == null)
        {
            m_objSelDanceList = new List<GameObject>();
        }

        for (int index = 0; index < m_objSelDanceList.Count; index++)
        {
            Destroy(m_objSelDanceList[index]);
        }
        m_objSelDanceList.Clear();


        // The template is switched on only while cloning so the copies are created active, then
        // switched off again.
        m_objSelDanceNode.SetActive(true);
        for (int index = 0; index < 12; index++)
        {
            GameObject m_SelDanceListObj = Instantiate(m_objSelDanceNode) as GameObject;
            m_SelDanceListObj.name = m_objSelDanceNode.name + index;
            m_SelDanceListObj.transform.parent = m_objSelDanceListPanel.transform;
            m_SelDanceListObj.transform.localScale = Vector3.one;
            // Entries sit 435 units apart, starting at x -440: index 0 at -440, index 1 at -5,
            // index 11 at 4345.
            m_SelDanceListObj.transform.localPosition = new Vector3(-440 + index * 435, 0, 0);

            m_SelDanceListObj.GetComponent<WorldDanceResultSelectNode>().m_objSel.SetActive(false);
            m_objSelDanceList.Add(m_SelDanceListObj);

        }
        m_objSelDanceNode.SetActive(false);
    }




}
