using System;
using System.Runtime.InteropServices;
using HjStream;
using UnityEngine;

/// <summary>
/// 旧版摄像头骨骼设备：WebCamPlayer 取到的画面交给骨骼识别库，结果转成 StreamData 交给 IMIPlayerManager
/// </summary>
public class SkeletonTools : DeviceBase
{
    private const int MAX_PERSON_NUM = 2;

    //识别一帧画面（RGBA 字节）
    [DllImport("SkeletonTool-lib", EntryPoint = "detectSkeleton")]
    private static extern void detectSkeleton(byte[] data, int width, int height, int rotation, bool mirror);

    //识别一帧画面（原生缓冲）
    [DllImport("SkeletonTool-lib", EntryPoint = "detectSkeletonPtr")]
    private static extern void detectSkeletonPtr(IntPtr data, int width, int height, int rotation, bool mirror);

    //获取关节点
    [DllImport("SkeletonTool-lib", EntryPoint = "getSkeletalPoint")]
    private static extern void getSkeletalPoint(ref humanAction humanAction);

    /// <summary>
    /// Key point k of a detected body goes to skeleton joint KeyPointToJoint[k]; joints 7, 11, 15
    /// and 19 repeat the wrists and ankles, and joints 0 and 1 are built from the hips.
    /// </summary>
    private static readonly int[] KeyPointToJoint = { 3, 2, 4, 8, 5, 9, 6, 10, 12, 16, 13, 17, 14, 18 };
    private static readonly int[,] RepeatedJoints = { { 7, 6 }, { 11, 7 }, { 15, 12 }, { 19, 13 } };

    private static SkeletonTools instance;

    public static SkeletonTools Ins
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("_SkeletonTools");
                instance = go.AddComponent<SkeletonTools>();
                IsInstance = true;
            }
            return instance;
        }
    }

    private event Action<StreamData> frameDepthEvent;
    private StreamData streamData;
    private humanAction result;
    private bool hasNewResult;
    private bool isLaunched;
    private readonly object resultLock = new object();
    private UITexture shownTexture;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        streamData = NewSkeletonStream(MAX_PERSON_NUM);
    }

    /// <summary>
    /// 启动摄像头
    /// </summary>
    public override void Launch()
    {
        if (isLaunched)
        {
            return;
        }
        isLaunched = true;
        if (IMIPlayerManager.Instance != null)
        {
            frameDepthEvent += IMIPlayerManager.Instance.SetSkeletonFrame;
        }
        StartCoroutine(WebCamPlayer.Instance.InitCamera(CameraQuality.Low));
    }

    public override void Stop()
    {
        if (!isLaunched)
        {
            return;
        }
        isLaunched = false;
        GlobalGameConfig.IsCalculateSkeleton = false;
        if (IMIPlayerManager.Instance != null)
        {
            frameDepthEvent -= IMIPlayerManager.Instance.SetSkeletonFrame;
        }
        if (WebCamPlayer.IsInstance)
        {
            WebCamPlayer.Instance.StopCamera();
        }
    }

    /// <summary>
    /// The callback runs once WebCamPlayer has reported the detection size.
    /// </summary>
    public override void OpenSkeleton(Action finishAct)
    {
        initFinishAct = finishAct;
        GlobalGameConfig.IsCalculateSkeleton = true;
        StartCoroutine(DelayFinishAct());
    }

    private System.Collections.IEnumerator DelayFinishAct()
    {
        while (SkeletonWidth == 0)
        {
            yield return null;
        }
        IMICustom.Ins.SkeletonWidth = SkeletonWidth;
        if (initFinishAct != null)
        {
            initFinishAct();
            initFinishAct = null;
        }
    }

    public override void CloseSkeleton()
    {
        GlobalGameConfig.IsCalculateSkeleton = false;
    }

    /// <summary>
    /// 重启骨骼：恢复摄像头并重新计算
    /// </summary>
    public override void RestartSkeleton()
    {
        if (WebCamPlayer.IsInstance)
        {
            WebCamPlayer.Instance.RestartWebCam();
        }
        GlobalGameConfig.IsCalculateSkeleton = true;
    }

    public override void PauseSkeleton()
    {
        GlobalGameConfig.IsCalculateSkeleton = false;
        if (WebCamPlayer.IsInstance)
        {
            WebCamPlayer.Instance.PauseWebCam();
        }
    }

    public override void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {
        shownTexture = showTex;
        WebCamPlayer.Instance.SetShowCameraTex(showTex, mode);
    }

    public override void HideCameraTexture()
    {
        if (shownTexture != null)
        {
            shownTexture.mainTexture = null;
            shownTexture = null;
        }
    }

    /// <summary>
    /// 设置识别画面的尺寸（WebCamPlayer 缩放后的尺寸）
    /// </summary>
    public void SetSkeletonSize(int width, int height)
    {
        SkeletonWidth = width;
        SkeletonHeight = height;
    }

    /// <summary>
    /// Called from WebCamPlayer, possibly on its worker thread; the result is turned into a frame
    /// on the main thread in Update.
    /// </summary>
    public void DetectSkeleton(byte[] data, int width, int height, int rotation)
    {
        detectSkeleton(data, width, height, rotation, NeedMirror);
        ReadResult();
    }

    public void DetectSkeleton(IntPtr data, int width, int height, int rotation)
    {
        detectSkeletonPtr(data, width, height, rotation, NeedMirror);
        ReadResult();
    }

    private void ReadResult()
    {
        humanAction action = new humanAction();
        getSkeletalPoint(ref action);
        lock (resultLock)
        {
            result = action;
            hasNewResult = true;
        }
    }

    private void Update()
    {
        if (!GlobalGameConfig.IsCalculateSkeleton)
        {
            return;
        }
        humanAction action;
        lock (resultLock)
        {
            if (!hasNewResult)
            {
                return;
            }
            action = result;
            hasNewResult = false;
        }

        int count = action.bodys == null ? 0 : Mathf.Min(action.bodyCount, MAX_PERSON_NUM);
        for (int i = count; i < MAX_PERSON_NUM; i++)
        {
            // A player who has left does not keep stale joints.
            ClearSkeleton(streamData, i);
        }
        for (int i = 0; i < count; i++)
        {
            FillSkeleton(i, action.bodys[i]);
        }
        streamData.width = SkeletonWidth;
        streamData.height = SkeletonHeight;
        if (frameDepthEvent != null)
        {
            frameDepthEvent(streamData);
        }
    }

    /// <summary>
    /// Key points are normalized (0..1); they are scaled to the detection size in pixels.
    /// </summary>
    private void FillSkeleton(int index, bodyInfo body)
    {
        ImiSkeletonData data = streamData.skeletonFrame.skeletonData[index];
        data.trackingID = index + 1;
        data.trackingState = ImiSkeletonTrackingState.Tracked;
        for (int k = 0; k < KeyPointToJoint.Length && k < body.keyPoints.Length; k++)
        {
            SetJoint(ref data, KeyPointToJoint[k], body.keyPoints[k].x, body.keyPoints[k].y, body.keyPoints[k].isVisible);
        }
        for (int r = 0; r < RepeatedJoints.GetLength(0); r++)
        {
            point p = body.keyPoints[RepeatedJoints[r, 1]];
            SetJoint(ref data, RepeatedJoints[r, 0], p.x, p.y, p.isVisible);
        }
        point hipL = body.keyPoints[8];
        point hipR = body.keyPoints[9];
        point neck = body.keyPoints[1];
        float hipX = (hipL.x + hipR.x) / 2f;
        float hipY = (hipL.y + hipR.y) / 2f;
        SetJoint(ref data, 0, hipX, hipY, hipL.isVisible && hipR.isVisible);
        SetJoint(ref data, 1, (hipX + neck.x) / 2f, (hipY + neck.y) / 2f, hipL.isVisible && hipR.isVisible && neck.isVisible);
        data.position.x = data.skeletonPositions[1].x;
        data.position.y = 0;
        data.position.z = 1.6f;
        streamData.skeletonFrame.skeletonData[index] = data;
    }

    private void SetJoint(ref ImiSkeletonData data, int joint, float x, float y, bool visible)
    {
        data.skeletonPositions[joint].x = x * SkeletonWidth;
        data.skeletonPositions[joint].y = y * SkeletonHeight;
        data.skeletonPositionTrackingState[joint] = visible ? ImiSkeletonPositionTrackingState.Tracked : ImiSkeletonPositionTrackingState.NotTracked;
    }

    private void OnDestroy()
    {
        Stop();
    }
}
