/*
 * Opens as a popup through OpenIt, which adds the page with the screen manager and hands the type
 * and membership to SetInfo, logging an error when the page cannot be added. Init makes layer 2
 * the awake layer, keeping the previous one, and grows root from zero; ClosePage puts the kept
 * layer back before closing.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Popup (layer 2) of the USB area's "more dances" tile: shows the member's USB song capacity
/// against the songs found on the stick. Confirm or Back closes it.
/// </summary>
public class MenuUsbMoreDance : BaseUI
{
    public enum ShowTypeId
    {
        DanceCountState,
    }

    public Transform root;
    public ItemVipState vipState;

    private int preLayer;

    public static void OpenIt(ShowTypeId typeId, VipType vipType)
    {
        MenuUsbMoreDance menu = GameManager.UIMgr.Add<MenuUsbMoreDance>();
        if (menu == null)
        {
            Debug.LogError("MenuUsbMoreDance: cannot open the page");
            return;
        }
        menu.SetInfo(typeId, vipType);
    }

    public override void Init()
    {
        base.Init();
        layer = 2;
        // Kept so that ClosePage can give the awake layer back to the page that was awake before
        // this one.
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.3f).SetEase(Ease.InOutQuad).Play();
    }

    private void SetInfo(ShowTypeId typeId, VipType vipType)
    {
        // DanceCountState is the only case; it passes the membership to vipState to show.
        switch (typeId)
        {
            case ShowTypeId.DanceCountState:
                vipState.SetVipState(vipType);
                break;
        }
    }

    private void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuUsbMoreDance>(true);
    }

    #region 事件
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal);
        ClosePage();
    }

    public override void PrePage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal);
        ClosePage();
    }
    #endregion
}
