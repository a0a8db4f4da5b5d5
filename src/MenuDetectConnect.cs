/*
 * Shows a waiting page until a device connects, with two selectable buttons. The IsPressContinue
 * setter switches their labels and click handlers between a waiting pair (continue anyway, watch
 * teaching) and a confirm pair (start, back). Init raises the UI manager's awakeLayer to this
 * page's layer and registers a device callback. It also keeps downloading the app QR image until
 * one request succeeds, and fades the root in. Left and right input move curSelectIndex, and
 * NextPage dispatches on that index and the current mode. ClosePage, EnterDance and BtnTeaching
 * each restore the saved preLayer before closing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

public class MenuDetectConnect : BaseUI
{
    [SerializeField]
    private UIWidget root;
    [SerializeField]
    private System.Collections.Generic.List<ItemBtnAttr> btnList;
    [SerializeField]
    private System.Collections.Generic.List<UIButton> btnEventList;
    [SerializeField]
    private System.Collections.Generic.List<UILabel> btnsLabel;
    [SerializeField]
    private GameObject connectGo;
    [SerializeField]
    private GameObject continueGo;
    [SerializeField]
    private UITexture appQrTexture;
    /// <summary>
    /// Index into btnList of the highlighted button. NextPage maps 0 and 1 to handlers; any other
    /// value there logs an error and closes the page.
    /// </summary>
    int curSelectIndex = 0;
    /// <summary>
    /// The awakeLayer value held before Init raised it to 10, put back on each way out.
    /// </summary>
    int preLayer;

    bool isPressContinue;
    public bool IsPressContinue
    {
        get { return isPressContinue; }
        // Setting true relabels the buttons and moves the highlight to index 1. Setting false
        // relabels them and leaves the highlight where it was, which is index 1 when BtnBack
        // triggered it.
        set
        {
            isPressContinue = value;
            if (value)
            {
                btnsLabel[0].text = "开始";
                btnsLabel[1].text = "返回";
                SelectBtn(1);
            }
            else
            {
                btnsLabel[0].text = "仍要继续";
                btnsLabel[1].text = "观看教学";
            }
            // Handlers are rebound one frame later, so until then the buttons keep their old click
            // handlers while the labels already show the new ones.
            StartCoroutine(DelaySetOnClickEvent(value));
            connectGo.SetActive(!value);
            continueGo.SetActive(value);
        }
    }

    /// <summary>
    /// Each onClick is cleared before adding, so every button holds exactly one delegate
    /// afterwards. Index 0 gets BtnStart or BtnContinue and index 1 gets BtnBack or BtnTeaching,
    /// matching NextPage.
    /// </summary>
    System.Collections.IEnumerator DelaySetOnClickEvent(bool state)
    {
        yield return null;
        if (state)
        {
            btnEventList[0].onClick.Clear();
            btnEventList[0].onClick.Add(new EventDelegate(BtnStart));

            btnEventList[1].onClick.Clear();
            btnEventList[1].onClick.Add(new EventDelegate(BtnBack));
        }
        else
        {
            btnEventList[0].onClick.Clear();
            btnEventList[0].onClick.Add(new EventDelegate(BtnContinue));

            btnEventList[1].onClick.Clear();
            btnEventList[1].onClick.Add(new EventDelegate(BtnTeaching));
        }
    }
    public override void Close()
    {
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        // The earlier awakeLayer is kept in preLayer so the exits can restore it.
        layer = 10;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;

        // The device connecting (the camera for a camera player, else the app) fades the page out and enters the dance.
        GameManager.Ins.AddDeviceCallBack(GameManager.Ins.CurDeviceType == DeviceType.TvCamera ? DeviceType.TvCamera : DeviceType.Mobile, ConnectCallBack);

        StartCoroutine(GetAppQr());
        ShowEffect(true);
        // SelectBtn unselects index 0 (the initial curSelectIndex) and highlights index 1, which
        // NextPage maps to BtnTeaching while IsPressContinue is false.
        SelectBtn(1);
    }
    /// <summary>
    /// Runs _GetQrTexture again and again until isGetQr is set; a failed attempt is followed at
    /// once by another.
    /// </summary>
    System.Collections.IEnumerator GetAppQr()
    {
        while (isGetQr == false)
        {
            yield return StartCoroutine(_GetQrTexture());
        }
    }

    bool isGetQr;
    System.Collections.IEnumerator _GetQrTexture()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.AppQrCodeAddress))
        {
            yield return request.SendWebRequest();

            // Network errors, HTTP errors or any status other than 200 end this attempt without
            // setting isGetQr, so GetAppQr tries again.
            if (request.isNetworkError)
            { yield break; }
            if (request.isHttpError || request.responseCode != 200)
            { yield break; }

            byte[] results = request.downloadHandler.data;

            // The 512x512 size is only a starting size; LoadImage resizes the texture to the
            // decoded image.
            Texture2D texture = new Texture2D(512, 512);
            texture.LoadImage(results);
            texture.Apply();

            appQrTexture.mainTexture = texture;
            isGetQr = true;
        }
    }


    void ConnectCallBack(bool state)
    {
        // Unity's overloaded == reports a destroyed component as null, so a callback arriving
        // after the page is gone does nothing.
        if (this == null)
        { return; }
        if (state)
        {
            ShowEffect(false, EnterDance);
        }
    }
    void ShowEffect(bool state, System.Action finishAct = null)
    {
        // Tweens root alpha from 0 to 1 when state is true, else from 1 to 0, over 0.6 seconds.
        // finishAct runs on completion, so EnterDance starts only after the fade-out.
        DOTween.To(x => { root.alpha = x; }, state ? 0 : 1, state ? 1 : 0, 0.6f).Play().onComplete = () =>
        {
            if (finishAct != null) { finishAct(); }
        };
    }
    void SelectBtn(int index)
    {
        // Out-of-range indexes are ignored. Otherwise the old button is unselected before the new
        // index is stored and selected.
        if (index >= 0 && index < btnList.Count)
        {
            btnList[curSelectIndex].Select(false);
            btnList[curSelectIndex = index].Select(true);
        }
    }
    void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuDetectConnect>(true);
    }
    /// <summary>
    /// Restores awakeLayer and starts the dance video, then closes MenuReadyPage as well as this
    /// page.
    /// </summary>
    void EnterDance()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.Ins.PlayDanceVideo();

        GameManager.UIMgr.Close<MenuReadyPage>(true);
        GameManager.UIMgr.Close<MenuDetectConnect>(true);
    }

    #region 继承类方法
    public override void NextPage()
    {
        // Example: index 1 calls BtnTeaching while IsPressContinue is false, and BtnBack once it
        // is true.
        switch (curSelectIndex)
        {
            case 0:
                if (IsPressContinue == false) { BtnContinue(); }
                else { BtnStart(); }
                break;
            case 1:
                if (IsPressContinue == false) { BtnTeaching(); }
                else { BtnBack(); }
                break;
            default:
                Debug.LogError("MenuDetectConnect__  index is wrong：" + curSelectIndex);
                ClosePage();
                break;
        }
    }

    public override void PrePage()
    {
        base.PrePage();
        ClosePage();
    }

    protected override void Ins_LeftBtnEvent(object sender, System.EventArgs e)
    {
        // At index 0 a left press plays the failure sound and keeps the selection.
        if (curSelectIndex > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex - 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
        // At the last index a right press plays the failure sound and keeps the selection.
        if (curSelectIndex < btnList.Count - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex + 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }
    #endregion

    #region 功能按钮
    public void BtnTeaching()
    {
        // Stops the background music and opens the guide video page, then closes both the ready
        // page and this one.
        AudioBg.Inst.StopMusic();
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Add<MenuGuideVideo>();
        GameManager.UIMgr.Close<MenuReadyPage>(true);
        GameManager.UIMgr.Close<MenuDetectConnect>(true);
    }
    public void BtnContinue()
    {
        IsPressContinue = true;
    }
    public void BtnStart()
    {
        // When a MenuReadyPage exists, this goes straight into the dance; otherwise it only closes
        // this page.
        var temp = GameManager.UIMgr.Get<MenuReadyPage>();
        if (temp != null)
        {
            EnterDance();
        }
        else
        {
            ClosePage();
        }
    }
    public void BtnBack()
    {
        IsPressContinue = false;
    }
    #endregion
}
