/*
 * Shows a single connection status popup for mobile and camera devices, with separate layouts for
 * the login stage and for in-session messages. OpenIt creates the popup under the UI root on first
 * use, then switches its layout for the given ShowType. CloseIt closes it and clears the static
 * reference, so the next OpenIt creates a fresh one.
 */
using DG.Tweening;
using UnityEngine;

public class ItemConnectTip : BaseT<ItemConnectTip>
{
    [SerializeField]
    GameObject loginTip;
    [SerializeField]
    GameObject internalTip;

    [SerializeField]
    GameObject loginMobile;
    [SerializeField]
    GameObject loginCamera;
    [SerializeField]
    GameObject loginMobileWaitGo;
    [SerializeField]
    GameObject loginMobileSuccessGo;
    [SerializeField]
    GameObject loginCameraError;

    [SerializeField]
    GameObject internalCameraError;
    [SerializeField]
    GameObject internalMobileError;

    [SerializeField]
    UISprite gameIcon;

    static ItemConnectTip tip = null;

    static public void OpenIt(ShowType type)
    {
        if (tip == null)
        {
            tip = ItemConnectTip.Create(EAssetType.UIItem, "ItemConnectTip", GameUIRoot.Root.gameObject);
        }

        tip.InitShowType(type);
    }

    void InitShowType(ShowType type)
    {
        // Every type sets the game icon to the same sprite.
        gameIcon.spriteName = "Icon_RW_alitv";
        // The Normal types hide both panels, None changes only the icon, and each remaining type
        // shows one panel with a sliding animation.
        switch (type)
        {
            case ShowType.LoginMobileWaiting:
                internalTip.SetActive(false);
                loginTip.SetActive(true);
                loginMobile.SetActive(true);
                loginCamera.SetActive(false);
                loginMobileWaitGo.SetActive(true);
                loginMobileSuccessGo.SetActive(false);
                loginCameraError.SetActive(false);

                // The slide targets x 688 from wherever the object currently sits. Unlike the
                // internal messages, no start position is set first.
                loginMobile.transform.DOLocalMoveX(688, 1f).SetEase(Ease.OutBack).Play();
                break;
            case ShowType.LoginMobileConnected:
                internalTip.SetActive(false);
                loginTip.SetActive(true);
                loginMobile.SetActive(true);
                loginCamera.SetActive(false);
                loginMobileWaitGo.SetActive(false);
                loginMobileSuccessGo.SetActive(true);
                loginCameraError.SetActive(false);

                loginMobile.transform.DOLocalMoveX(688, 1f).SetEase(Ease.OutBack).Play();
                break;
            case ShowType.LoginCameraNormal:
                internalTip.SetActive(false);
                loginTip.SetActive(false);
                break;
            case ShowType.LoginCameraError:
                internalTip.SetActive(false);
                loginTip.SetActive(true);
                loginMobile.SetActive(false);
                loginCamera.SetActive(true);
                loginMobileWaitGo.SetActive(false);
                loginMobileSuccessGo.SetActive(false);
                loginCameraError.SetActive(true);

                // In the camera error layout, the error object slides, not the camera object.
                loginCameraError.transform.DOLocalMoveX(688, 1f).SetEase(Ease.OutBack).Play();
                break;
            case ShowType.InternalMobileNormal:
                internalTip.SetActive(false);
                loginTip.SetActive(false);
                break;
            case ShowType.InternalMobileError:
                internalTip.SetActive(true);
                loginTip.SetActive(false);
                internalCameraError.SetActive(false);
                internalMobileError.SetActive(true);
                // The internal message is placed at y -600 before sliding up to -447 over 0.7
                // seconds, so it rises in again on every call.
                internalTip.transform.localPosition = new Vector3(0, -600);

                internalTip.transform.DOLocalMoveY(-447, 0.7f).SetEase(Ease.OutBack).Play();
                break;
            case ShowType.InternalCameraNormal:
                internalTip.SetActive(false);
                loginTip.SetActive(false);
                break;
            case ShowType.InternalCameraError:
                internalTip.SetActive(true);
                loginTip.SetActive(false);
                internalCameraError.SetActive(true);
                internalMobileError.SetActive(false);
                internalTip.transform.localPosition = new Vector3(0, -600);

                internalTip.transform.DOLocalMoveY(-447, 0.7f).SetEase(Ease.OutBack).Play();
                break;
        }
    }

    /// <summary>
    /// Calling it with no popup open does nothing.
    /// </summary>
    public static void CloseIt()
    {
        if (tip != null)
        {
            tip.Close();
            tip = null;
        }
    }

    /// <summary>
    /// Login values select the login panel layouts and Internal values the in-session panel. Each
    /// Normal value hides the content without closing the popup.
    /// </summary>
    public enum ShowType
    {
        None,
        LoginMobileWaiting,
        LoginMobileConnected,
        LoginCameraNormal,
        LoginCameraError,
        InternalMobileNormal,
        InternalMobileError,
        InternalCameraNormal,
        InternalCameraError
    }
}
