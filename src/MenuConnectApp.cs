/*
 * Shows a popup that waits for a companion app to connect, displays QR codes, and enters the dance
 * once a connection is reported. OpenIt creates the single page held in the static menu and stores
 * the callback. Init picks the device panel, raises the awake layer, reads the current connection
 * state and subscribes to connection messages, which feed the IsConnect setter. Setting IsConnect
 * to true starts DelayEnterDance, which waits briefly, restores the layer, clears menu and runs
 * the callback. A separate coroutine keeps downloading the app QR image until it succeeds. PrePage
 * animates the popup away unless entry has already begun.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

public class MenuConnectApp : BaseUI
{
    [SerializeField]
    private Transform root;

    [SerializeField]
    private GameObject connectingGo;
    [SerializeField]
    private GameObject connectedGo;
    [SerializeField]
    private UILabel connectLabel;
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private List<UITweener> connectingTweenList;
    [SerializeField]
    private List<UITweener> connectedTweenList;

    [SerializeField]
    private UITexture appQrTexture;

    [SerializeField]
    private GameObject kwGo;
    [SerializeField]
    private GameObject ydGo;
    [SerializeField]
    private UITexture ydQrTexture;
    [SerializeField]
    private UITexture ydAppQrTexture;


    /// <summary>
    /// Callback run once the connection is confirmed; each OpenIt call replaces it.
    /// </summary>
    private System.Action connectSucAct;

    /// <summary>
    /// Set by DelayEnterDance or PrePage; once it is true, PrePage no longer starts a close
    /// animation.
    /// </summary>
    bool isClosing;

    private bool isConnect;

    /// <summary>
    /// Open page instance shared through OpenIt. DelayEnterDance clears it, so a later OpenIt adds
    /// a fresh page.
    /// </summary>
    static MenuConnectApp menu = null;

    /// <summary>
    /// Setting this switches between the connecting and connected views. Setting it to true also
    /// starts entering the dance, which runs the callback at most once.
    /// </summary>
    public bool IsConnect
    {
        get
        {
            return isConnect;
        }
        set
        {
            isConnect = value;
            if (value == false)
            {
                // Tweens are rewound so the view's animation replays each time the state flips.
                foreach (var tween in connectingTweenList)
                {
                    tween.ResetToBeginning();
                }
                connectingGo.SetActive(true);
                connectedGo.SetActive(false);
                connectLabel.text = "连接中";
            }
            else
            {
                foreach (var tween in connectedTweenList)
                {
                    tween.ResetToBeginning();
                }
                connectingGo.SetActive(false);
                connectedGo.SetActive(true);
                connectLabel.text = "启动";

                titleLabel.text = "连接成功，正在进入舞曲...";
                StartCoroutine(DelayEnterDance());
            }
        }
    }

    private bool isEnteringDance;

    /// <summary>
    /// If connectSucAct is still null when this starts, it ends at once without setting
    /// isEnteringDance, so a later connected notification can try again. It does not close the page
    /// itself; the callback runs after the 1.2 s wait.
    /// </summary>
    IEnumerator DelayEnterDance()
    {
        isClosing = true;
        if (connectSucAct != null && !isEnteringDance)
        {
            isEnteringDance = true;
            yield return new WaitForSeconds(1.2f);
            GameManager.UIMgr.awakeLayer = preLayer;
            menu = null;
            connectSucAct();
        }
    }

    /// <summary>
    /// Reuses the existing page when menu is set and only swaps the callback.
    /// </summary>
    public static void OpenIt(System.Action connectedAct)
    {
        if (menu == null)
        {
            menu = GameManager.UIMgr.Add<MenuConnectApp>();
        }
        menu.connectSucAct = connectedAct;
    }

    public override void Close()
    {
        // Undoes Init: drops the connection listener and re-enables the skeleton rendering hidden
        // there.
        Messenger.RemoveListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectChanged);
        SkeletonRenderer.ShowRender(true);
        base.Close();
    }
    void OnAppConnectChanged(bool state)
    {
        IsConnect = state;
    }

    private int preLayer;

    public override void Init()
    {
        base.Init();
        SkeletonRenderer.ShowRender(false);

        if (GameManager.Ins.CurDeviceType == DeviceType.IxdanexMode)
        {
            ydGo.SetActive(false);
            kwGo.SetActive(true);
        }
        else if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            ydGo.SetActive(true);
            kwGo.SetActive(false);
            Device_YD.Instance.GetConnectQr(ydQrTexture);
        }

        layer = 20;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        // If a device is already connected, this immediately starts entering the dance.
        IsConnect = DeviceController.Instance.HasDeviceConnected();
        Messenger.AddListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectChanged);
        // These two sub-channels use a fixed QR address, while others read it from a remote
        // parameter. _GetQrTexture uses the same sub-channel test to choose which texture shows
        // the image.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT || GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
        {
            GlobalGameConfig.Ins.AppQrCodeAddress = "http://cdn.example/app/download_qrcode.png";
        }
        else
        {
            GlobalGameConfig.Ins.AppQrCodeAddress = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.IxdanexQrAddress);
        }

        StartCoroutine(GetAppQr());

        this.root.localScale = Vector3.zero;
        this.root.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).Play();

    }

    bool isGetQr;
    /// <summary>
    /// Retries the download with no attempt limit until one succeeds. An empty address, a network
    /// error or a non-200 response each count as a failed attempt.
    /// </summary>
    IEnumerator GetAppQr()
    {
        while (isGetQr == false)
        {
            yield return StartCoroutine(_GetQrTexture());
        }
    }

    IEnumerator _GetQrTexture()
    {
        if (string.IsNullOrEmpty(GlobalGameConfig.Ins.AppQrCodeAddress))
        {
            yield break;
        }
        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.AppQrCodeAddress))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError)
            {
                yield break;
            }
            if (request.isHttpError || request.responseCode != 200)
            {
                yield break;
            }

            var results = request.downloadHandler.data;


            // LoadImage replaces the 512x512 placeholder size with the decoded image's own size.
            var tex = new Texture2D(512, 512);
            tex.LoadImage(results);
            tex.Apply();


            if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT || GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
            {
                ydAppQrTexture.mainTexture = tex;
            }
            else
            {
                appQrTexture.mainTexture = tex;
            }
            isGetQr = true;
        }
    }

    public override void PrePage()
    {
        base.PrePage();
        // Once entry has started or a close is underway, back input does nothing more.
        if (isClosing)
            return;
        isClosing = true;
        // The layer is restored only after the 0.4 s shrink finishes, and then the page closes.
        root.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).Play().onComplete = () =>
          {
              GameManager.UIMgr.awakeLayer = preLayer;
              GameManager.UIMgr.Close<MenuConnectApp>(true);
          };
    }

    /// <summary>
    /// Confirm input is ignored here; entry happens only on connection.
    /// </summary>
    public override void NextPage()
    {

    }
}
