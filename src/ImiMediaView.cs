/*
 * Wraps a Java-side media controller and an optional AVPro Video player behind one lazily created,
 * scene-persistent component. Launch builds the Java controller and registers listeners for player
 * errors, USB mounts and activity stop; public methods then route each command to AVPro when
 * GlobalGameConfig.Ins.UseAVProVideo is set, or to the Java object otherwise. Playback requests
 * only record a path, and Update polls the Java play state every frame to start a pending path or
 * stop after an error. Java listener callbacks queue actions in CallBackList, which Update drains
 * on the main thread. A chain of web requests checks this device against a paged hard-decode
 * blacklist and switches the Java player to soft decoding on a match.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine.Networking;
using LitJson;
using My_Umeng;
/// <summary>
/// IMI视频播放器
/// </summary>
public class ImiMediaView : BaseVideoPlayer
{
    /// <summary>
    /// 播放源地址
    /// </summary>
    public string mediaPath = string.Empty;


    /// <summary>
    /// 播放状态
    /// </summary>
    public enum PLAY_STATE
    {
        /// <summary>
        /// Update casts the integer from GetPlayerState straight to this enum, so these numeric
        /// values are what the state checks depend on; NONE is also returned locally when no Java
        /// object exists.
        /// </summary>
        NONE = 0,
        INIT = 1,
        LOADING = 2,
        PLAYING = 3,
        PAUSE = 4,
        COMPLETE = 5,
        ERROR = 6,
        DESTROY = 7
    };

    //单例
    private static ImiMediaView instance = null;
    /// <summary>
    /// Buffering ratio passed as the third argument of the Java Start call; StartPlay sets it,
    /// while StartLocalPlay and StopPlay reset it to 0.
    /// </summary>
    private float precCacheRatio = 0.0f;
    /// <summary>
    /// Java media controller, obtained in CheckMediaViewNotNull; it stays null before Launch, off
    /// Android and on the mobile sub-channel, and every Java-backed method then returns early or a
    /// default.
    /// </summary>
    private AndroidJavaObject imiMediaView;
    /// <summary>
    /// 设备环境信息
    /// </summary>
    private AndroidJavaObject activityContext;
    //是否联网播放
    private bool isNet = true;
    public OnUsbFlashStateListener UsbStateListener;
    /// <summary>
    /// 判断对象是否存在
    /// </summary>
    public static bool IsInstance = false;
    /// <summary>
    /// 是否播放预览
    /// </summary>
    public bool isPlayPreview = false;
    /// <summary>
    /// 缓存回调列表
    /// </summary>
    internal List<Action> CallBackList = new List<Action>();

    /// <summary>
    /// Keeps onDownloadError from stacking popups: set when the popup opens, cleared by either of
    /// its buttons.
    /// </summary>
    private bool isCacheErrorPopup = false;
    /// <summary>
    /// Only a starting value; Update overwrites it from GetPlayState on every frame.
    /// </summary>
    private PLAY_STATE curState = PLAY_STATE.INIT;

    public ImiMediaView()
    {
    }

    //单例
    public static ImiMediaView Instance
    {
        // Creates a GameObject with this component on first access, so callers never get null;
        // Awake then marks that object to survive scene loads.
        get
        {
            if (instance == null)
            {
                var obj = new GameObject("_ImiMediaView");
                instance = obj.AddComponent<ImiMediaView>();
                IsInstance = true;
            }
            return instance;
        }
    }

    private OnActivityStopListener onActivityStopListener;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Must run before the Java-backed features work: the listener registrations need imiMediaView,
    /// so CheckMediaViewNotNull runs first.
    /// </summary>
    public void Launch()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            InitAvpro();
        }
        CheckMediaViewNotNull();
        RegisterUsbDetect();
        RegisterVideoExceptionListener();
        if (GlobalGameConfig.Ins != null && GlobalGameConfig.Ins.IsOpenActivityStopListener)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // The activity-stop listener is only built on Android outside the mobile
                // sub-channel; elsewhere onActivityStopListener stays null and
                // SetActivityStopListener(true) passes null on.
                if (Application.platform != RuntimePlatform.IPhonePlayer && GlobalGameConfig.Ins.CurSubChannel != SubChannel.vallanix_mobile)
                { onActivityStopListener = new OnActivityStopListener(); }
            }
            SetActivityStopListener(true);//退出Unity(主动调用)
        }
    }

    /// <summary>
    /// 调用Activity退出监听
    /// </summary>
    public void SetActivityStopListener(bool state)
    {
        // Passing false hands null to the Java side in place of the stored listener.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                ImiMediaView.Instance.SetOnActivityStopListener(state ? onActivityStopListener : null);
        }
    }

    /// <summary>
    /// SetH265 decoder
    /// </summary>
    /// <param name="state"></param>
    public void SetHevcListener(bool state)
    {
        // Passes the flag to the Java object under the key NEED_TEST_CODEC; without a Java object
        // nothing happens.
        SetBoolAttr("NEED_TEST_CODEC", state);
    }

    /// <summary>
    /// 设置监听视频播放错误 (老校勘平台未使用)
    /// </summary>
    private void RegisterVideoExceptionListener()
    {
        // Errors and info reported through this listener are queued and handled in Update, not on
        // the calling thread.
        if (GlobalGameConfig.Ins.CurSubChannel != SubChannel.vallanix_mobile && imiMediaView != null)
        {
            OnPlayerInfoListener playerInfoListener = new OnPlayerInfoListener();
            imiMediaView.Call("SetOnPlayerInfoListener", playerInfoListener);
        }
    }

    /// <summary>
    /// 确保对象已实例化
    /// </summary>
    private void CheckMediaViewNotNull()
    {
        // On the mobile sub-channel the Java controller is never created, so imiMediaView stays
        // null for the whole run.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.vallanix_mobile)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // Runs only while imiMediaView is null, so repeated calls from HideBG, SetSpeed,
            // IsVideoCached and others reuse the first controller instead of building a new one.
            if (Application.platform != RuntimePlatform.IPhonePlayer && imiMediaView == null)
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
                using (AndroidJavaClass jycontrollerClass = new AndroidJavaClass("com.vallanix.media.JXMediaController"))
                {
                    if (jycontrollerClass != null)
                    {
                        // The controller comes from a static Instance call rather than a
                        // constructor, so each call here yields the object the Java class shares.
                        imiMediaView = jycontrollerClass.CallStatic<AndroidJavaObject>("Instance");
                        // When the global header is exactly "https", the Java class is switched to
                        // HTTPS before Init runs.
                        if (GlobalGameConfig.HttpHeader.Equals("https"))
                        {
                            jycontrollerClass.CallStatic("SetHttpsHeader");
                        }
                    }
                }
                if (imiMediaView != null)
                {
                    // Init receives the current activity read just above; it is skipped if the
                    // static Instance call returned null.
                    imiMediaView.Call("Init", activityContext);
                }
            }
        }
    }

    public PLAY_STATE CurState { get { return curState; } private set { curState = value; } }

    /// <summary>
    /// State is read before the preview check, so DelayPlayPreview's wait on PLAYING sees fresh
    /// values even while Update returns early.
    /// </summary>
    void Update()
    {
        CurState = GetPlayState();
        // Drains callbacks every frame, even when the Java object is missing or a preview is
        // running.
        ExcuteCallBack();
        // While a preview runs, the recorded mediaPath is neither started nor stopped; StartPlay
        // and StartLocalPlay clear this flag.
        if (isPlayPreview)
        {
            return;
        }
        if (imiMediaView == null)
        {
            return;
        }

        if (CurState == PLAY_STATE.INIT)
        {
            if (mediaPath != string.Empty)
            {
                // Start is called on every frame in which the state still reads INIT and a path is
                // set, so a new path from StartPlay or StartLocalPlay is picked up on the next
                // frame.
                imiMediaView.Call("Start", mediaPath, isNet, precCacheRatio);
            }
        }
        else if (CurState == PLAY_STATE.ERROR)
        {
            // StopPlay clears mediaPath, so after an error the INIT branch has nothing to restart
            // until a new path is set.
            StopPlay();
        }
    }

    /// <summary>
    /// 执行回调
    /// </summary>
    private void ExcuteCallBack()
    {
        // Takes the same lock the Java listener callbacks use when adding, so actions queued
        // during a drain wait for it; actions run in the order they were added, then the list is
        // emptied.
        lock (CallBackList)
        {
            foreach (var call in CallBackList)
            {
                call();
            }
            CallBackList.Clear();
        }
    }

    private void SetBoolAttr(string key, bool value)
    {
        if (imiMediaView != null)
        {
            imiMediaView.Call("SetBoolAttr", key, value);
        }
    }

    /// <summary>
    /// 获取播放状态
    /// </summary>
    /// <returns>The play state.</returns>
    public PLAY_STATE GetPlayState()
    {
        if (imiMediaView != null)
        {
            // With no Java object the state is NONE, which matches neither INIT nor ERROR in
            // Update.
            return (PLAY_STATE)imiMediaView.Call<int>("GetPlayerState"); ;
        }
        return PLAY_STATE.NONE;
    }

    public void ResetSTATE()
    {
    }

    /// <summary>
    /// Only records the request; Update starts it once the Java state reads INIT. Example:
    /// StartPlay(url, 0.1f) makes the next INIT frame call Start(url, true, 0.1f).
    /// </summary>
    public void StartPlay(string mediaUri, float preCacheRatio)
    {
        isPlayPreview = false;
        isNet = true;
        this.precCacheRatio = preCacheRatio;
        mediaPath = mediaUri;
    }

    private void InitAvpro()
    {
        if (avMediaPlayer == null)
        {
            // Added to this component's GameObject only once; later calls keep the existing
            // player.
            avMediaPlayer = gameObject.AddComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
        }
    }

    //AvPro Player
    private RenderHeads.Media.AVProVideo.MediaPlayer avMediaPlayer;
    private string curAvProUrl = string.Empty;
    public bool IsAVProPlaying
    {
        get
        {
            if (avMediaPlayer != null)
            {
                return avMediaPlayer.Control.IsPlaying();
            }
            return false;
        }
    }

    public bool IsAVProFinished
    {
        get
        {
            if (avMediaPlayer != null)
            {
                return avMediaPlayer.Control.IsFinished();
            }
            return false;
        }
    }

    public Texture GetAvProTexture
    {
        get
        {
            if (avMediaPlayer == null)
            {
                return null;
            }
            return avMediaPlayer.TextureProducer.GetTexture();
        }
    }

    public void AvProPlay(string url, bool isLoop = false)
    {
        if (avMediaPlayer == null)
        {
            return;
        }
        // Closing first means a new URL replaces whatever AVPro was showing.
        AvProStop();
        Debug.Log("AVpro:" + url);
        curAvProUrl = url;
        // The final true asks AVPro to begin playback once the file or URL is open.
        avMediaPlayer.OpenVideoFromFile(RenderHeads.Media.AVProVideo.MediaPlayer.FileLocation.AbsolutePathOrURL, url, true);

        avMediaPlayer.Control.SetLooping(isLoop);
        // curAvProUrl was set before this coroutine starts, letting it tell whether a later
        // AvProPlay has replaced this URL.
        StartCoroutine(AfterAvProPlay(url));
    }

    public void SetAvProState(bool isPause)
    {
        if (isPause)
        {
            avMediaPlayer.Control.Pause();
        }
        else
        {
            avMediaPlayer.Control.Play();
        }
    }

    private IEnumerator AfterAvProPlay(string url)
    {
        yield return new WaitUntil(() =>
        {
            return avMediaPlayer.Control.IsPlaying();
        });
        // If another AvProPlay changed curAvProUrl meanwhile, no message is sent for the replaced
        // URL.
        if (curAvProUrl.Equals(url))
        {
            Messenger.Broadcast(MessageId.UI_AVProIsPlaying.ToString(), url);
        }
    }

    public void AvProStop()
    {
        if (avMediaPlayer == null)
        {
            return;
        }
        avMediaPlayer.CloseVideo();
    }

    private string curPreviewUrl = null;
    private Coroutine previewCoroutine = null;

    /// <summary>
    /// 播放视频预览
    /// </summary>
    /// <param name="url"></param>
    public void StartPlayPreview(string url)
    {
        // With AVPro the preview loops and starts at once; the Java path stops current playback
        // and starts the preview after a delay.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            AvProPlay(url, true);
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("Stop");
            this.curPreviewUrl = url;
            // Setting this keeps Update from restarting mediaPath over the preview.
            isPlayPreview = true;
            if (previewCoroutine != null)
            {
                StopCoroutine(previewCoroutine);
            }
            // Stopping the earlier coroutine means only the most recent preview request starts the
            // Java player.
            previewCoroutine = StartCoroutine(DelayPlayPreview(url));
        }
    }

    IEnumerator DelayPlayPreview(string url)
    {
        yield return new WaitForSeconds(0.8f);
        // Skips the start when curPreviewUrl has changed to a newer preview during the 0.8-second
        // wait.
        if (curPreviewUrl.Equals(url))
        {
            imiMediaView.Call("Start", url, true, 0.0f);
            // CurState is refreshed by Update each frame, so this loop yields until the Java
            // player reports PLAYING and then announces the preview.
            while (CurState != PLAY_STATE.PLAYING)
            {
                yield return null;
            }
            Messenger.Broadcast(MessageId.UI_StartPreview.ToString(), url);
        }
    }

    /// <summary>
    /// 关闭预览视频
    /// </summary>
    public void StopPreview()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            AvProStop();
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            // Cancelling the pending coroutine stops a preview that is still inside its 0.8-second
            // delay from starting after this stop.
            if (previewCoroutine != null)
            {
                StopCoroutine(previewCoroutine);
                previewCoroutine = null;
            }
            imiMediaView.Call("Stop");
        }
    }

    /// <summary>
    /// 播放前清屏
    /// </summary>
    public void ClearDraw()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            AvProStop();
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("ClearDraw");
        }
    }

    /// <summary>
    /// 批量视频播放时 去掉 视频播放结束 进入下一个视频之前的黑屏 黑色块
    /// </summary>
    public void HideBG()
    {
        // Creates the Java controller first if needed, so this works even when Launch has not run.
        CheckMediaViewNotNull();
        if (imiMediaView == null)
        {
            return;
        }
        imiMediaView.Call("HideBG");
    }

    /// <summary>
    /// 设置缓冲目录【注：小于500M的手机缓存路径可能导致APP崩溃】
    /// </summary>
    /// <param name="path">目录绝对路径</param>
    /// <param name="sizeLimit">大小限制,单位MB</param>
    /// <param name="isInternal">是否是内置存储</param>
    /// <param name="protectSize">保护大小,单位MB</param>
    public void SetCacheDirPathWithLimit(string path, int sizeLimit, bool isInternal, int protectSizeMB)
    {
        if (imiMediaView == null)
        {
            return;
        }
        // Forwards the four values unchanged; sizes are in MB per the summary above.
        imiMediaView.Call("SetCacheDirPathWithLimit", path, sizeLimit, isInternal, protectSizeMB);
    }

    /// <summary>
    /// 设置视频位置大小
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="leftMargin"></param>
    /// <param name="topMargin"></param>
    public void SetUpLayout(int width, int height, int leftMargin, int topMargin)
    {
        // Under AVPro the layout and repeat setters return without doing anything.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            return;
        }
        if (imiMediaView == null)
        {
            return;
        }
        imiMediaView.Call("SetUpLayout", width, height, leftMargin, topMargin);
    }

    /// <summary>
    /// 设置重复播放
    /// </summary>
    /// <param name="repeat"></param>
    public void SetRepeat(bool repeat)
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            return;
        }
        if (imiMediaView == null)
        {
            return;
        }
        imiMediaView.Call("SetRepeat", repeat);
    }

    //播放媒体
    public void StartLocalPlay(string mediaUri)
    {
        // AVPro plays the path immediately without looping; the Java path only records it, with
        // isNet false and no buffering ratio, for Update to start.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            AvProPlay(mediaUri);
        }
        else
        {
            isPlayPreview = false;
            precCacheRatio = 0.0f;
            isNet = false;
            mediaPath = mediaUri;
        }
    }

    /// <summary>
    /// 视频暂停
    /// </summary>
    public void Pause()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            avMediaPlayer.Pause();
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("Pause");
        }
    }

    /// <summary>
    /// 获取播放器解码模式
    /// </summary>
    /// <returns>=0表示系统硬解， =1表示自定义硬解， =2表示软解</returns>
    /// 
    public int GetMediaDecoderType()
    {
        // Logs and returns 0 without a Java object, which the return description reads as system
        // hardware decoding.
        if (imiMediaView == null)
        {
            Debug.LogError("the ImiMediaView is null!!!!!!!!!!!!!");
            return 0;
        }
        return imiMediaView.Call<int>("GetMediaDecoderType");
    }

    /// <summary>
    /// 视频恢复
    /// </summary>
    public void Resume()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            avMediaPlayer.Play();
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("Resume");
        }
    }

    /// <summary>
    /// 获取视频播放进度
    /// </summary>
    /// <returns></returns>
    public long GetCurrentPosition()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            return (long)avMediaPlayer.Control.GetCurrentTimeMs();
        }
        // Returns -1 without a Java object; the AVPro value in milliseconds is truncated, so
        // 1234.9 becomes 1234.
        if (imiMediaView == null)
        { return -1; }
        return imiMediaView.Call<long>("GetCurrentPosition");
    }

    public long GetDuration()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            return (long)avMediaPlayer.Info.GetDurationMs();
        }
        if (imiMediaView == null)
        { return -1; }
        return imiMediaView.Call<long>("GetDuration");
    }

    /// <summary>
    /// 设置音量大小
    /// </summary>
    /// <param name="lVol"></param>
    /// <param name="rVol"></param>
    public void SetVolumn(float lVol, float rVol)
    {
        // AVPro has one volume, so the two channels are averaged: left 0.2 and right 0.8 give 0.5.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            avMediaPlayer.Control.SetVolume((lVol + rVol) / 2);
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("SetVolumn", lVol, rVol);
        }
    }

    /// <summary>
    /// 设置播放速度
    /// </summary>
    /// <param name="speed">
    /// The speed.0.25~2.0f</param>
    public void SetSpeed(float speed)
    {
        // Only the Java player receives a speed; under AVPro the call does nothing.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {

        }
        else
        {
            // Creates the Java controller on demand before setting the speed.
            CheckMediaViewNotNull();
            if (imiMediaView == null)
            {
                return;
            } imiMediaView.Call("SetSpeed", speed);
        }
    }

    /// <summary>
    /// 指定播放位置
    /// （该方法用于播放跳转）
    /// </summary>
    /// <param name="position"></param>
    public void SeekPosition(int position)
    {
        // The position is passed unchanged to whichever player is active.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            avMediaPlayer.Control.Seek(position);
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            imiMediaView.Call("SeekPosition", position);
        }
    }

    /// <summary>
    /// 停止播放视频
    /// </summary>
    public void StopPlay()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            avMediaPlayer.Control.Stop();
        }
        else
        {
            // Clearing mediaPath stops Update from calling Start again on the next INIT frame.
            precCacheRatio = 0.0f;
            isNet = false;
            mediaPath = string.Empty;
            if (imiMediaView != null)
            {
                imiMediaView.Call("Stop");
            }
        }
    }

    /// <summary>
    /// 设备在硬解黑名单中时切换为软解
    /// </summary>
    public void SwitchSoftDecode()
    {
        Debug.Log("Get device black list --->Start");
        // Starts the request chain: first the page count, handled by RecvBlackListCount, which
        // then requests the pages one by one.
        WebRequest.Ins.Get_ConstInfo("hard_decode_black_list", "hard_decode_list_count", RecvBlackListCount, 3);
    }

    /// <summary>
    /// Count of blacklist pages; stays 0 when the response is empty, and int.TryParse sets it to 0
    /// when the value cannot be parsed, so no pages are requested then.
    /// </summary>
    private int blackListCount = 0;
    /// <summary>
    /// Index of the page being checked; kept across callbacks and advanced only in
    /// RecvBlackListContent.
    /// </summary>
    private int curListIndex = 0;//当前解析处理的index
    private bool needSwitchSoftDecode = false;

    //接收硬解黑名单数量
    private void RecvBlackListCount(UnityWebRequest wr)
    {
        if (wr != null)
        {
            if (wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
            {
                Debug.LogError("获取	播放器硬解黑名单 Error __ text=null !!!");
            }
            else
            {
                JsonData jsd = JsonMapper.ToObject(wr.downloadHandler.text);
                if (jsd["data"] != null && jsd["data"]["itemValue"] != null)
                {
                    // The count is read from data.itemValue of the JSON response.
                    int.TryParse((jsd["data"]["itemValue"]).ToString(), out blackListCount);
                }
            }
        }
        else
        {
            Debug.Log("--------->RecvBlackListCount  is null");
        }
        if (blackListCount > 0)
        {
            // Requests the first page, named hard_decode_list_ followed by the current index, for
            // example hard_decode_list_0.
            WebRequest.Ins.Get_ConstInfo("hard_decode_black_list", "hard_decode_list_" + curListIndex, RecvBlackListContent, 3);
        }
    }

    //接收硬解黑名单内容   单个分页内容
    private void RecvBlackListContent(UnityWebRequest wr)
    {
        if (wr != null)
        {
            if (wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
            {
                Debug.LogError("获取	播放器硬解黑名单 列表 Error __ text=null !!!");
            }
            else
            {
                JsonData jsd = JsonMapper.ToObject(wr.downloadHandler.text);
                if (jsd["data"] != null && jsd["data"]["itemValue"] != null)
                {
                    // A page matches when its text contains GlobalGameConfig.Ins.DeviceAttr as a
                    // substring anywhere.
                    needSwitchSoftDecode = (jsd["data"]["itemValue"]).ToString().Contains(GlobalGameConfig.Ins.DeviceAttr);
                }
            }
        }
        else
        {
            Debug.Log("--------->RecvBlackListContent  is null");
        }
        Debug.Log("needSwitchSoftDecode  :" + needSwitchSoftDecode);


        if (!needSwitchSoftDecode)
        {
            // With no match, the next page is requested until the last index. Example: with a
            // count of 3 and no match, pages 0, 1 and 2 are fetched and the chain ends.
            if (curListIndex < blackListCount - 1)
            {
                WebRequest.Ins.Get_ConstInfo("hard_decode_black_list", "hard_decode_list_" + (++curListIndex), RecvBlackListContent, 3);
            }
        }
        else
        {
            if (imiMediaView == null)
            {
                return;
            }
            // A match stops the chain, and the Java player is told to use soft decoding.
            imiMediaView.Call("SwitchSoftDecode");
        }
    }

    /// <summary>
    /// 网络良好(视频播放前调用)
    /// </summary>
    /// <returns><c>true</c>, if right net state was ised, <c>false</c> otherwise.</returns>
    public bool IsRightNetState()
    {
        // The network is queried only in ERROR, LOADING or INIT; all other states, NONE included,
        // count as good.
        if (CurState == PLAY_STATE.ERROR || CurState == PLAY_STATE.LOADING || CurState == PLAY_STATE.INIT)
        { return AndroidUtils.GetInstance().IsNetworkAvalible(); }
        return true;
    }

    /// <summary>
    /// 判断视频是否已完整缓存（联网播放下载）
    /// 
    /// </summary>
    /// <returns><c>true</c>, if video cached was ised, <c>false</c> otherwise.</returns>
    /// <param name="videoUrl">Video URL.</param>
    public bool IsVideoCached(string videoUrl)
    {
        CheckMediaViewNotNull();
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && imiMediaView != null)
            {
                // False is returned whenever no Java object exists, so a missing controller reads
                // as not cached.
                return imiMediaView.Call<bool>("IsVideoCached", videoUrl);
            }
        }
        return false;
    }

    public void Destroy()
    {
        if (imiMediaView != null)
        {
            imiMediaView.Call("Destroy");
        }
    }

    /// <summary>
    /// 设置应用退出前清理sdk对象
    /// </summary>
    /// <param name="onActivityStopListener"></param>
    public void SetOnActivityStopListener(AndroidJavaProxy onActivityStopListener)
    {
        CheckMediaViewNotNull();
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && imiMediaView != null)
            {
                imiMediaView.Call("SetOnActivityStopListener", onActivityStopListener);
            }
        }
    }

    /// <summary>
    /// Private: callers go through StartPlayAfterCache, which also resets the progress fields that
    /// the listener fills.
    /// </summary>
    private void StartCache(string mediaUri, AndroidJavaProxy onCacheDownloadListener)
    {
        CheckMediaViewNotNull();
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && imiMediaView != null)
            {
                imiMediaView.Call("StartCache", mediaUri, onCacheDownloadListener);
            }
        }
    }

    public void StopCache(string mediaUri)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer && imiMediaView != null)
            {
                imiMediaView.Call("StopCache", mediaUri);
            }
        }
    }

    //缓存视频标记
    public string cacheUrl;

    //结束缓存播放
    public void StopCachePlay()
    {
        // Stops caching of the last URL recorded by StartPlayAfterCache.
        StopCache(cacheUrl);
    }

    //开始缓存播放
    public void StartPlayAfterCache(string mediaUrl, float cacheRatio)
    {
        // cacheUrl is what the retry button in onDownloadError and StopCachePlay use later.
        cacheUrl = mediaUrl;
        OnCacheDownloadListener onCacheDownloadListener = new OnCacheDownloadListener();
        onCacheDownloadListener.videoUri = mediaUrl;
        StartCache(mediaUrl, onCacheDownloadListener);
        // Progress fields are reset after the cache request so stale values from an earlier URL
        // are not read as progress for this one.
        percentsAvailable = 0.0f;
        downloadSpeed = string.Empty;
        remainingTime = 0L;

        hasCacheCompleted = false;
    }

    //视频缓存占比
    public float percentsAvailable = 0.0f;
    //缓冲文件下载速度(KB/s)
    public string downloadSpeed;
    //剩余缓冲时间/总下载时间 = percentsAvailable / 1 (秒)
    public long remainingTime = 0;
    //是否缓冲完毕
    public bool hasCacheCompleted = false;
    //缓存下载速度（KB/s）
    private long downloadSpeedValue;
    //是否弱网
    public bool IsPoorNetwork
    {
        get
        {
            // Threshold is 50 × 1024 = 51200 in the units of speedVal from onCacheDownloading; the
            // value starts at 0, so before any progress report the network reads as poor.
            return downloadSpeedValue < 50 * 1024;
        }
    }

    /// <summary>
    /// 视频播放监听
    /// </summary>
    class OnPlayerInfoListener : AndroidJavaProxy
    {
        public OnPlayerInfoListener() : base("com.vallanix.media.JXMediaController$OnPlayerInfoListener")
        {

        }

        void onPlayerError(int type, string info)
        {
            // Queued rather than handled here; ExcuteCallBack runs the logging and analytics
            // report during Update.
            lock (ImiMediaView.Instance.CallBackList)
            {
                ImiMediaView.Instance.CallBackList.Add(() =>
                {
                    Debug.LogError("PlayError  ：   type： " + type + "   info: " + info);
                    // Reports a failed result with the error type and text.
                    MyUmeng.Instance.Point_VideoSupportResult(false, type, info);
                });
            }
        }

        void onPlayerInfo(int type, string info)
        {
            lock (ImiMediaView.Instance.CallBackList)
            {
                ImiMediaView.Instance.CallBackList.Add(() =>
                {
                    Debug.Log("PlayInfo  ：   type： " + type + "   info: " + info);
                    // Reports a successful result with the info type and text.
                    MyUmeng.Instance.Point_VideoSupportResult(true, type, info);
                });
            }
        }
    }

    /// <summary>
    /// 视频播放Activity退出监听 （主动调用Activity销毁信息）
    /// </summary>
    class OnActivityStopListener : AndroidJavaProxy
    {
        public OnActivityStopListener() : base("com.vallanix.media.JXMediaController$OnActivityStopListener")
        {
        }
        void onActivityStop(string activityClassName)
        {
            Debug.Log("on activity stop :" + activityClassName);
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer) {
                    // The game is ended as soon as the Java side reports that an activity stopped.
                    ApplicationQuit.KillGame();
                }
            }
        }
    }

    /// <summary>
    /// 缓存下载监听
    /// </summary>
    class OnCacheDownloadListener : AndroidJavaProxy
    {
        /// <summary>
        /// URL this listener caches; onCacheDownloadComplete stops caching for this URL rather than
        /// cacheUrl.
        /// </summary>
        public string videoUri;
        public OnCacheDownloadListener() : base("com.vallanix.media.JXMediaController$OnCacheDownloadListener")
        {
        }

        void onCacheDownloading(float percentsAvailable, string speed, long remainingTime, long speedVal)
        {
            // Progress is written straight to the singleton's fields here, not queued through
            // CallBackList like the other callbacks.
            ImiMediaView.Instance.percentsAvailable = percentsAvailable;
            ImiMediaView.Instance.downloadSpeed = speed;
            ImiMediaView.Instance.remainingTime = remainingTime;
            ImiMediaView.Instance.downloadSpeedValue = speedVal;

            Debug.Log("percentsAvailable : " + percentsAvailable + "%,speed : " + speed + " KB/s, remainingTime : " + remainingTime + " s");
        }

        void onDownloadError()
        {
            lock (ImiMediaView.Instance.CallBackList)
            {
                ImiMediaView.Instance.CallBackList.Add(() =>
                {
                    // Only one popup at a time; further download errors while it is open are
                    // dropped.
                    if (!ImiMediaView.Instance.isCacheErrorPopup)
                    {
                        ImiMediaView.Instance.isCacheErrorPopup = true;
                        Debug.Log("DownloadError 下载失败（已尝试重连）");
                        MenuPopupBox.OpenIt("网络不稳定，请重试", 11, () =>
                       {
                           ImiMediaView.Instance.isCacheErrorPopup = false;
                           // Exit resets the flag and leaves through the in-game menu before
                           // caching finishes.
                           GameManager.UIMgr.Get<MenuInGame>().ExitBeforeCacheFinish();
                       }, () =>
                       {
                           ImiMediaView.Instance.isCacheErrorPopup = false;
                           // Retry stops the current cache and restarts it for the same cacheUrl
                           // with a ratio of 0.05.
                           ImiMediaView.Instance.StopCachePlay();
                           ImiMediaView.Instance.StartPlayAfterCache(ImiMediaView.Instance.cacheUrl, 0.05f);
                       }, "退出", "重试", 3090);
                    }
                });
            }
        }

        void onCacheDownloadComplete()
        {
            lock (ImiMediaView.Instance.CallBackList)
            {
                ImiMediaView.Instance.CallBackList.Add(() =>
                {
                    Debug.Log("on cache download complete");
                    // After a completed download the cache is stopped for this listener's URL and
                    // hasCacheCompleted is set for callers to poll.
                    ImiMediaView.Instance.StopCache(videoUri);
                    ImiMediaView.Instance.hasCacheCompleted = true;
                });
            }
        }
    }

    /// <summary>
    /// 注册usb热插拔监听
    /// </summary>
    private void RegisterUsbDetect()
    {
        // Uses the game config flag when config exists and falls back to GameManager's flag when
        // it is null.
        if ((GlobalGameConfig.Ins != null && GlobalGameConfig.Ins.IsOpenUsbDetect) || (GlobalGameConfig.Ins == null && GameManager.Ins.IsOpenUsbDetect))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Application.platform != RuntimePlatform.IPhonePlayer)
                {
                    UsbStateListener = new OnUsbFlashStateListener();
                    ImiMediaView.Instance.SetOnUsbFlashStateListener(UsbStateListener);
                    // Runs a detection right after registering so drives already mounted are
                    // reported, not only later insertions.
                    DetectUSBMediaPaths();
                }
            }
        }
    }

    /// <summary>
    /// 设置usb热插拔监听
    /// </summary>
    /// <param name="onUsbFlashStateListener"></param>
    public void SetOnUsbFlashStateListener(AndroidJavaProxy onUsbFlashStateListener)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                // Creates the Java controller on demand before registering the listener.
                CheckMediaViewNotNull();
                if (imiMediaView != null)
                {
                    imiMediaView.Call("SetOnUsbFlashStateChangeListener", onUsbFlashStateListener);
                }
            }
        }
    }

    /// <summary>
    /// 主动检测插入u盘的挂载点集合
    /// </summary>
    public void DetectUSBMediaPaths()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Application.platform != RuntimePlatform.IPhonePlayer)
            {
                CheckMediaViewNotNull();
                if (imiMediaView != null)
                {
                    // Passes the activity stored by CheckMediaViewNotNull to the Java detection
                    // call.
                    imiMediaView.Call("DetectUSBMediaPaths", activityContext);
                }
            }
        }
    }
}
