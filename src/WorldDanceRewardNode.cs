/*
 * Fills one reward entry: it shows either the large or the small ID label with the given text, and
 * turns on the first NodeSize item slots with fixed amount and name texts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldDanceRewardNode : MonoBehaviour
{
    public UILabel m_LabID;
    public UILabel m_LabIDSmall;
    public List<GameObject> m_ObjNode;
    public List<UILabel> m_LabNum;
    public List<UILabel> m_LabName;



    public void init(bool isSmall, string LabID, int NodeSize)
    {
        // Both labels are hidden and get the same text, then only the one chosen by isSmall is
        // shown.
        m_LabID.gameObject.SetActive(false);
        m_LabIDSmall.gameObject.SetActive(false);
        m_LabID.text = LabID;
        m_LabIDSmall.text = LabID;
        if (isSmall == true)
        {
            m_LabIDSmall.gameObject.SetActive(true);
        }
        else
        {
            m_LabID.gameObject.SetActive(true);
        }

        // The first three slots are always hidden, so m_ObjNode needs at least three entries.
        for (int i = 0; i < 3; ++i)
        {
            m_ObjNode[i].SetActive(false);
        }

        // NodeSize must not exceed the sizes of m_ObjNode, m_LabNum or m_LabName, or indexing
        // throws.
        for (int i = 0; i < NodeSize; ++i)
        {
            m_ObjNode[i].SetActive(true);
            m_LabNum[i].text = "X20";
            m_LabName[i].text = "Cal";
        }


    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
