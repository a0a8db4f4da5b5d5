/*
 * Shows a waiting overlay that raises the UI manager's awakeLayer to 10 while up, then restores
 * the value saved in Init when hidden, closed or closed through CloseIt. OpenIt and CloseIt add
 * and close it through the UI manager.
 */
using UnityEngine;
using UnityEngine.UI;


public class MenuWaitingData : BaseUI
{
    public bool isAutoHide;

    private int oldLayer;
    public override void Init()
    {
        oldLayer = GameManager.UIMgr.awakeLayer;
        
        layer = 10;
        GameManager.UIMgr.awakeLayer = layer;
    }
    
   

    void AutoHide()
    {

        Hide();
    }

    
    
    /// <summary>
    /// Show calls Init again when the overlay is hidden so oldLayer is read again before input is blocked.
    /// </summary>
    public void Show()
    {
        if (!this.gameObject.activeSelf)
        {
            Init();
        }
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        this.gameObject.SetActive(false);
    }

    public void Close()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        Destroy(gameObject);
    }
    
    public static void OpenIt()
    {
        GameManager.UIMgr.Add<MenuWaitingData>();
    }
    
    
    public static void CloseIt()
    {
        MenuWaitingData data = GameManager.UIMgr.Get<MenuWaitingData>();
        if (data != null)
        {
            GameManager.UIMgr.awakeLayer = data.oldLayer;
            GameManager.UIMgr.Close<MenuWaitingData>( true);
        }
        else
        {
            // With no overlay found, awakeLayer is reset to 0 only if it is still 10, and a
            // warning is logged.
            if (GameManager.UIMgr.awakeLayer == 10)
            {
                GameManager.UIMgr.awakeLayer = 0;
                Debug.LogWarning("Error: dont Find MenuWaitingData, so Reset awakeLayer");
            }
        }
    }

    /// <summary>
    /// Left empty, so next-page input does nothing while waiting.
    /// </summary>
    public override void NextPage()
    {
        
    }
}
