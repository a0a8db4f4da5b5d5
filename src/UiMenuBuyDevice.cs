/*
 * Shows a two-button prompt whose outcome depends on two flags passed to Initialize. Initialize
 * hides both GameObject lists, stores the close callback and flags, and preselects Determine.
 * Arrow keys move the selection only when at least one flag is set. Return or joystick button 0
 * calls the handler for the selected button. The chosen sprite is scaled up to 1.2 and the other
 * one back to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiMenuBuyDevice : MonoBehaviour
{
    /// <summary>
    /// Run by ButtonDetermine only when isJoyKey is set and isOpenNet is not.
    /// </summary>
    private Action m_onClose;
    public UISprite m_Determine;
    public UISprite m_Cancel;
    /// <summary>
    /// 1 means Determine is selected and 2 means Cancel. It stays 0 until Initialize runs, and
    /// Update acts on neither value.
    /// </summary>
    private int m_uIndex = 0;
    private bool m_isJoyKey = false;
    private bool m_isOpenNet = false;

    public List<GameObject> m_TwoMa;

    public List<GameObject> m_TwoMaLab;
    public void Initialize(Action onClose, bool isJoyKey, bool isOpenNet)
    {
        for (int i = 0; i < m_TwoMa.Count; i++)
        {
            m_TwoMa[i].SetActive(false);
        }
        for (int i = 0; i < m_TwoMaLab.Count; i++)
        {
            m_TwoMaLab[i].SetActive(false);
        }

        Debug.Log(isJoyKey + "------" + isOpenNet);
        m_onClose = onClose;
        m_isJoyKey = isJoyKey;
        m_isOpenNet = isOpenNet;
        Debug.Log(m_isJoyKey + "------" + m_isOpenNet);
        m_uIndex = 1;
        ChooseDetermine(true);
        // With neither flag set, Cancel is hidden and the arrow branches in Update are skipped, so
        // Determine is the only choice.
        if (!m_isJoyKey && !m_isOpenNet)
        {
            m_Cancel.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// bFirst skips shrinking Cancel, which starts unselected at its normal size. Each tween is
    /// reset before from and to change, so it replays from the new start over 0.3 seconds.
    /// </summary>
    private void ChooseDetermine(bool bFirst)
    {
        m_Determine.GetComponent<TweenScale>().ResetToBeginning();
        m_Determine.GetComponent<TweenScale>().from = new Vector3(1f, 1f, 1f);
        m_Determine.GetComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
        m_Determine.GetComponent<TweenScale>().duration = 0.3f;
        m_Determine.GetComponent<TweenScale>().Play(true);
        if (!bFirst)
        {
            m_Cancel.GetComponent<TweenScale>().ResetToBeginning();
            m_Cancel.GetComponent<TweenScale>().from = new Vector3(1.2f, 1.2f, 1.2f);
            m_Cancel.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
            m_Cancel.GetComponent<TweenScale>().duration = 0.3f;
            m_Cancel.GetComponent<TweenScale>().Play(true);
        }
    }
    private void ChooseCancel()
    {
        m_Cancel.GetComponent<TweenScale>().ResetToBeginning();
        m_Cancel.GetComponent<TweenScale>().from = new Vector3(1f, 1f, 1f);
        m_Cancel.GetComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
        m_Cancel.GetComponent<TweenScale>().duration = 0.3f;
        m_Cancel.GetComponent<TweenScale>().Play(true);

        m_Determine.GetComponent<TweenScale>().ResetToBeginning();
        m_Determine.GetComponent<TweenScale>().from = new Vector3(1.2f, 1.2f, 1.2f);
        m_Determine.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
        m_Determine.GetComponent<TweenScale>().duration = 0.3f;
        m_Determine.GetComponent<TweenScale>().Play(true);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The branches are exclusive, so confirming wins over an arrow pressed in the same frame.
        // Left moves from Determine to Cancel and Right moves back; pressing toward the button
        // already selected does nothing.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            if (m_uIndex == 2)
            {
                ButtonCancel();
            }
            else if (m_uIndex == 1)
            {
                ButtonDetermine();
            }
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            if (m_isJoyKey || m_isOpenNet)
            {
                if (m_uIndex == 1)
                {
                    ChooseCancel();
                    m_uIndex = 2;
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            if (m_isJoyKey || m_isOpenNet)
            {
                if (m_uIndex == 2)
                {
                    ChooseDetermine(false);
                    m_uIndex = 1;
                }
            }
        }
    }
    public void ButtonDetermine()
    {
        Debug.Log(m_isJoyKey + "------" + m_isOpenNet);
        // isOpenNet takes priority: with both flags set, the web page opens and the app quits
        // instead of running the callback. For example, isJoyKey true with isOpenNet false calls
        // m_onClose, and both false quits.
        if (m_isOpenNet)
        {
            Debug.Log("打开网页--------------" + Application.identifier);
            MySdkManager.OpenWebFromHx("com.welvovio.justdance");
            Application.Quit();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        else if (m_isJoyKey)
        {
            Debug.Log("使用手柄应用");
            if (m_onClose != null)
            {
                m_onClose();
            }
        }
        else
        {
            Debug.Log("退出应用");
            Application.Quit();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    /// <summary>
    /// Quits whatever the flags are.
    /// </summary>
    public void ButtonCancel(bool bFlag = true)
    {
        Debug.Log("退出应用!!!!!!");
        Application.Quit();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
