/*
 * Runs a key-navigable novice guide screen with three focus layers: a vertical tag bar (layer 0),
 * a set of guide pages that slide sideways (layer 1), and entrance buttons on the last page (layer
 * 2). Init picks the layout for the device mode and reads remote config for image addresses. It
 * then starts download coroutines that retry the QR and poster textures, and runs InitBtnState and
 * InitGuide in that order. Key handlers and button callbacks all route through SelectBtn and the
 * CurPageIndex setter, which share focusLayer, curTagIndex, curPageIndex and the
 * canPrePage/canNextPage flags. A connection-state message updates IsConnect, which redraws the
 * connect page only while that page is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuNoviceGuide : BaseUI
{
    /// <summary>
    /// Kept parallel to contentList: tag i shows content i, so InitBtnState removes entries from
    /// both lists together to keep the indices aligned.
    /// </summary>
    [SerializeField] private List<ItemBtnAttr> tagBtnList;
    [SerializeField] private List<GameObject> contentList;
    [SerializeField] private ItemBtnAttr btnNext;
    [SerializeField] private UISprite guideMsk;
    /// <summary>
    /// Entrance buttons on the last page; through NextPage, index 0 opens the classic list and
    /// index 1 opens the children list.
    /// </summary>
    [SerializeField] private List<ItemBtnAttr> entranceBtnList;
    [SerializeField] private UITexture appQrTexture;
    [SerializeField] private UITexture helpQrTexture;
    [SerializeField] private UITexture adTexture;
    [SerializeField] private GameObject btnBackGo;

    [SerializeField] private Transform pageRoot;
    [SerializeField] private UIPanel pageScroll;
    [SerializeField] private GameObject connectingGo;
    [SerializeField] private GameObject connectedGo;
    [SerializeField] private GameObject cameraWarningGo;
    [SerializeField] private UILabel connectLabel;
    [SerializeField] private UILabel tipLabel;
    [SerializeField] private List<UITweener> connectingTweenList;
    [SerializeField] private List<UITweener> connectedTweenList;

    [SerializeField] private GameObject kwGo;
    [SerializeField] private GameObject ydGo;

    [SerializeField] private UITexture ydAppQrTexture;
    [SerializeField] private UITexture ydConnectTexture;

    /// <summary>
    /// Width of one page in local units, taken from the scroll panel's view width in InitBtnState;
    /// page i sits at x = -i * pageInterval, so this must be set before any page change.
    /// </summary>
    private float pageInterval = 0f;
    /// <summary>
    /// Pages run from index 0 to 3; index 3 is the last page, which hides the next button and moves
    /// focus to the entrance buttons.
    /// </summary>
    private const int kwPageCount = 4;
    private const int connectPageIndex = 1;
    /// <summary>
    /// First reachable page: 0 normally and 1 in YDMode, where Init starts on the connect page;
    /// stepping back is blocked at this index.
    /// </summary>
    private int startPageIndex = 0;

    /// <summary>
    /// Which control group has key focus: 0 for the tag bar, 1 for the guide pages, 2 for the
    /// entrance buttons; every key handler branches on it.
    /// </summary>
    private int focusLayer = 0;
    private int curTagIndex = 0;
    private int curEntranceIndex = 0;
    /// <summary>
    /// Copied from GameManager in InitBtnState; while true, the tag buttons do nothing and up/down
    /// only toggle between tag 0 and the pages.
    /// </summary>
    private bool isFirstGuide = false;

    private bool isConnect = false;
    /// <summary>
    /// Set once the user confirms the skip prompt on leaving the connect page unconnected, so the
    /// prompt appears at most once per opening.
    /// </summary>
    private bool hasReminded = false;
    public bool IsConnect
    {
        get { return isConnect; }
        // Always stores the flag but redraws only when the connect page is current; entering that
        // page re-reads the device connection anyway, so the state is not lost.
        set
        {
            isConnect = value;
            if (CurPageIndex == connectPageIndex)
            {
                if (value == false)
                {
                    for (int i = 0; i < connectingTweenList.Count; i++)
                    {
                        // Restart the matching animation group so it plays from its start each
                        // time the state flips.
                        connectingTweenList[i].ResetToBeginning();
                    }
                    connectingGo.SetActive(true);
                    connectedGo.SetActive(false);
                    connectLabel.text = "连接中";
                }
                else
                {
                    for (int i = 0; i < connectedTweenList.Count; i++)
                    {
                        connectedTweenList[i].ResetToBeginning();
                    }
                    connectingGo.SetActive(false);
                    connectedGo.SetActive(true);
                    connectLabel.text = "启动";
                }
            }
        }
    }

    /// <summary>
    /// Current fade tween of the tip label, kept so a quick page change can kill a half-finished
    /// fade before starting a new one.
    /// </summary>
    private DG.Tweening.Tweener tipTweener = null;
    private int curPageIndex = 0;
    private bool canPrePage = false;
    private bool canNextPage = false;
    public int CurPageIndex
    {
        get { return curPageIndex; }
        // Slides pageRoot and adjusts the nav buttons and flags; assigning the current value again
        // re-runs this layout without fading the tip, which SelectBtn relies on to refresh.
        set
        {
            if (curPageIndex != value)
            {
                if (tipTweener != null && tipTweener.IsPlaying())
                {
                    // Kill(false) stops the old fade without jumping to its end, so the next fade
                    // starts from the label's current alpha.
                    tipTweener.Kill(false);
                }
                // The tip fades out over 0.25 s and its text is chosen only on completion by
                // reading the field, not value; by then the branches below have normally stored
                // the new index, so the text matches the page shown.
                tipTweener = DOTween.To((alpha) =>
                {
                    tipLabel.alpha = alpha;
                }, tipLabel.alpha, 0f, 1f/4f)
                .Play()
                .OnComplete(() =>
                {
                    switch (curPageIndex)
                    {
                        case 0:
                            tipLabel.text = "用手机摄像头充当体感摄像头，零门槛玩转体感舞蹈";
                            break;
                        case 1:
                            tipLabel.text = "手机和电视同一WIFI下连接";
                            break;
                        case 2:
                            tipLabel.text = "全身置于摄像头范围内容易获得更多的分数哟";
                            break;
                        // Page 3 shows no tip; an index outside 0 to 3 keeps the old text but
                        // still fades back in.
                        case 3:
                            tipLabel.text = "";
                            break;
                        default:
                            break;
                    }

                    tipTweener = DOTween.To((alpha) =>
                    {
                        tipLabel.alpha = alpha;
                    }, tipLabel.alpha, 1f, 1f / 4f).Play();
                });
            }

            if (value == startPageIndex)
            {
                curPageIndex = value;
                // Example: with a view width of 1920, page 0 ends at x 0 and page 2 at x -3840,
                // eased with OutExpo over 0.5 s.
                pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();

                btnBackGo.SetActive(false);
                btnNext.Select(true);

                canPrePage = false;
                canNextPage = true;
            }
            else if (value == kwPageCount - 1)
            {
                curPageIndex = value;
                pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();

                btnNext.gameObject.SetActive(false);
                
                canPrePage = true;
                canNextPage = false;
                // Reaching the last page hands focus to the first entrance button, which sets
                // focusLayer to 2.
                SelectBtn(2, 0);
            }
            else
            {
                canPrePage = true;
                canNextPage = true;

                btnBackGo.SetActive(true);
                btnNext.gameObject.SetActive(true);
                btnNext.Select(true);

                if (value == connectPageIndex)
                {
                    curPageIndex = value;
                    pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();
                    // Entering the connect page polls the current connection so the indicators are
                    // right even if no message arrived.
                    IsConnect = DeviceController.Instance.HasDeviceConnected();
                }
                else if (value == 2)
                {
                    // Leaving the connect page forward while unconnected asks for confirmation
                    // first; the flags and buttons are already updated, but the index and position
                    // change only in the confirm callback, so cancelling leaves the view on the
                    // connect page.
                    if (hasReminded == false && IsConnect == false)
                    {
                        MenuPopupBox.OpenItBackClose("跳过\n开始跳舞时再连接", 11,
                             () =>
                             {
                                 hasReminded = true;
                                 curPageIndex = value;
                                 pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();

                             }, null, "确定", "取消", 3090);
                    }
                    else
                    {
                        curPageIndex = value;
                        pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();
                    }
                }
                else
                {
                    curPageIndex = value;
                    pageRoot.DOLocalMoveX(-value * pageInterval, 0.5f).SetEase(Ease.OutExpo).Play();
                }
            }
            // The connection indicators belong to page 1 only; any other target hides both,
            // including page 2 while the skip prompt is still open.
            if (value != connectPageIndex)
            {
                connectingGo.SetActive(false);
                connectedGo.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Undoes Init: removes the connection listener registered there and shows the skeleton
    /// rendering that Init hid for TvCamera and YDMode, then asks Unity to unload assets no longer
    /// referenced.
    /// </summary>
    public override void Close()
    {
        Messenger.RemoveListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectChanged);
        if(GameManager.Ins.CurDeviceType == DeviceType.TvCamera || GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            SkeletonRenderer.ShowRender(true);
        }
        
        base.Close();
        Resources.UnloadUnusedAssets();
    }

    public override void Init()
    {
        base.Init();

        // Each device mode shows its own root and places pageRoot at the start page at once,
        // without a tween; TvCamera starts at x 0.
        if(GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
        {
            SkeletonRenderer.ShowRender(false);
            kwGo.SetActive(true);
            ydGo.SetActive(false);
            startPageIndex = 0;
            pageRoot.transform.localPosition
                = new Vector3(0, pageRoot.transform.localPosition.y, pageRoot.transform.localPosition.z);
        }
        else if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            SkeletonRenderer.ShowRender(false);
            kwGo.SetActive(false);
            ydGo.SetActive(true);
            // In YDMode both fields start at the connect page, and the root is placed one view
            // width to the left, exactly where the CurPageIndex setter would put page 1.
            curPageIndex = startPageIndex = connectPageIndex;
            pageRoot.transform.localPosition = new Vector3(-pageScroll.GetViewSize().x, pageRoot.transform.localPosition.y, pageRoot.transform.localPosition.z);

            Device_YD.Instance.GetConnectQr(ydConnectTexture);
        }

        My_Umeng.MyUmeng.Instance.StartPagePoint("新手引导页面", GetType().ToString());
        
        // Paired with the RemoveListener in Close; without that removal the handler would stay
        // registered after the screen closes.
        Messenger.AddListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectChanged);

        // Two sub-channels use a fixed app QR address; all others take it from a remote parameter.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT 
            || GlobalGameConfig.Ins.CurSubChannel== SubChannel.vallanix_YDAI)
            GlobalGameConfig.Ins.AppQrCodeAddress = "http://images.example/app/download_qrcode.png";
        else
            GlobalGameConfig.Ins.AppQrCodeAddress = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.KuwanQrAddress);
        // These remote values must be stored before InitBtnState, which reads IsOpenNovicePoster
        // to decide whether the poster tag exists.
        GlobalGameConfig.Ins.AdPosterAddress = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.AdQrAddress);
        GlobalGameConfig.Ins.IsOpenNovicePoster = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_Ad);
        StartCoroutine(GetAppQr());
        StartCoroutine(GetHelpQr());
        // InitBtnState must run before InitGuide, because it copies NeedFirstGuide into
        // isFirstGuide and sets pageInterval, both used by InitGuide and its SelectBtn call.
        InitBtnState();
        InitGuide();
    }

    private bool isGetAppQr = false;
    private int getAppQrTimes = 0;
    /// <summary>
    /// Retries the app QR download until one attempt succeeds or three requests have completed; the
    /// counter is a field, so it persists across attempts.
    /// </summary>
    private IEnumerator GetAppQr()
    {
        while (isGetAppQr == false && getAppQrTimes < 3)
        {
            yield return StartCoroutine(_GetAppQrTexture());
        }
    }

    private IEnumerator _GetAppQrTexture()
    {
        // With no address there is nothing to request, and the attempt counter is not advanced.
        if (string.IsNullOrEmpty(GlobalGameConfig.Ins.AppQrCodeAddress))
        {
            yield break;
        }

        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.AppQrCodeAddress))
        {
            yield return request.SendWebRequest();
            // Counted as soon as the request finishes, whatever its result, so network and HTTP
            // failures each use up one of the three attempts; the log only marks that the third
            // has been made.
            getAppQrTimes++;

            if (getAppQrTimes >= 3)
            {
                Debug.Log("_GetAppQrTexture failed");
            }

            if (request.isNetworkError)
            {
                yield break;
            }

            // Any status other than 200 also counts as a failure, leaving the texture unset so the
            // loop tries again.
            if (request.isHttpError || request.responseCode != 200)
            {
                yield break;
            }
            byte[] results = request.downloadHandler.data;
            // The 512 by 512 size is only a starting value; LoadImage resizes the texture to the
            // decoded image.
            Texture2D texture2D = new Texture2D(512, 512);
            texture2D.LoadImage(results);
            texture2D.Apply();

            // The same sub-channel check as in Init decides which QR widget receives the image.
            if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT || GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_YDAI)
            {
                ydAppQrTexture.mainTexture = texture2D;
            }
            else
            {
                appQrTexture.mainTexture = texture2D;
            }
            isGetAppQr = true;
        }
    }
    private bool isGetHelpQr = false;
    private int getHelpQr = 0;
    /// <summary>
    /// Same three-attempt retry as GetAppQr, for the help QR; this request is sent without checking
    /// for an empty address.
    /// </summary>
    private IEnumerator GetHelpQr()
    {
        while (isGetHelpQr == false && getHelpQr < 3)
        {
            yield return StartCoroutine(_GetHelpTexture());
        }
    }

    private IEnumerator _GetHelpTexture()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.HelpQrCodeAddress))
        {
            yield return request.SendWebRequest();
            getHelpQr++;

            if (getHelpQr >= 3)
            {
                Debug.Log("_GetHelpTexture failed");
            }

            if (request.isNetworkError)
            {
                yield break;
            }
            if (request.isHttpError || request.responseCode != 200)
            {
                yield break;
            }

            byte[] results = request.downloadHandler.data;
            Texture2D texture2D = new Texture2D(512, 512);
            texture2D.LoadImage(results);
            texture2D.Apply();

            helpQrTexture.mainTexture = texture2D;
            isGetHelpQr = true;
        }
    }

    /// <summary>
    /// Builds the tag bar for the current configuration, then selects the opening tag and resets
    /// the page-step flags.
    /// </summary>
    private void InitBtnState()
    {
        isFirstGuide = GameManager.Ins.NeedFirstGuide;
        pageInterval = pageScroll.GetViewSize().x;
        cameraWarningGo.SetActive(GlobalGameConfig.Ins.IsOnlyKuwan);

        // With the poster switched off, tag 2 and its content are removed and the next tag takes
        // tag 2's position. For example, tags 0,1,2,3 become 0,1,3, with the old tag 3 now at
        // index 2 and drawn where tag 2 was.
        if (!GlobalGameConfig.Ins.IsOpenNovicePoster)
        {
            int index = 2;
            tagBtnList[index + 1].transform.localPosition = tagBtnList[index].transform.localPosition;
            tagBtnList[index].gameObject.SetActive(false);
            tagBtnList.RemoveAt(index);

            contentList[index].gameObject.SetActive(false);
            contentList.RemoveAt(index);
        }
        else
        {
            StartCoroutine(GetAdTexture());
        }

        if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            // YDMode keeps only tag 0; removing from the end backwards keeps the remaining indices
            // valid during the loop.
            for (int i = tagBtnList.Count - 1; i >= 1; i--)
            {
                tagBtnList[i].gameObject.SetActive(false);
                tagBtnList.RemoveAt(i);

                contentList[i].gameObject.SetActive(false);
                contentList.RemoveAt(i);
            }
        }

        // Hide every content so the SelectBtn call below leaves exactly one visible.
        for (int i = 0; i < contentList.Count; i++)
        {
            contentList[i].SetActive(false);
        }

        // TvCamera opens on tag 1 and every other mode on tag 0; in WatchMode, selecting tag 0
        // also brings up the mode-switch prompt from SelectBtn.
        switch(GameManager.Ins.CurDeviceType)
        {
            case DeviceType.TvCamera:
                SelectBtn(0, 1);
                break;
            case DeviceType.Mobile:
            default:
                SelectBtn(0, 0);
                break;
        }

        // These are set after SelectBtn, so that call sees both flags as they stood before (false
        // on first open) and does not show the next button itself.
        btnBackGo.SetActive(false);
        canPrePage = false;
        canNextPage = true;
    }

    private bool isGetAdTexture = false;
    private int getAdTextureTimes = 0;
    /// <summary>
    /// Retries the poster download up to three times like GetAppQr; it runs only when the poster is
    /// switched on.
    /// </summary>
    private IEnumerator GetAdTexture()
    {
        while (isGetAdTexture == false && getAdTextureTimes < 3)
        {
            yield return StartCoroutine(_GetAdTexture());
        }
    }

    private IEnumerator _GetAdTexture()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.AdPosterAddress))
        {
            yield return request.SendWebRequest();
            getAdTextureTimes++;
            if (getAdTextureTimes >= 3)
            {
                Debug.Log("_GetAdTexture failed");
            }
            if (request.isNetworkError)
            {
                yield break;
            }

            if (request.isHttpError || request.responseCode != 200)
            {
                yield break;
            }
            byte[] results = request.downloadHandler.data;
            Texture2D texture2D = new Texture2D(512, 512);
            texture2D.LoadImage(results);
            texture2D.Apply();

            adTexture.mainTexture = texture2D;
            isGetAdTexture = true;
        }
    }

    private float firstGuideStartTime = 0;
    /// <summary>
    /// On the first run, writes the completion flag to PlayerPrefs at once, so the guide counts as
    /// done even if left early; it then fades the mask in and moves focus to the pages.
    /// </summary>
    private void InitGuide()
    {
        if (isFirstGuide)
        {
            firstGuideStartTime = Time.time;

            PlayerPrefs.SetInt("NoviceGuideFinish", 1); //新手引导完成
            PlayerPrefs.Save();

            isFirstGuide = true;
            guideMsk.alpha = 0;

            
            // The getter always returns transparent black, so the fade runs from alpha 0 to 0.8
            // over 1.2 s whatever the mask's earlier colour.
            DOTween.ToAlpha(() =>
            {
                return new Color(0, 0, 0, 0);
            }, (color) =>
            {
                guideMsk.color = color;
            }, 0.8f, 1.2f).Play();
            SelectBtn(1, 0);
        }
        else
        {
            guideMsk.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handler for the connection message; forwarding to the property redraws the connect page if
    /// it is visible.
    /// </summary>
    private void OnAppConnectChanged(bool state)
    {
        IsConnect = state;
    }

    /// <summary>
    /// 选择独立的按钮时,layer为0
    /// 选择复合的按钮时,layer为其复合的list的索引值
    /// </summary>
    private void SelectBtn(int layer, int index, bool updatePageIndex = true)
    {
        // Layer 1 ignores index and layer 2 uses it as the entrance index; focusLayer is set at
        // the end for every layer, including an unknown one, unless layer 1 returns early.
        switch (layer)
        {
            case 0:
                // An out-of-range tag index changes nothing except focus, which still becomes 0
                // below.
                if (index >= 0 && index < tagBtnList.Count)
                {
                    tagBtnList[curTagIndex].BeChosen(false);
                    tagBtnList[curTagIndex].Hover(false);
                    tagBtnList[curTagIndex].Select(false);
                    contentList[curTagIndex].SetActive(false);

                    curTagIndex = index;
                    tagBtnList[curTagIndex].Hover(true);
                    tagBtnList[curTagIndex].Select(true);
                    contentList[curTagIndex].SetActive(true);

                    // Tag 0 holds the guide pages, so only it restores the next and back buttons
                    // according to the page flags; every other tag hides both.
                    if (index == 0)
                    {
                        if (canNextPage)
                        {
                            btnNext.gameObject.SetActive(true);
                            btnNext.Select(false);
                        }
                        if (canPrePage)
                        {
                            btnBackGo.SetActive(true);
                        }
                        // TvCamera and WatchMode get this prompt each time tag 0 is selected;
                        // confirming switches the device type to Mobile through GlobalGameConfig.
                        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
                        {
                            MenuPopupBox.OpenItBackClose("您当前为摄像头模式，如需使用手机体感进行游戏，需要切换至手机连接APP模式(切换后需重启应用)", 11,
                             () =>
                             {
                                 GlobalGameConfig.Ins.SetDeviceType(DeviceType.Mobile);

                             }, null, "切换手机体感", "取消", 3090);
                        }
                        else if (GameManager.Ins.CurDeviceType == DeviceType.WatchMode)
                        {
                            MenuPopupBox.OpenItBackClose("您当前为观看模式，如需使用手机体感进行游戏，需要切换至手机连接APP模式(切换后需重启应用)", 11,
                             () =>
                             {
                                 GlobalGameConfig.Ins.SetDeviceType(DeviceType.Mobile);

                             }, null, "切换手机体感", "取消", 3090);
                        }
                        
                    }
                    else
                    {
                        btnNext.gameObject.SetActive(false);
                        btnBackGo.SetActive(false);
                    }
                }
                break;
            case 1:
                // Moving focus to the pages re-reads the connection, and the tag stays marked as
                // chosen while focus is elsewhere.
                IsConnect = DeviceController.Instance.HasDeviceConnected();
                tagBtnList[curTagIndex].Hover(false);
                tagBtnList[curTagIndex].Select(true);
                tagBtnList[curTagIndex].BeChosen(true);
                if (updatePageIndex)
                {
                    focusLayer = layer;
                    // Reassigning the same index re-runs the setter's layout. On the last page
                    // that calls SelectBtn(2, 0) and sets focusLayer to 2, so the early return
                    // keeps the assignment at the end from overwriting it with 1.
                    CurPageIndex = curPageIndex;
                    return;
                }
                break;
            case 2:
                // When coming straight from the tag bar, the tag is marked as chosen, the same as
                // in layer 1.
                if (focusLayer == 0)
                {
                    tagBtnList[curTagIndex].Hover(false);
                    tagBtnList[curTagIndex].Select(true);
                    tagBtnList[curTagIndex].BeChosen(true);
                }
                if (curEntranceIndex < entranceBtnList.Count
                    && curEntranceIndex >= 0)
                {
                    entranceBtnList[curEntranceIndex].Select(false);
                }

                // The new index is not range-checked here; callers keep it within entranceBtnList.
                curEntranceIndex = index;
                entranceBtnList[curEntranceIndex].Select(true);
                break;
            default:
                Debug.LogError("MenuNoviceGuide__  SelectBtn_  the layer is wrong :" + layer);
                break;
        }
        focusLayer = layer;
    }

    /// <summary>
    /// Reports the elapsed guide time in whole seconds, clears the first-guide flag and replaces
    /// this screen with the main page.
    /// </summary>
    private void ExitFirstGuide()
    {
        My_Umeng.MyUmeng.Instance.Point_NoviceGuide("中途退出", true, false, (int)(Time.time-firstGuideStartTime));
        GameManager.Ins.NeedFirstGuide = false;
        GameManager.UIMgr.Add<MenuMainPage>();
        GameManager.UIMgr.Close<MenuNoviceGuide>(true);
    }

    /// <summary>
    /// During the first guide the tag callbacks do nothing, so the user stays on the guide pages.
    /// </summary>
    public void BtnKuwan()
    {
        if (isFirstGuide)
        {
            return;
        }
        SelectBtn(0, 0);
    }

    public void BtnTv()
    {
        if (isFirstGuide)
        {
            return;
        }
        SelectBtn(0, 1);
    }

    public void BtnMobileProjection()
    {
        if (isFirstGuide)
        {
            return;
        }
        SelectBtn(0, 2);
    }

    public void BtnHelp()
    {
        if (isFirstGuide)
        {
            return;
        }
        // Selects the last tag by count, which stays correct after InitBtnState has removed tags.
        SelectBtn(0, tagBtnList.Count - 1);
    }

    public void BtnBuyCamera()
    {
        if (isFirstGuide)
        {
            return;
        }
        // Uses index 2 like BtnMobileProjection; once the poster tag is removed, index 2 holds the
        // tag that was at 3.
        SelectBtn(0, 2);
    }

    public void BtnNext()
    {
        // Moves focus to the pages without the refresh layout, because the step below runs the
        // setter once; the step is skipped when canNextPage is false, i.e. on the last page.
        SelectBtn(1, 0, false);
        if (canNextPage)
        {
            CurPageIndex++;
        }
    }
    public void BtnBack()
    {
        // Same as BtnNext in the other direction; the step is blocked at startPageIndex, where
        // canPrePage is false.
        SelectBtn(1, 0, false);
        if (canPrePage)
        {
            CurPageIndex--;
        }
    }

    public void BtnChildren()
    {
        // Without storage permission, shows a prompt whose confirm requests the permission, then
        // stops without opening the list.
        if (!GlobalGameConfig.Ins.StoragePermission)
        {
            MenuPopupBox.OpenItBackClose("[000000FF]您在安装过程中拒绝储权限授权，\n无法下载舞曲:\n请卸载【热舞型动】并重新进行安装，[-]\n[FF0000FF]注意安装过程中请同意所有权限[-]", 11,
            () =>
            {
                GlobalGameConfig.Ins.GetPermission(GlobalGameConfig.PermissionType.Storage);
            }, null, "确定", "取消", 3090);
            return;
        }
        if (isFirstGuide)
        {
            My_Umeng.MyUmeng.Instance.Point_NoviceGuide("儿童", false, true, (int)(Time.time - firstGuideStartTime));
        }
        // Cleared whether or not this was the first run, so the guide is not forced again.
        GameManager.Ins.NeedFirstGuide = false;
        AudioBg.Inst.StopMusic();

        // The children list is stored as 1 here and the classic list as 0 in BtnClassic.
        GameManager.Ins.MainSelectedItem = 1;

        GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童舞曲列表页", "主页面", "主页面_哈比型动");
        GameManager.UIMgr.Close<MenuNoviceGuide>(true);
    }

    public void BtnClassic()
    {
        // Same permission gate as BtnChildren.
        if (!GlobalGameConfig.Ins.StoragePermission)
        {
            MenuPopupBox.OpenItBackClose("[000000FF]您在安装过程中拒绝储权限授权，\n无法下载舞曲:\n请卸载【热舞型动】并重新进行安装，[-]\n[FF0000FF]注意安装过程中请同意所有权限[-]", 11,
            () =>
            {
                GlobalGameConfig.Ins.GetPermission(GlobalGameConfig.PermissionType.Storage);
            }, null, "确定", "取消", 3090);
            return;
        }
        if (isFirstGuide)
        {
            My_Umeng.MyUmeng.Instance.Point_NoviceGuide("经典", false, true, (int)(Time.time - firstGuideStartTime));
        }
        GameManager.Ins.NeedFirstGuide = false;
        AudioBg.Inst.StopMusic();

        GameManager.Ins.MainSelectedItem = 0;

        GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "新手引导", "新手引导_舞力全开");
        GameManager.UIMgr.Close<MenuNoviceGuide>(true);
    }

    public override void NextPage()
    {
        // Does nothing useful on the tag bar except play the failure sound, steps forward on the
        // pages, and opens a list from the focused entrance button.
        switch (focusLayer)
        {
            case 0:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                break;
            case 1:
                if (canNextPage)
                {
                    CurPageIndex++;
                }
                break;
            case 2:
                switch (curEntranceIndex)
                {
                    case 1:
                        BtnChildren();
                        break;
                    case 0:
                        BtnClassic();
                        break;
                    default:
                        Debug.LogError("MenuNoviceGuide__ NextPage_  the focusLayer:" + focusLayer + "  the curEntranceIndex is wrong : " + curEntranceIndex);
                        break;
                }
                break;
            default:
                Debug.LogError("MenuNoviceGuide__ NextPage_ the focusLayer is wrong: " + focusLayer);
                break;
        }
    }

    public override void PrePage()
    {
        base.PrePage();
        // Layer 0 always leaves for the main page. On the pages it steps back, or at the start
        // page leaves unless this is the first guide. On the entrance buttons it steps back, then
        // refocuses the pages.
        switch (focusLayer)
        {
            case 0:
                GameManager.UIMgr.Add<MenuMainPage>();
                GameManager.UIMgr.Close<MenuNoviceGuide>(true);
                break;
            case 1:
                if (canPrePage)
                {
                    CurPageIndex--;
                }
                else if(!isFirstGuide)
                {
                    GameManager.UIMgr.Add<MenuMainPage>();
                    GameManager.UIMgr.Close<MenuNoviceGuide>(true);
                }
                break;
            case 2:
                if (canPrePage)
                {
                    CurPageIndex--;
                }
                // SelectBtn(1, 0) reassigns the index and re-runs the layout for whichever page is
                // now current.
                SelectBtn(1, 0);
                break;
        }
    }

    protected override void Ins_DownBtnEvent(object sender, System.EventArgs e)
    {
        // canExcute gates every key handler in this class.
        if (canExcute == false) return;

        // During the first guide, down only moves from the tag bar to the pages; the failure sound
        // plays otherwise.
        if (isFirstGuide)
        {
            if (focusLayer == 0)
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                SelectBtn(1, 0);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
            }
            return;
        }

        // Otherwise down walks the tag bar and fails at the last tag; the pages and entrances have
        // no vertical movement.
        switch (focusLayer)
        {
            case 0:
                if (curTagIndex < tagBtnList.Count - 1)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                    SelectBtn(0, curTagIndex + 1);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
                break;
            case 1:
            case 2:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                break;
            default:
                Debug.LogError("MenuNoviceGuide__ DownBtnEvent_ the focusLayer is wrong: " + focusLayer);
                break;
        }
    }

    protected override void Ins_LeftBtnEvent(object sender, System.EventArgs e)
    {
        if (canExcute == false) return;
        // Left from the pages returns to the tag bar on the same tag; among the entrances it steps
        // left and fails at index 0.
        switch (focusLayer)
        {
            case 0:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                break;
            case 1:
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                SelectBtn(0, curTagIndex);
                break;
            case 2:
                if (curEntranceIndex > 0)
                {
                    SelectBtn(2, curEntranceIndex - 1);
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
                break;
            default:
                Debug.LogError("MenuNoviceGuide__ LeftBtnEvent_ the focusLayer is wrong: " + focusLayer);
                break;
        }
    }

    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
        if (canExcute == false) return;

        switch (focusLayer)
        {
            case 0:
                // Right enters the pages only from tag 0, since no other tag holds pages.
                if (curTagIndex == 0)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                    SelectBtn(1, 0);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
                break;
            case 1:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                break;
            case 2:
                // Example: with two entrances, right from index 0 goes to 1, and right from 1
                // plays the failure sound.
                if (curEntranceIndex < entranceBtnList.Count - 1)
                {
                    SelectBtn(2, curEntranceIndex + 1);
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
                break;
            default:
                Debug.LogError("MenuNoviceGuide__ RightBtnEvent_ the focusLayer is wrong: " + focusLayer);
                break;
        }
    }

    protected override void Ins_UpBtnEvent(object sender, System.EventArgs e)
    {
        if (canExcute == false) return;

        // During the first guide, up only returns from the pages to tag 0; otherwise it walks up
        // the tag bar and fails at tag 0.
        if (isFirstGuide)
        {
            if (focusLayer == 1)
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                SelectBtn(0, 0);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
            }
            return;
        }

        switch (focusLayer)
        {
            case 0:
                if (curTagIndex > 0)
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                    SelectBtn(0, curTagIndex - 1);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
                break;
            case 1:
            case 2:
                AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                break;
            default:
                Debug.LogError("MenuNoviceGuide__ UpBtnEvent_ the focusLayer is wrong: " + focusLayer);
                break;
        }
    }
}
