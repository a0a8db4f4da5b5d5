/*
 * Shows up to three announcements in turn (upgrade, stop-server, maintenance), each downloaded as
 * text from a URL held in remote config. OpenIt creates the menu, stores which kinds were asked
 * for and starts GetNotice. GetNotice fetches each requested kind with up to three tries, counts
 * the ones that arrived and shows the first by priority. Each OK press runs ClosePage, which
 * scales the panel out and either shows the next fetched notice or, after the last, restores
 * awakeLayer, broadcasts Menu_AllNoticeFinish and closes. isClosing blocks input while the close
 * tween runs.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

public class MenuAnnouncement : BaseUI
{
    /// <summary>
    /// The order of this enum is also the display priority: GetNotice shows the first available
    /// kind in this order.
    /// </summary>
    private enum NoticeType
    {
        Update=0,
        StopServer,
        Maintain,
    }
    public Transform root;
    public UILabel titleLb;
    public UILabel mAnnouncementLb;
    public ItemBtnAttr btnOk;

    private int preLayer;

    /// <summary>
    /// Which kinds OpenIt asked for; GetNotice fetches only these.
    /// </summary>
    private bool isShowUpdate;
    private bool isShowStopServer;
    private bool isShowMaintain;

    /// <summary>
    /// Set when a kind's text arrived, cleared by ShowNotice once it is shown; ClosePage reads them
    /// to pick the next notice.
    /// </summary>
    private bool canShowUpdate;
    private bool canShowStopServer;
    private bool canShowMaintain;

    /// <summary>
    /// Number of kinds asked for; it is only logged.
    /// </summary>
    private int noticeCount;
    //请求了几个公告，有请求到的才会显示
    private int canShowNoticeCount;

    //从url中获取保存到内存中的公告内容

    private string updateContent;
    /// <summary>
    /// Downloaded body text for each kind, filled by _GetNotice and shown by ShowNotice.
    /// </summary>
    private string stopServerContent;
    private string maintainContent;

    /// <summary>
    /// The live instance; set by OpenIt and cleared on each close path.
    /// </summary>
    private static MenuAnnouncement menu;

    /// <summary>
    /// Failed attempts for the current kind, capped at 3 by the loops in GetNotice; reset before
    /// each kind.
    /// </summary>
    private int getTimes;
    private bool isGetNotice;
    private bool isClosing;

    public static void OpenIt(bool showUpdate,bool showStopServer,bool showMaintain)
    {        
        // The root is shrunk to zero right after creation so nothing is visible until ShowNotice
        // scales it up.
        menu = GameManager.UIMgr.Add<MenuAnnouncement>();

        menu.root.localScale = Vector3.zero;

        menu.isShowUpdate = showUpdate;
        menu.isShowStopServer = showStopServer;
        menu.isShowMaintain = showMaintain;

        // Each true flag adds 1, so all three true gives 3. This uses += on a freshly added menu,
        // so it counts from the field's starting value.
        menu.noticeCount += System.Convert.ToInt32(showUpdate);
        menu.noticeCount += System.Convert.ToInt32(showStopServer);
        menu.noticeCount += System.Convert.ToInt32(showMaintain);

        Debug.Log(" show notice count :  " + menu.noticeCount);
        menu.btnOk.Select(true);

        menu.StartCoroutine(menu.GetNotice());
    }

    public override void Init()
    {
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
    }

    /// <summary>
    /// Fetches every requested kind in turn, then shows the first one that arrived. Example: update
    /// and maintenance asked for and both fetched gives canShowNoticeCount 2, shows the update
    /// text, and leaves maintenance for ClosePage.
    /// </summary>
    private IEnumerator GetNotice()
    {
        isGetNotice = false;
        getTimes = 0;
        string url;

        if (isShowUpdate)
        {
            // A null URL from remote config skips fetching, so that kind stays unavailable.
            url = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.Notice_Upgrade);
            if (url != null)
            {
                // Stops on success or after the third failure; only failures raise getTimes.
                while (!isGetNotice && getTimes < 3)
                {
                    yield return StartCoroutine(_GetNotice(url,NoticeType.Update));
                }
            }
            //请求成功
            if (isGetNotice)
            {
                canShowUpdate = true;
                canShowNoticeCount++;
            }
            // Both values are reset so the next kind starts with a clean success flag and a fresh
            // count of three tries.
            isGetNotice = false;
            getTimes = 0;
        }

       if (isShowStopServer)
        {
            url = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.Notice_StopServer);
            if (url != null)
            {
                while (!isGetNotice && getTimes < 3)
                {
                    yield return StartCoroutine(_GetNotice(url, NoticeType.StopServer));
                }
            }
            //请求成功
            if (isGetNotice)
            {
                canShowStopServer = true;
                canShowNoticeCount++;
            }
            isGetNotice = false;
            getTimes = 0;
        }

        if (isShowMaintain)
        {
            url = HuaweiAnalytics.Ins.GetRemoteDataString(RemoteParamKey.Notice_Maintain);
            if (url != null)
            {
                while (!isGetNotice && getTimes < 3)
                {
                    yield return StartCoroutine(_GetNotice(url, NoticeType.Maintain));
                }
            }
            //请求成功
            if (isGetNotice)
            {
                canShowMaintain = true;
                canShowNoticeCount++;
            }
            isGetNotice = false;
            getTimes = 0;
        }


        // Only one notice is shown here; the rest wait for ClosePage.
        if (canShowUpdate)
        {
            ShowNotice(NoticeType.Update);
        }
        else if (canShowStopServer)
        {
            ShowNotice(NoticeType.StopServer);
        }
        else if (canShowMaintain)
        {
            ShowNotice(NoticeType.Maintain);
        }
        //所有的公告一个都没显示，或者不需要显示
        else
        {
            // When nothing arrived, the menu closes without scaling in and without broadcasting
            // Menu_AllNoticeFinish.
            GameManager.UIMgr.awakeLayer = preLayer;
            menu = null;
            GameManager.UIMgr.Close<MenuAnnouncement>(true);
        }
    }

    private IEnumerator _GetNotice(string url, NoticeType type)
    {
        // The appended query value, 0 to 999 from Random.Range on ints, makes the URL differ
        // between requests.
        using (UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get(url+"?"+Random.Range(0,1000)))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError)
            {
                getTimes++;
                Debug.Log("_DownloadContent  isNetworkError   "+getTimes);
                yield break;
            }

            if (request.isHttpError || request.responseCode != 200)
            {
                getTimes++;
                Debug.Log("_DownloadContent  request.isHttpError || request.responseCode != 200    " + getTimes);
                yield break;
            }

            // The text goes into the field for the requested kind; isGetNotice is set only after a
            // status-200 response.
            switch (type)
            {
                case NoticeType.Update:
                    updateContent = request.downloadHandler.text;
                    break;

                case NoticeType.StopServer:
                    stopServerContent = request.downloadHandler.text;
                    break;

                case NoticeType.Maintain:
                    maintainContent = request.downloadHandler.text;
                    break;
            }
            isGetNotice = true;
        }
    }

    /// <summary>
    /// Fills the title and body, clears that kind's pending flag so ClosePage does not pick it
    /// again, and scales the root up to full size.
    /// </summary>
    private void ShowNotice(NoticeType type)
    {
        switch (type)
        {
            case NoticeType.Update:
                titleLb.text = "版本升级提示";
                mAnnouncementLb.text = updateContent;
                canShowUpdate = false;
                break;

            case NoticeType.StopServer:
                titleLb.text = "版本停止维护公告";
                mAnnouncementLb.text = stopServerContent;
                canShowStopServer = false;
                break;

            case NoticeType.Maintain:
                titleLb.text = "热舞公告";
                mAnnouncementLb.text = maintainContent;
                canShowMaintain = false;
                break;
        }

        root.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutQuad).Play();
    }

    /// <summary>
    /// finshAct runs only after the 0.3 s shrink finishes; isClosing is cleared first, so input
    /// works again while the next notice scales in.
    /// </summary>
    private void CloseNotice(System.Action finshAct)
    {
        var tweener= root.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InQuad).Play();
        tweener.onComplete=()=>
        {
            isClosing = false;
            if (finshAct != null)
            {
                finshAct();
            }
        };
        
    }

    /// <summary>
    /// Saves the shown status each time OK is pressed, once per notice, before moving on.
    /// </summary>
    public void FuncBtnOK()
    {
        GameManager.Ins.AccountMgr.userAnnouncement.SaveShowStatus(true);
        ClosePage();
    }

    #region 内置控制方法
    /// <summary>
    /// 关闭公告界面，并判断是否还有下一个公告
    /// </summary>
    private void ClosePage()
    {
        // A second press during the close tween is ignored, so the count drops only once per
        // notice.
        if (!isClosing)
        {
            isClosing = true;
            canShowNoticeCount--;
            //后面还有公告，显示下一个公告
            if (canShowNoticeCount > 0)
            {
                // Update is never checked here because, when it was available, it was the notice
                // shown first.
                CloseNotice(() =>
                {
                    if (canShowStopServer)
                    {
                        ShowNotice(NoticeType.StopServer);
                    }
                    else if (canShowMaintain)
                    {
                        ShowNotice(NoticeType.Maintain);
                    }
                }
                );
            }
            //后面没公告了，关闭此界面
            else
            {
                // The broadcast comes only from this path, after at least one notice was shown and
                // closed.
                CloseNotice(()=> 
                {
                    GameManager.UIMgr.awakeLayer = preLayer;
                    menu = null;
                    Messenger.Broadcast(MessageId.Menu_AllNoticeFinish.ToString());
                    GameManager.UIMgr.Close<MenuAnnouncement>(true);
                }
                );
            }
        }
          
    }
    #endregion
    #region 事件

    /// <summary>
    /// 下一页
    /// </summary>
    public override void NextPage()
    {
        // NextPage and PrePage both act as OK and are ignored while a close tween runs.
        if (isClosing)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        FuncBtnOK();
    }

    public override void PrePage()
    {
        base.PrePage();
        if (isClosing)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        FuncBtnOK();
    }
    #endregion
}
