/*
 * List item whose Select switches between a selected look (scale 1.08, select label colour,
 * m_SelectAt shown) and an unselected one (unit scale, unselect colour, m_UnSelect shown); the
 * label and both objects are optional.
 */
using UnityEngine;

public class ItemBtnCom : ItemBase 
{
    public UIEventTrigger m_EventTrigger;
    public UILabel m_LbBtn;

    public GameObject m_UnSelect;
    public GameObject m_SelectAt;

    public Color m_LbSelectColor;
    public Color m_LbUnSelectColor;

    public void Select(bool isSelect, bool scale = true)
    {
        if (isSelect)
        {
            if (scale)
            { 
                transform.localScale = Vector3.one * 1.08f;
            }
            if (m_LbBtn != null)
                m_LbBtn.color = m_LbSelectColor;
            if (m_UnSelect!=null)
                m_UnSelect.SetActive(false);
            if (m_SelectAt!=null)
                m_SelectAt.SetActive(true);
        }
        else
        {
            // Deselecting always restores unit scale, even if the matching select call passed
            // scale = false.
            transform.localScale = Vector3.one;
            if (m_LbBtn != null)
                m_LbBtn.color = m_LbUnSelectColor;
            if(m_UnSelect!=null)
                m_UnSelect.SetActive(true);
            if (m_SelectAt!=null)
                m_SelectAt.SetActive(false);
        }
    }
}
