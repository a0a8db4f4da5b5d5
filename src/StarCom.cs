using UnityEngine;

/// <summary>
/// 单颗星：点亮、熄灭（留暗星）或整颗隐藏
/// </summary>
public class StarCom : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Light;   //亮星
    [SerializeField]
    private GameObject m_Dark;    //暗星

    /// <summary>
    /// 点亮
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        m_Light.SetActive(true);
        m_Dark.SetActive(false);
    }

    /// <summary>
    /// 熄灭：hideAll 为 false 时显示暗星，为 true 时整颗隐藏
    /// </summary>
    public void Hide(bool hideAll = false)
    {
        m_Light.SetActive(false);
        m_Dark.SetActive(!hideAll);
        gameObject.SetActive(!hideAll);
    }

    public void SetLocalPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }
}
