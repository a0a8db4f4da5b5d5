using UnityEngine;

/// <summary>
/// The classic-mode video manager: wraps the shared ImiMediaView for the dance video, the menu
/// preview and the guide video. Times are in seconds.
/// </summary>
public class GameVideoMgr
{
    /// <summary>
    /// The player behind this manager (the shared media view).
    /// </summary>
    public ImiMediaView mVideoPlayer
    {
        get { return ImiMediaView.Instance; }
    }

    /// <summary>
    /// Set while the USB stick of a USB dance has been pulled, so the finished video is not taken
    /// as the end of the dance.
    /// </summary>
    public bool IsUninstallUsb;

    // Design size of the UI; layouts are given in these units and scaled to the screen.
    private const float DesignWidth = 1920f;
    private const float DesignHeight = 1080f;
    // The preview window of the dance-info panel, in design units.
    private const float PreviewWidth = 960f;
    private const float PreviewHeight = 540f;
    private const float PreviewLeft = 860f;
    private const float PreviewTop = 180f;

    private float playTime;
    private float totalLength;

    /// <summary>
    /// 当前视频播放位置（秒）
    /// </summary>
    public double Time
    {
        get
        {
            long pos = mVideoPlayer.GetCurrentPosition();
            return pos > 0 ? pos / 1000.0 : 0.0;
        }
    }

    /// <summary>
    /// 视频总时长（秒），未知时为0
    /// </summary>
    public float Length
    {
        get
        {
            long duration = mVideoPlayer.GetDuration();
            return duration > 0 ? duration / 1000f : 0f;
        }
    }

    public ImiMediaView.PLAY_STATE VideoState
    {
        get { return mVideoPlayer.CurState; }
    }

    /// <summary>
    /// 0 = system hardware decoding, 1 = custom hardware decoding, 2 = software decoding; only the
    /// system decoder is counted on for H.265.
    /// </summary>
    public MediaDecorderType CurMediaDecorderType
    {
        get
        {
            switch (mVideoPlayer.GetMediaDecoderType())
            {
                case 0:
                    return MediaDecorderType.H265Support;
                case 1:
                    return MediaDecorderType.H264Support;
                default:
                    return MediaDecorderType.NoneSupport;
            }
        }
    }

    #region 播放时长统计
    /// <summary>
    /// The furthest position (seconds) the dance video reached since ResetPlayTime.
    /// </summary>
    public float PlayTime
    {
        get { return playTime; }
    }

    /// <summary>
    /// The dance's own length (seconds) as given by SetTotalLength.
    /// </summary>
    public float TotalLength
    {
        get { return totalLength; }
    }

    public void SetTotalLength(float length)
    {
        totalLength = length;
    }

    public void ResetPlayTime()
    {
        playTime = 0f;
    }

    /// <summary>
    /// Called every frame while dancing, so PlayTime survives the stop at the end.
    /// </summary>
    public void RecordPlayTime()
    {
        float pos = (float)Time;
        if (pos > playTime)
        {
            playTime = pos;
        }
    }
    #endregion

    #region 舞曲视频
    /// <summary>
    /// Gets the dance video ready: full screen, played once. A USB file is played from where it
    /// is; an online channel streams it (MenuInGame starts it); otherwise it is cached first and
    /// MenuInGame plays the cached file once the cache is complete. AVPro opens it on StartDance.
    /// </summary>
    public void PrepareDance(string url, float cacheRatio, bool isLocalFile)
    {
        SetFullScreenLayout();
        mVideoPlayer.SetRepeat(false);
        mVideoPlayer.SetSpeed(GameManager.Ins.VideoSpeedClassic);
        if (GlobalGameConfig.Ins.UseAVProVideo || GlobalGameConfig.Ins.IsOnlinePlay)
        {
            mVideoPlayer.cacheUrl = url;
        }
        else if (isLocalFile)
        {
            mVideoPlayer.cacheUrl = url;
            mVideoPlayer.hasCacheCompleted = true;
        }
        else
        {
            mVideoPlayer.StartPlayAfterCache(url, cacheRatio);
        }
    }

    /// <summary>
    /// The dance begins: the AVPro player opens the prepared video; the native player is started
    /// by MenuInGame when its cache is ready.
    /// </summary>
    public void StartDance()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            mVideoPlayer.AvProPlay(mVideoPlayer.cacheUrl);
        }
    }

    public void Pause()
    {
        mVideoPlayer.Pause();
    }

    public void Resume()
    {
        mVideoPlayer.Resume();
    }

    public void Stop()
    {
        mVideoPlayer.StopPlay();
    }

    /// <summary>
    /// Clears the state left by the previous video before a dance starts.
    /// </summary>
    public void Reset()
    {
        IsUninstallUsb = false;
        ResetPlayTime();
        mVideoPlayer.ResetSTATE();
    }
    #endregion

    #region 预览/引导视频
    public void PlayPreview(string url)
    {
        mVideoPlayer.StartPlayPreview(url);
    }

    public void StopPreview()
    {
        mVideoPlayer.StopPreview();
    }

    public void ClearDraw()
    {
        mVideoPlayer.ClearDraw();
    }

    /// <summary>
    /// Previews play looped in the dance-info window.
    /// </summary>
    public void SetPreviewVideoConfig()
    {
        float sx = Screen.width / DesignWidth;
        float sy = Screen.height / DesignHeight;
        mVideoPlayer.SetUpLayout((int)(PreviewWidth * sx), (int)(PreviewHeight * sy), (int)(PreviewLeft * sx), (int)(PreviewTop * sy));
        mVideoPlayer.SetRepeat(true);
    }

    /// <summary>
    /// The guide video plays looped over the whole screen while waiting for the device.
    /// </summary>
    public void SetReadyGuideVideoConfig()
    {
        SetFullScreenLayout();
        mVideoPlayer.SetRepeat(true);
    }
    #endregion

    private void SetFullScreenLayout()
    {
        mVideoPlayer.SetUpLayout(Screen.width, Screen.height, 0, 0);
    }
}
