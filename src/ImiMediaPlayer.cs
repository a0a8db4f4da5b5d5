using UnityEngine;

/// <summary>
/// IMI视频播放器
/// </summary>
public class ImiMediaPlayer : BaseVideoPlayer
{
    /// <summary>
    /// 使用背景播放视频的Camera
    /// </summary>
    public Camera mainCamera;
    /// <summary>
    /// 播放器实例对象
    /// </summary>
    private AndroidJavaObject imiMediaPlayer;
    /// <summary>
    /// 设备环境信息
    /// </summary>
    private AndroidJavaObject activityContext;
    /// <summary>
    /// 视频播放监听器
    /// </summary>
    private PlayerStateCallBack playerStateCallBack;
    /// <summary>
    /// 播放地址
    /// </summary>
    public string videoUri = string.Empty;
    /// <summary>
    /// Clear flags and colour applied while the native video is showing. The colour has zero alpha,
    /// so the camera clears to transparent black.
    /// </summary>
    private CameraClearFlags backgroundVideoCameraFlags = CameraClearFlags.SolidColor;
    private Color backgroundVideoColor = new Color(0, 0, 0, 0);
    /// <summary>
    /// Camera settings that StopPlay restores. SetVideoCamera overwrites them with the camera's values
    /// just before switching it to video mode.
    /// </summary>
    private CameraClearFlags mainCameraFlags = CameraClearFlags.Skybox;
    private Color mainCameraColor = new Color(0, 0, 0, 0);
    private bool startPlay;
    /// <summary>
    /// Set by onPrepared on the Java thread; Update switches the camera to video mode on the main thread.
    /// </summary>
    private volatile bool prepared;

    //单例
    public static ImiMediaPlayer Instance { get; private set; }

    //初始化
    void Awake() { }

    // Use this for initialization
    void Start()
    {
        // A second instance throws here. The first instance stays in Instance and keeps receiving
        // the native callbacks.
        if (Instance != null && Instance != this)
        {
            throw new System.Exception(string.Format("{0} singleton already instanced", GetType()));
        }
        else
        {
            Instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            ApplicationQuit.QuitGame();
        }

        if (prepared)
        {
            prepared = false;
            if (startPlay)
            {
                SetVideoCamera();
            }
        }

        // Playback is driven only by videoUri. A non-empty value starts playback once, and
        // clearing it back to empty stops it. Setting a new URI while already playing does not
        // restart playback.
        if (!startPlay)
        {
            if (videoUri != string.Empty)
            {
                StartPlay();
            }
        }
        else
        {
            if (videoUri == string.Empty)
            {
                StopPlay();
            }
        }
    }

    void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// 程序结束
    /// </summary>
    void Destroy()
    {
        //结束视频播放
        if (startPlay)
        {
            StopPlay();
        }
    }

    /// <summary>
    /// 开始播放
    /// </summary>
    private void StartPlay()
    {
        // This is set before any native call, so the next Update does not start playback again
        // even if creating the native player fails.
        startPlay = true;

        //初始化播放器实例对象
        if (imiMediaPlayer == null)
        {
            //设备信息
            if (activityContext == null)
            {
                using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            //视频播放监听器
            if (playerStateCallBack == null)
            {
                playerStateCallBack = new PlayerStateCallBack();
            }
            //实例对象
            imiMediaPlayer = new AndroidJavaObject("com.hjimi.media.ImiMediaPlayer", activityContext, playerStateCallBack);
        }
        //开始播放
        if (imiMediaPlayer != null)
        {
            // This only hands the URI to the native player. Playback actually begins in
            // onPrepared, which calls "start".
            imiMediaPlayer.Call("set", videoUri, false);
        }
    }

    /// <summary>
    /// 结束播放
    /// </summary>
    private void StopPlay()
    {
        //恢复背景播放显示界面
        if (mainCamera != null)
        {
            // The camera is written only when its settings differ, so repeated stops leave it
            // untouched.
            if (mainCamera.clearFlags != mainCameraFlags || mainCamera.backgroundColor != mainCameraColor)
            {
                mainCamera.clearFlags = mainCameraFlags;
                mainCamera.backgroundColor = mainCameraColor;
            }
        }

        //结束播放
        if (imiMediaPlayer != null)
        {
            imiMediaPlayer.Call("release");
            imiMediaPlayer.Dispose();
            imiMediaPlayer = null;
        }
        //标记没在背景播放视频了
        startPlay = false;
        prepared = false;
    }

    /// <summary>
    /// 更改Camera背景方式，显示视频
    /// </summary>
    private void SetVideoCamera()
    {
        if (mainCamera != null)
        {
            if (mainCamera.clearFlags != backgroundVideoCameraFlags
                || mainCamera.backgroundColor != backgroundVideoColor)
            {
                // The camera's current settings are saved before being replaced. This lets
                // StopPlay put them back. If the camera already matches video mode, the
                // saved values are left as they were.
                mainCameraFlags = mainCamera.clearFlags;
                mainCameraColor = mainCamera.backgroundColor;

                mainCamera.clearFlags = backgroundVideoCameraFlags;
                mainCamera.backgroundColor = backgroundVideoColor;
            }
        }
    }

    /// <summary>
    /// 播放监听器类
    /// </summary>
    private class PlayerStateCallBack : AndroidJavaProxy
    {
        /// <summary>
        /// This string must match the nested Java listener interface name exactly, or native
        /// callbacks will not reach these methods.
        /// </summary>
        public PlayerStateCallBack() : base("com.hjimi.media.ImiMediaPlayer$OnVideoPlayerInfoListener") { }

        /// <summary>
        /// 缓冲状态改变
        /// </summary>
        /// <param name="i"></param>
        void onBufferingUpdate(int i) { }

        /// <summary>
        /// 播放结束
        /// </summary>
        void onCompletion() { }

        /// <summary>
        /// 视频信息准备好开始渲染
        /// </summary>
        void onPrepared()
        {
            // Callbacks are dropped when no singleton exists, or when StopPlay already released
            // the player, so the player is never started without one.
            if (ImiMediaPlayer.Instance != null && ImiMediaPlayer.Instance.imiMediaPlayer != null)
            {
                //视频信息准备好开始播放
                ImiMediaPlayer.Instance.imiMediaPlayer.Call("start");

                //更改Camera背景方式，显示视频（在主线程的Update中进行）
                ImiMediaPlayer.Instance.prepared = true;
            }
        }

        /// <summary>
        /// 视频播放信息改变
        /// </summary>
        /// <param name="what1"></param>
        /// <param name="what2"></param>
        void onInfo(int what1, int what2) { }

        /// <summary>
        /// 视频大小改变
        /// </summary>
        /// <param name="i0"></param>
        /// <param name="i1"></param>
        /// <param name="i2"></param>
        /// <param name="i3"></param>
        void onVideoSizeChanged(int i0, int i1, int i2, int i3) { }

        /// <summary>
        /// 视频播放错误
        /// </summary>
        /// <param name="i0"></param>
        /// <param name="i1"></param>
        void onError(int i0, int i1) { }

        /// <summary>
        /// 选取播放位置完毕
        /// </summary>
        void onSeekComplete() { }
    }
}
