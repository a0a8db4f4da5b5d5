/*
 * Hovering shows the highlight and scales the button up, and hovering out undoes both. The chosen
 * mark and the click area are switched separately and do not depend on hover.
 */
using UnityEngine;

/// <summary>
/// 可悬停、可选中的按钮：悬停时显示高亮，被选中时显示选中标记
/// </summary>
public class BtnSelectCom : MonoBehaviour
{
    public UIEventTrigger eventTrigger;

    [SerializeField]
    private GameObject m_HoverGo;    //悬停高亮
    [SerializeField]
    private GameObject m_ChosenGo;   //选中标记
    [SerializeField]
    private BoxCollider m_Collider;  //点击区域

    [SerializeField]
    private float m_HoverScale = 1.08f;

    public void OnHoverOver()
    {
        m_HoverGo.SetActive(true);
        // The scale is set, not multiplied, so repeated hovers stay at m_HoverScale. OnHoverOut
        // then resets the scale to exactly one, which drops any other scale the object had.
        transform.localScale = Vector3.one * m_HoverScale;
    }

    public void OnHoverOut()
    {
        m_HoverGo.SetActive(false);
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 设置是否被选中
    /// </summary>
    public void BeChosen(bool state)
    {
        m_ChosenGo.SetActive(state);
    }

    /// <summary>
    /// 打开或关闭点击区域
    /// </summary>
    public void SetCollider(bool state)
    {
        m_Collider.enabled = state;
    }
}
