/*
 * Shows a reminder panel whose count label, two QR textures and headline labels come from the
 * account manager's reminder policy and service QR. Init raises the UI manager's awakeLayer to 2
 * and saves the old value, and both OK buttons call NextPage, which restores it and closes the
 * panel. Either SetData overload fills the widgets after Init. The overload without parameters
 * also picks which of the two roots is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class MenuActivityReminder : BaseUI
{
    /// <summary>
    /// 活动按钮
    /// </summary>
    public UIEventTrigger mBtnOKAct01;
    public UIEventTrigger mBtnOKAct02;

    /// <summary>
    /// awakeLayer as it was before Init raised it; NextPage writes it back, so Init must run before
    /// NextPage.
    /// </summary>
    private int preLayer;

    /// <summary>
    /// 次数
    /// </summary>
    public UILabel lbNum;

    public UITexture QrIcon01;
    public UITexture QrIcon02;

    public UILabel LbMain01;
    public UILabel LbSub01;

    public UILabel LbMain02;

    public GameObject root01;
    public GameObject root02;

    public override void Init()
    {
        layer = 2;
        // The old layer is read before it is overwritten; reversing these two lines would save 2
        // and leave the layer raised after closing.
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = 2;

        // Both buttons share one handler, so either one restores the layer and closes the panel.
        mBtnOKAct01.onClick.Add(new EventDelegate(NextPage));
        mBtnOKAct02.onClick.Add(new EventDelegate(NextPage));
    }

    /// <summary>
    /// Writes num into the count label when the label exists. The QR texture is always taken from
    /// the account manager's serviceQr, never from _tex.
    /// </summary>
    public void SetData(string num, Texture _tex)
    {
        if (lbNum != null)
        {
            lbNum.text = num;
        }

        // Without a loaded QR icon, both textures keep whatever they showed before.
        if (GameManager.Ins.AccountMgr.serviceQr.QrIcon != null)
        {
            QrIcon01.mainTexture = GameManager.Ins.AccountMgr.serviceQr.QrIcon;
            QrIcon02.mainTexture = GameManager.Ins.AccountMgr.serviceQr.QrIcon;
        }
    }

    public void SetData() {
        // notice_id values other than 0 and 1 leave both roots as they were. reminderPolicy may be
        // null until it has been loaded.
        if (GameManager.Ins.AccountMgr.reminderPolicy != null && GameManager.Ins.AccountMgr.reminderPolicy.notice_id == 0)
        {
            root01.SetActive(true);
            root02.SetActive(false);
        }
        else if (GameManager.Ins.AccountMgr.reminderPolicy != null && GameManager.Ins.AccountMgr.reminderPolicy.notice_id == 1) {
            root01.SetActive(false);
            root02.SetActive(true);
        }

        // The daily limit is a string field, so it is copied into the label as it is.
        if (lbNum != null && GameManager.Ins.AccountMgr.reminderPolicy!=null)
        {
            lbNum.text = GameManager.Ins.AccountMgr.reminderPolicy.notice_join_group_limit_daily;
        }

        if (GameManager.Ins.AccountMgr.serviceQr.QrIcon != null)
        {
            QrIcon01.mainTexture = GameManager.Ins.AccountMgr.serviceQr.QrIcon;
            QrIcon02.mainTexture = GameManager.Ins.AccountMgr.serviceQr.QrIcon;
        }
        // LbMain01 and LbMain02 get the same main text; only LbSub01 gets the sub text.
        if (GameManager.Ins.AccountMgr.reminderPolicy != null)
        {
            LbMain01.text= GameManager.Ins.AccountMgr.reminderPolicy.notice_Main_Text;
            LbMain02.text = GameManager.Ins.AccountMgr.reminderPolicy.notice_Main_Text;

            LbSub01.text = GameManager.Ins.AccountMgr.reminderPolicy.notice_Sub_Text;
        }
    }

    public override void NextPage()
    {
        // Restores the layer saved in Init before closing, so the page underneath gets input
        // again.
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuActivityReminder>(true);
    }
}
