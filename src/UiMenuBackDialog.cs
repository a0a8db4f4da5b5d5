/*
 * Drives a modal dialog from keyboard or joystick. init(type) picks the mode: type 0 shows two
 * buttons with a quit prompt, and type 1 shows only m_no2 with a reconnect prompt. Any other type
 * hides all buttons, leaves the text as it was and makes Update ignore input. Update reads the
 * keys each frame while the dialog is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMenuBackDialog : MonoBehaviour
{
    public GameObject m_ok;
    public GameObject m_no;
    public GameObject m_no2;
    bool isOk;
    public int m_type = 0;//0:退出应用， 1：体感断线重启
    public Text m_Text;
    // Use this for initialization
    public void init(int type)
    {
        // Grey 0.8 marks the unselected button and white the selected one, so the dialog opens
        // with m_no chosen and isOk false.
        m_ok.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
        m_no.GetComponent<Image>().color = new Color(1f, 1f, 1f);
        isOk = false;
        m_type = type;
        m_ok.SetActive(false);
        m_no.SetActive(false);
        m_no2.SetActive(false);
        if (type == 0)
        {
            m_ok.SetActive(true);
            m_no.SetActive(true);
            m_Text.text = "是否退出应用？";
        }
        else if (type == 1)
        {
            m_no2.SetActive(true);
            m_Text.text = "请正确连接体感设备后重启应用？";
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (m_type == 0)
        {
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                m_no.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
                m_ok.GetComponent<Image>().color = new Color(1f, 1f, 1f);
                isOk = true;
            }
            // Checked after the left keys, so if both sides are pressed in one frame, m_no ends up
            // selected.
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                m_ok.GetComponent<Image>().color = new Color(0.8f, 0.8f, 0.8f);
                m_no.GetComponent<Image>().color = new Color(1f, 1f, 1f);
                isOk = false;
            }
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                if (isOk)
                {             
                        CloseGame();                   
                }
                else
                {
                    CloseDialog();
                }

            }
        }
        else if (m_type == 1)
        {
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                CloseGame();
            }
        }
    }
    public void CloseDialog()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Hides the dialog before quitting; Application.Quit is ignored in the editor, so there only
    /// the hide takes effect.
    /// </summary>
    public void CloseGame()
    {
        CloseDialog();
        Application.Quit();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
