/*
 * Shows a modal error popup with a message, an OK button and, when one is loaded, the account
 * service QR code. The static OpenIt overloads add the popup through the UI manager and set its
 * text. Init then raises the manager's awakeLayer to 2 and saves the previous value. CloseIt, Hide
 * and Close each put that saved value back, so any new way of leaving the popup must do the same
 * or awakeLayer stays at 2. While the popup is active, Update keeps pausing playing video whenever
 * the video type is 1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuPopupError : BaseUI
{
    System.Action btnConfirmAct;

    public UIEventTrigger btnOK;
    public GameObject okCircle;
    public GameObject bgBig;
    public UILabel lbInfo;
    public UITexture mQrCode;
    
    /// <summary>
    /// The awakeLayer value found at Init, written back whenever the popup closes or hides.
    /// </summary>
    private int oldLayer;

    public override void Init()
    {
        layer = 2;
        oldLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        btnOK.gameObject.SetActive(true);
        btnOK.onClick.Add(new EventDelegate(NextPage));

        if (GameManager.Ins.IsHandMouseVersion)
        {
            transform.localScale = new Vector3(1.35f, 1.35f, 1);
        }
        if (GameManager.Ins.AccountMgr.serviceQr.QrIcon != null)
        {
            mQrCode.mainTexture = GameManager.Ins.AccountMgr.serviceQr.QrIcon;
        }
    }

    void Update()
    {
        if (GameManager.VideoMgr != null)
        {
            if (GameManager.Ins.VideoType == 1)
            {
                if (GameManager.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                {
                    GameManager.VideoMgr.mVideoPlayer.Pause();
                }
            }
        }
    }

    public void SetInfomation(string info)
    {
        lbInfo.text = info;
    }

    public void SetAutoHide(float hideTime)
    {
        if (hideTime > 0)
        {
            // The timer is invoked by method name, so renaming AutoHide breaks it. A zero or
            // negative time schedules nothing, and when the timer fires the popup is only
            // deactivated, not destroyed.
            Invoke("AutoHide", hideTime);
        }
    }

    public static void OpenNotInUI(string info, bool isAuto = false, float time = 2)
    {
        MenuPopupError mpe = BaseUI.Open("MenuPopupError") as MenuPopupError;
        mpe.SetInfomation(info);

        mpe.add();
        if (isAuto)
        {
            mpe.SetAutoHide(time);
        }
    }

    //openit with default btnOk
    public static void OpenIt(string info, bool isAuto = false, float time = 2)
    {
		MenuPopupError mpe = GameManager.UIMgr.Add<MenuPopupError>();
		mpe.SetInfomation(info);
		if(isAuto){
			mpe.SetAutoHide(time);
		}
    }

    public static void OpenIt(string info, System.Action okAct, System.Action backAct)
    {
        MenuPopupError mpe = GameManager.UIMgr.Add<MenuPopupError>();
        mpe.SetInfomation(info);
        mpe.btnConfirmAct = okAct;
    }

    public static void CloseIt()
    {
        // When no popup is found but awakeLayer is still 2, awakeLayer is forced back to 0 so it
        // cannot stay stuck.
        MenuPopupError mpe = GameManager.UIMgr.Get<MenuPopupError>();
        if(mpe != null){
			GameManager.UIMgr.awakeLayer = mpe.oldLayer;
			GameManager.UIMgr.Close<MenuPopupError>(true);
		}else if(GameManager.UIMgr.awakeLayer == 2){
			//normal layer means kill all uinotinit
			GameManager.UIMgr.awakeLayer = 0;
			Debug.LogError("Error: dont Find MenuPopupError, so Reset awakeLayer");
		}
    }

    void AutoHide()
    {
        Hide();
    }

    public void Hide()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        gameObject.SetActive(false);
    }

    public void Close()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        Destroy(gameObject);
    }

    public override void PrePage()
    {
        CloseIt();
    }

    public override void NextPage()
    {
        if (btnConfirmAct != null)
        {
            btnConfirmAct();
        }
        CloseIt();
    }
}
