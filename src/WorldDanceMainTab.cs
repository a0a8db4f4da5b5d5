using UnityEngine;
/// <summary>
/// Tab popup with a seconds-based countdown like the reward popup. init does nothing.
/// </summary>
public class WorldDanceMainTab : MonoBehaviour {

    //Tab标题
    public UILabel m_LabTabName;
    public UILabel m_LabTabNameYz;
    //Tab图片
    public UITexture m_texTabIcon;
    //自动关闭
    public UILabel m_labCloseTime;
    //记录自动气泡显示时间
    private float m_CloseTime;

    #region init
    public void init()
    {

    }

    void Start()
    {
        m_CloseTime = 7;
        m_labCloseTime.text = "点击按钮继续 （7s）";
        init();
    }

    private void UpDateCloseTime()
    {
        // Elapsed time per frame, so 7 lasts 7 seconds.
        m_CloseTime -= Time.deltaTime;
        if (m_CloseTime <= 0)
        {
            m_CloseTime = 0;
            this.gameObject.SetActive(false);
        }
        m_labCloseTime.text = "点击按钮继续 （" + (int)m_CloseTime + "s）";
    }

    void Update()
    {
        UpDateCloseTime();
    }

    #endregion
}
