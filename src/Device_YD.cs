/*
 * Bridges a phone app, reached through an Android Java helper, to the game's skeleton pipeline.
 * Launch starts the helper with a listener and subscribes IMIPlayerManager to the frames this
 * device raises. The listener runs on a Java thread, so it only queues actions or copies point
 * data under a lock. Update on the Unity main thread drains that queue and, while
 * GlobalGameConfig.IsCalculateSkeleton is set, turns the newest points into a two-person
 * StreamData. OpenSkeleton sets the flag after a delay, CloseSkeleton clears it, and Stop or
 * OnDestroy ends the helper session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HjStream;
using UnityEngine;

/// <summary>
/// YD 模式设备：手机 App 扫码连接电视，把识别出的骨骼点发给游戏。
/// Points arrive as 14 (x, y) pairs per person in pixels: head, shoulder centre, left
/// shoulder/elbow/wrist, right shoulder/elbow/wrist, left hip/knee/ankle, right hip/knee/ankle.
/// </summary>
public class Device_YD : DeviceBase
{
    private const int MAX_PERSON_NUM = 2;
    /// <summary>
    /// Floats per person: 14 points, each an x and a y.
    /// </summary>
    private const int POINTSXY_NUM = 28;

    /// <summary>
    /// Point k of a person goes to skeleton joint PointToJoint[k]; joints 7, 11, 15 and 19 repeat
    /// the wrists and ankles, joints 0 and 1 come from the hips and the shoulder centre.
    /// </summary>
    private static readonly int[] PointToJoint = { 3, 2, 4, 5, 6, 8, 9, 10, 12, 13, 14, 16, 17, 18 };
    /// <summary>
    /// Each pair is {target joint, source joint}: after the points are mapped, the target takes the
    /// source's position and tracking state.
    /// </summary>
    private static readonly int[,] RepeatedJoints = { { 7, 6 }, { 11, 10 }, { 15, 14 }, { 19, 18 } };

    private static Device_YD instance;

    public static Device_YD Instance
    {
        get
        {
            if (instance == null)
            {
                // First access builds the component on its own GameObject; Awake then keeps it
                // across scene loads.
                GameObject go = new GameObject("_Device_YD");
                instance = go.AddComponent<Device_YD>();
                IsInstance = true;
            }
            return instance;
        }
    }

    private AndroidJavaObject ydTool;
    private AndroidJavaObject activityContext;
    private event Action<StreamData> frameDepthEvent;
    /// <summary>
    /// One frame object is reused for every event, so handlers get the same instance each time and
    /// see it overwritten on the next frame.
    /// </summary>
    private StreamData streamData;

    //Java 线程回调的数据，主线程 Update 里处理
    private readonly List<Action> connectActList = new List<Action>();
    /// <summary>
    /// Shared with the Java thread; it also serves as the lock for skeletonNum and hasNewFrame.
    /// </summary>
    private readonly float[] pointsArray = new float[POINTSXY_NUM * MAX_PERSON_NUM];
    private int skeletonNum;
    private bool hasNewFrame;

    public bool isConnect;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        streamData = NewSkeletonStream(MAX_PERSON_NUM);
    }

    public override void Launch()
    {
        if (IMIPlayerManager.Instance != null)
        {
            // Subscribes only when IMIPlayerManager already exists at launch; otherwise frames are
            // raised to no handler.
            frameDepthEvent += IMIPlayerManager.Instance.SetSkeletonFrame;
        }
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        using (AndroidJavaClass helper = new AndroidJavaClass("com.vallanix.yd.YDGameProviderHelper"))
        {
            ydTool = helper.CallStatic<AndroidJavaObject>("Instance");
        }
        if (ydTool != null)
        {
            ydTool.Call("Start", activityContext, new OnYDListener());
        }
    }

    public override void Stop()
    {
        if (ydTool != null)
        {
            ydTool.Call("Stop");
        }
        if (IMIPlayerManager.Instance != null)
        {
            frameDepthEvent -= IMIPlayerManager.Instance.SetSkeletonFrame;
        }
    }

    /// <summary>
    /// The callback runs once the app has reported its picture size, or after a second when it
    /// has not connected yet.
    /// </summary>
    public override void OpenSkeleton(Action finishAct)
    {
        initFinishAct = finishAct;
        // Calling again before the delay ends starts a second coroutine; the first to finish runs
        // the latest callback and clears it, so the other finds null.
        StartCoroutine(DelayFinishAct());
    }

    private IEnumerator DelayFinishAct()
    {
        // The wait is a fixed second whatever the connection state, so SkeletonWidth is still the
        // last reported value, or 0, if onResolution has not come in.
        yield return new WaitForSeconds(1f);
        IMICustom.Ins.SkeletonWidth = SkeletonWidth;
        GlobalGameConfig.IsCalculateSkeleton = true;
        if (initFinishAct != null)
        {
            initFinishAct();
            initFinishAct = null;
        }
    }

    public override void CloseSkeleton()
    {
        // Update stops consuming points while this is false, but the app keeps sending them and
        // the last frame waits with hasNewFrame set.
        GlobalGameConfig.IsCalculateSkeleton = false;
    }

    public override bool HasDeviceConnected()
    {
        return isConnect;
    }

    public override void SendEnterGame()
    {
        if (ydTool != null)
        {
            ydTool.Call("SendEnterGame");
        }
    }

    public override void SendExitGame()
    {
        if (ydTool != null)
        {
            ydTool.Call("SendExitGame");
        }
    }

    /// <summary>
    /// 获取连接二维码，显示到 qrTexture
    /// </summary>
    public void GetConnectQr(UITexture qrTexture)
    {
        StartCoroutine(LoadConnectQr(qrTexture));
    }

    /// <summary>
    /// Polls every half second until the app service gives its connect address.
    /// </summary>
    private IEnumerator LoadConnectQr(UITexture qrTexture)
    {
        string content = null;
        // Stops when qrTexture goes null; while ydTool is null or the address is empty it keeps
        // polling.
        while (qrTexture != null)
        {
            if (ydTool != null)
            {
                content = ydTool.Call<string>("GetConnectQr");
            }
            if (!string.IsNullOrEmpty(content))
            {
                qrTexture.mainTexture = NetServerQR.Encode(content, 256, 256);
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 舞曲结束，把得分发给 App
    /// </summary>
    public void FinishDance(int score)
    {
        if (ydTool != null)
        {
            ydTool.Call("FinishDance", score);
        }
    }

    private void Update()
    {
        // Queued actions run on the main thread every frame, even while skeleton calculation is
        // off.
        lock (connectActList)
        {
            foreach (var act in connectActList)
            {
                act.Invoke();
            }
            connectActList.Clear();
        }

        if (!GlobalGameConfig.IsCalculateSkeleton)
        {
            return;
        }
        lock (pointsArray)
        {
            // This return leaves Update without raising an event, so handlers get one call per new
            // frame, not one per rendered frame.
            if (!hasNewFrame)
            {
                return;
            }
            hasNewFrame = false;
            // Capped at two people: with num 3 both slots are filled; with num 1, slot 1 is
            // cleared and slot 0 filled.
            int count = Mathf.Min(skeletonNum, MAX_PERSON_NUM);
            for (int i = count; i < MAX_PERSON_NUM; i++)
            {
                ClearSkeleton(streamData, i);
            }
            for (int i = 0; i < count; i++)
            {
                FillSkeleton(i, i * POINTSXY_NUM);
            }
        }
        streamData.width = SkeletonWidth;
        streamData.height = SkeletonHeight;
        if (frameDepthEvent != null)
        {
            frameDepthEvent(streamData);
        }
    }

    private void FillSkeleton(int index, int offset)
    {
        ImiSkeletonData data = streamData.skeletonFrame.skeletonData[index];
        data.trackingID = index + 1;
        data.trackingState = ImiSkeletonTrackingState.Tracked;
        for (int k = 0; k < PointToJoint.Length; k++)
        {
            // Point k is read from offset + 2k and offset + 2k + 1; for person 1, point 3 (left
            // elbow) reads floats 34 and 35 into joint 5.
            SetJoint(ref data, PointToJoint[k], pointsArray[offset + k * 2], pointsArray[offset + k * 2 + 1]);
        }
        for (int r = 0; r < RepeatedJoints.GetLength(0); r++)
        {
            data.skeletonPositions[RepeatedJoints[r, 0]] = data.skeletonPositions[RepeatedJoints[r, 1]];
            data.skeletonPositionTrackingState[RepeatedJoints[r, 0]] = data.skeletonPositionTrackingState[RepeatedJoints[r, 1]];
        }
        // Joint 0 is the midpoint of hip joints 12 and 16, and joint 1 lies halfway between that
        // and joint 2: hips at (90, 200) and (110, 200) with joint 2 at (100, 50) give joint 0 at
        // (100, 200) and joint 1 at (100, 125).
        float hipX = (data.skeletonPositions[12].x + data.skeletonPositions[16].x) / 2f;
        float hipY = (data.skeletonPositions[12].y + data.skeletonPositions[16].y) / 2f;
        SetJoint(ref data, 0, hipX, hipY);
        SetJoint(ref data, 1, (data.skeletonPositions[2].x + hipX) / 2f, (data.skeletonPositions[2].y + hipY) / 2f);
        data.position.x = data.skeletonPositions[1].x;
        data.position.y = 0;
        data.position.z = 1.6f;
        // Writing data back keeps the frame slot in step with the fields set through the local
        // variable.
        streamData.skeletonFrame.skeletonData[index] = data;
    }

    private void SetJoint(ref ImiSkeletonData data, int joint, float x, float y)
    {
        data.skeletonPositions[joint].x = x;
        data.skeletonPositions[joint].y = y;
        data.skeletonPositionTrackingState[joint] = ImiSkeletonPositionTrackingState.Tracked;
    }

    private void OnDestroy()
    {
        Stop();
    }

    //App 服务的回调，运行在 Java 线程
    private class OnYDListener : AndroidJavaProxy
    {
        public OnYDListener() : base("com.vallanix.yd.YDGameProviderHelper$OnYDListener")
        {
        }

        void onConnect()
        {
            // isConnect changes at once on the Java thread; the broadcast waits for the next
            // Update.
            Instance.isConnect = true;
            lock (Instance.connectActList)
            {
                Instance.connectActList.Add(() => Messenger.Broadcast(MessageId.Device_AppConnectState.ToString(), true));
            }
        }

        void onDisconnect()
        {
            Instance.isConnect = false;
            lock (Instance.connectActList)
            {
                Instance.connectActList.Add(() => Messenger.Broadcast(MessageId.Device_AppConnectState.ToString(), false));
            }
        }

        void onResolution(int width, int height)
        {
            lock (Instance.connectActList)
            {
                Instance.connectActList.Add(() =>
                {
                    // Size updates run on the main thread, where Update and DelayFinishAct read
                    // them.
                    Instance.SkeletonWidth = width;
                    Instance.SkeletonHeight = height;
                    IMICustom.Ins.SkeletonWidth = width;
                });
            }
        }

        void onSkeletonDetect(float[] points, int num)
        {
            lock (Instance.pointsArray)
            {
                // Copies at most 56 floats; a shorter array leaves the rest from the previous
                // frame, and only the last call before Update is consumed.
                Array.Copy(points, Instance.pointsArray, Mathf.Min(points.Length, Instance.pointsArray.Length));
                Instance.skeletonNum = num;
                Instance.hasNewFrame = true;
            }
        }
    }
}
