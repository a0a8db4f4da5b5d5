/*
 * Connects the game's skeleton pipeline to an Android sport SDK through Unity's AndroidJavaObject
 * and AndroidJavaProxy bridges. Launch starts a coroutine that gets camera permission, fetches the
 * current activity and the TvSportSdk singleton, and initialises the SDK with listeners. It then
 * waits for the success callback before starting the SDK and opening its lock and guide views. The
 * Java side invokes the listener callbacks, which write into the shared poseKeyPoint, and the
 * skeleton callback also queues an action under a lock that stamps lastUpdateTime. Each Update
 * drains that queue, turns poseKeyPoint into a 20-joint single-player StreamData (or an untracked
 * one after a second without data), and raises FrameDepthEvent with that same reused object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HjStream;
using System;
using Newtonsoft.Json;

/// <summary>
/// Implements DeviceBase for this SDK. Instance points to the most recent object to run Awake, and
/// every nested listener writes through it.
/// </summary>
public class ImiDevice_HW : DeviceBase
{
    /// <summary>
    /// Set by SdkInitListener.onSuccess. Init stays suspended until it is true, so start and the
    /// views are never requested before the SDK confirms initialisation.
    /// </summary>
    [HideInInspector]
    public bool inited = false;//初始化sdk成功标记
    public static ImiDevice_HW Instance;
    //sdk从华为应用市场申请分配。一个appKey会绑定一个包名，如果您的应用已上架，请使用绑定的包名打包。如果未上架，请保证demo应用包名与绑定的包名一致。
    public string appKey;

    /// <summary>
    /// Null until Init runs with camera permission granted. Every wrapper below checks it, so
    /// calling them earlier does nothing or returns a default.
    /// </summary>
    private AndroidJavaObject tvSportSdk;
    private AndroidJavaObject context;
    private WebCamTexture cam;
    /// <summary>
    /// Holds Time.time from the most recent skeleton callback, written only by the queued action
    /// that Update runs. A gap of more than 1 second marks the skeleton as lost.
    /// </summary>
    private float lastUpdateTime = 0;

    /// <summary>
    /// Set after openPersonLockView reaches the SDK, and cleared once the lock status reads 2.
    /// Update reopens the view only while it is false.
    /// </summary>
    public bool isOpenPersonLockView = false;

    /// <summary>
    /// Actions queued from Java callbacks and run on Unity's main thread in Update. Both sides lock
    /// on Instance.
    /// </summary>
    private List<System.Action> callbacks = new List<System.Action>();

    /// <summary>
    /// Raised every Update with the same streamData object, so a subscriber that keeps the
    /// reference will see later frames' values.
    /// </summary>
    public event System.Action<StreamData> FrameDepthEvent;

    StreamData streamData;

    PoseKeyPoint poseKeyPoint = new PoseKeyPoint();
    /// <summary>
    /// Prepares one skeleton slot with 20 joint positions and tracking states, all untracked with
    /// trackingID -1, so subscribers get a valid frame before any data arrives. Assigning Instance
    /// here is what lets the static listener classes reach this object.
    /// </summary>
    void Awake()
    {
        Instance = this;
        IsInstance = true;
        streamData = new StreamData();
        streamData.skeletonFrame = new ImiSkeletonFrame();
        streamData.skeletonFrame.skeletonData = new ImiSkeletonData[1];
        streamData.skeletonFrame.skeletonData[0].skeletonPositions = new ImiVector4[20];
        streamData.skeletonFrame.skeletonData[0].trackingID = -1;
        streamData.skeletonFrame.skeletonData[0].trackingState = ImiSkeletonTrackingState.SKLETON_NOT_TRACKED;
        streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState = new ImiSkeletonPositionTrackingState[20];
        for (int jointIndex = 0; jointIndex < streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState.Length; jointIndex++)
        {
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[jointIndex] = ImiSkeletonPositionTrackingState.SkeletonPositionNotTracked;
        }


    }

    public override void Launch()
    {
        StartCoroutine(Init());
    }

    /// <summary>
    /// 初始化sdk
    /// </summary>
    IEnumerator Init()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        // If the user denies camera access, Init ends here without touching the SDK.
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            WebCamDevice[] devices = WebCamTexture.devices;
            AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            if (null != classUnityPlayer)
            {
                context = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
            // 获取SDK入口实例。
            AndroidJavaClass classTvSportSdk = new AndroidJavaClass("com.huawei.sport.TvSportSdk");
            if (null != classTvSportSdk)
            {
                tvSportSdk = classTvSportSdk.CallStatic<AndroidJavaObject>("getInstance");
            }

            // The listeners are registered straight after initSdk, without waiting for its result.
            // Only start and the views wait for the success callback below.
            if (null != tvSportSdk)
            {

                // 初始化SDK。
                // int initSdk(Context context, String appKey, int workMode, SdkInitListener listener);
                // appKey可联系我们申请
                tvSportSdk.Call("initSdk", context, appKey, 0, new SdkInitListener());

                // 获取骨骼坐标数据。
                // void registerSkeletonListener(SkeletonListener skeletonListener);
                tvSportSdk.Call("registerSkeletonListener", new SkeletonListener());

                // 获取位置数据。
                tvSportSdk.Call("registerPositionListener", new PositionListener());

            }

            
            // WaitUntil polls once per frame. If the SDK calls onFail instead, inited stays false
            // and nothing below runs.
            yield return new WaitUntil(() => inited);

            start();

            // Sets isOpenPersonLockView only when the SDK exists. The guide-view coordinates are
            // forwarded unchanged.
            openPersonLockView();
            // 提示用户在规定范围内区域运动（可选，若不需要提示请把此行移除）。
            openStationGuideView(0, 880);

        }
    }

    /// <summary>
    /// 反初始化sdk
    /// </summary>
    public override void Stop()
    {
        // Only asks the SDK to stop. The queue, lastUpdateTime and the lock-view flag are left as
        // they are.
        if (null != tvSportSdk)
        {
            tvSportSdk.Call("stop");
        }
    }

    /// <summary>
    /// 启动深度
    /// </summary>
    public override void OpenSkeleton(System.Action finishAct)
    {
        // Copies SkeletonWidth to IMICustom.Ins, stores finishAct, and runs it only after
        // WebCamPlayer finishes initialising the camera at low quality.
        IMICustom.Ins.SkeletonWidth = SkeletonWidth;
        this.initFinishAct= finishAct;
        StartCoroutine(DelayFinishAct());
    }
    IEnumerator DelayFinishAct()
    {
        yield return StartCoroutine(WebCamPlayer.Instance.InitCamera(CameraQuality.Low));
        if (initFinishAct != null)
        {
            initFinishAct();
            // Clearing the field makes the action run at most once. A second OpenSkeleton before
            // the camera is ready replaces the first action, and the first coroutine to finish
            // runs the replacement.
            initFinishAct = null;
        }

    }

    /// <summary>
    /// 停止深度
    /// </summary>
    public override void CloseSkeleton()
    {
    }

    /// <summary>
    /// 显示摄像头画面
    /// </summary>
    /// <param name="showTex"></param>
    public override void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {

    }

    /// <summary>
    /// 还原界面
    /// </summary>
    public override void HideCameraTexture()
    {
    }

    /// <summary>
    /// Keeps the camera's aspect ratio by deriving the height from the texture's current width. For
    /// example, a 1280x720 camera with width 1000 gives height 562 after truncation. cam must be
    /// non-null with a nonzero width.
    /// </summary>
    public void SetCameraTexture(UITexture texture)
    {
        texture.mainTexture = cam;
        texture.height = (int)(texture.width * ((float)cam.height / (float)cam.width));
    }

    /// <summary>
    /// Works in a fixed order: drain queued actions (which refreshes lastUpdateTime), publish the
    /// skeleton frame, then read the lock status.
    /// </summary>
    void Update()
    {
        // This check runs before the queue is drained, so it uses the previous timestamp. After a
        // second without skeleton data and with status 0, the lock view is reopened unless the
        // flag says it is already open.
        if (Time.time - lastUpdateTime > 1)
        {
            if (getLockPoseStatus() == 0 && !isOpenPersonLockView)
            {
                openPersonLockView();
            }
        }

        // The queued actions run and the list is emptied while the lock is held. A callback
        // arriving meanwhile waits and lands in the next frame's batch.
        lock (Instance)
        {
            for (int i = 0; i < callbacks.Count; i++)
            {
                callbacks[i]();
            }
            callbacks.Clear();
        }


        // After more than one second without a skeleton callback, a cleared, untracked skeleton is
        // published instead of stale points.
        if (Time.time - lastUpdateTime > 1)
        {
            streamData.skeletonFrame.skeletonData[0].trackingID = -1;
            streamData.skeletonFrame.skeletonData[0].trackingState = ImiSkeletonTrackingState.SKLETON_NOT_TRACKED;
            for (int i = 0; i < 20; i++)
            {
                streamData.skeletonFrame.skeletonData[0].skeletonPositions[i].x = 0;
                streamData.skeletonFrame.skeletonData[0].skeletonPositions[i].y = 0;
                streamData.skeletonFrame.skeletonData[0].skeletonPositions[i].z = 0;
                streamData.skeletonFrame.skeletonData[0].skeletonPositions[i].w = 0;
                streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[i] = ImiSkeletonPositionTrackingState.SkeletonPositionNotTracked;
            }

            if (FrameDepthEvent != null)
            {
                FrameDepthEvent(streamData);
            }
        }
        else
        {
            // Fresh data is marked tracked with fixed id 1 and a 1920x1080 size. Only x and y are
            // copied from the 2D SDK points; z and w are not written in this branch.
            streamData.skeletonFrame.skeletonData[0].trackingID = 1;
            streamData.skeletonFrame.skeletonData[0].trackingState = ImiSkeletonTrackingState.SKLETON_TRACKED;
            streamData.width = 1920;
            streamData.height = 1080;

            // The SDK gives one wrist and one ankle per side, so slots 6 and 7, 10 and 11, 14 and
            // 15, and 18 and 19 each receive the same point.
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[2].x = poseKeyPoint.shouler_center_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[2].y = poseKeyPoint.shouler_center_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[2] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;

            streamData.skeletonFrame.skeletonData[0].skeletonPositions[4].x = poseKeyPoint.shouler_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[4].y = poseKeyPoint.shouler_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[4] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;

            streamData.skeletonFrame.skeletonData[0].skeletonPositions[5].x = poseKeyPoint.elbow_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[5].y = poseKeyPoint.elbow_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[5] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[6].x = poseKeyPoint.wrist_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[6].y = poseKeyPoint.wrist_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[6] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[7].x = poseKeyPoint.wrist_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[7].y = poseKeyPoint.wrist_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[7] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[8].x = poseKeyPoint.shouler_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[8].y = poseKeyPoint.shouler_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[8] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;

            streamData.skeletonFrame.skeletonData[0].skeletonPositions[9].x = poseKeyPoint.elbow_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[9].y = poseKeyPoint.elbow_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[9] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[10].x = poseKeyPoint.wrist_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[10].y = poseKeyPoint.wrist_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[10] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[11].x = poseKeyPoint.wrist_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[11].y = poseKeyPoint.wrist_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[11] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[3].x = poseKeyPoint.head_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[3].y = poseKeyPoint.head_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[3] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[12].x = poseKeyPoint.hip_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[12].y = poseKeyPoint.hip_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[12] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[13].x = poseKeyPoint.knee_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[13].y = poseKeyPoint.knee_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[13] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[14].x = poseKeyPoint.ankle_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[14].y = poseKeyPoint.ankle_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[14] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[15].x = poseKeyPoint.ankle_left_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[15].y = poseKeyPoint.ankle_left_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[15] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[16].x = poseKeyPoint.hip_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[16].y = poseKeyPoint.hip_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[16] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[17].x = poseKeyPoint.knee_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[17].y = poseKeyPoint.knee_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[17] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[18].x = poseKeyPoint.ankle_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[18].y = poseKeyPoint.ankle_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[18] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[19].x = poseKeyPoint.ankle_right_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[19].y = poseKeyPoint.ankle_right_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[19] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[0].x = poseKeyPoint.hip_center_x;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[0].y = poseKeyPoint.hip_center_y;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[0] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            // Slot 1 has no SDK point and is set to the midpoint of shoulder centre and hip
            // centre. For example, y values 300 and 700 give 500.
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[1].x = (poseKeyPoint.shouler_center_x + poseKeyPoint.hip_center_x) / 2f;
            streamData.skeletonFrame.skeletonData[0].skeletonPositions[1].y = (poseKeyPoint.shouler_center_y + poseKeyPoint.hip_center_y) / 2f;
            streamData.skeletonFrame.skeletonData[0].skeletonPositionTrackingState[1] = ImiSkeletonPositionTrackingState.SkeletonPositionTracked;
            // PositionListener updates these values independently of the skeleton points.
            streamData.skeletonFrame.skeletonData[0].position.x = poseKeyPoint.pos_x;
            streamData.skeletonFrame.skeletonData[0].position.y = poseKeyPoint.pos_y;





            if (FrameDepthEvent != null)
            {
                FrameDepthEvent(streamData);
            }
        }


        // Clearing the flag lets the check at the top of Update reopen the lock view once the
        // status returns to 0.
        int stuats = getLockPoseStatus();
        if (stuats == 2)
        {
            isOpenPersonLockView = false;
        }



    }

    /// <summary>
    /// Called from the Java listener callbacks. Locking on Instance pairs with Update's lock, so
    /// the list is never changed while Update runs it. A null Instance makes the lock throw.
    /// </summary>
    public void AddCallback(System.Action callback)
    {
        lock (Instance)
        {
            callbacks.Add(callback);
        }

    }

    /// <summary>
    /// 获取SDK当前支持的能力，在initSdk回调后调用（异步调用，可能会阻塞）。
    /// @return int[]      sdk支持的能力集合
    /// </summary>
    int[] getCapabilitySet()
    {
        if (null != tvSportSdk)
        {
            return tvSportSdk.Call<int[]>("getCapabilitySet");
        }
        // Returns an empty array, not null, when there is no SDK object.
        return new int[0];
    }

    /// <summary>
    /// 是否找到人，0-没人，1-锁定其中一个人，2-人丢失(允许锁定另外的人)，3-锁定人无效（可能是背对屏幕或其他），4-锁定人无效，但会继续尝试锁定正确的人。
    /// @return int        锁定状态
    /// </summary>
    int getLockPoseStatus()
    {
        if (null != tvSportSdk)
        {
            return tvSportSdk.Call<int>("getLockPoseStatus");
        }
        // Without an SDK this returns 0, so Update keeps calling openPersonLockView, which then
        // does nothing.
        return 0;
    }

    /// <summary>
    /// 启动SDK。
    /// </summary>
    void start()
    {
        if (null != tvSportSdk)
        {
            tvSportSdk.Call("start");
        }
    }

    /// <summary>
    /// 在屏幕底部显示定位规则范围示意图。
    /// @param xCoordinate  指示图于横轴坐标
    /// @param yCoordinate  指示图于纵轴坐标
    /// </summary>
    void openStationGuideView(int x, int y)
    {
        if (null != tvSportSdk)
        {
            tvSportSdk.Call("openStationGuideView", x, y);
        }
    }

    /// <summary>
    /// 关闭定位规则范围示意图。
    /// </summary>
    void closeStationGuideView()
    {
        if (null != tvSportSdk)
        {
            tvSportSdk.Call("closeStationGuideView");
        }
    }

    /// <summary>
    /// 锁定人。
    /// </summary>
    void openPersonLockView()
    {
        if (null != tvSportSdk)
        {
            // Each call passes a fresh PersonLockListener. The flag is set only when the SDK
            // exists.
            tvSportSdk.Call("openPersonLockView", new PersonLockListener());
            isOpenPersonLockView = true;
        }
    }

    /// <summary>
    /// 解锁人。
    /// </summary>
    void closePersonLockView()
    {
        if (null != tvSportSdk)
        {
            tvSportSdk.Call("closePersonLockView");
        }
    }

    // 获取骨骼坐标数据。
    public class SkeletonListener : AndroidJavaProxy
    {
        /// <summary>
        /// The base constructor names the Java interface this proxy implements. Java calls are
        /// routed to the C# method with the same name, so onSingleSkeletonUpdate must keep that
        /// exact name and signature.
        /// </summary>
        public SkeletonListener() : base("com.huawei.sport.SkeletonListener") { }

        /// <summary>
        /// Reads getPoint as 30 ints, x then y for each of 15 points in the SDK's order; a shorter
        /// array throws inside the callback. The points go straight into poseKeyPoint, while the
        /// timestamp update is queued.
        /// </summary>
        public void onSingleSkeletonUpdate(AndroidJavaObject skeletonData)
        {
            int id = skeletonData.Call<int>("getId");
            int[] points = skeletonData.Call<int[]>("getPoint");

            Instance.poseKeyPoint.head_x = points[0];
            Instance.poseKeyPoint.head_y = points[1];
            Instance.poseKeyPoint.shouler_center_x = points[2];
            Instance.poseKeyPoint.shouler_center_y = points[3];
            Instance.poseKeyPoint.shouler_right_x = points[4];
            Instance.poseKeyPoint.shouler_right_y = points[5];
            Instance.poseKeyPoint.elbow_right_x = points[6];
            Instance.poseKeyPoint.elbow_right_y = points[7];
            Instance.poseKeyPoint.wrist_right_x = points[8];
            Instance.poseKeyPoint.wrist_right_y = points[9];
            Instance.poseKeyPoint.shouler_left_x = points[10];
            Instance.poseKeyPoint.shouler_left_y = points[11];
            Instance.poseKeyPoint.elbow_left_x = points[12];
            Instance.poseKeyPoint.elbow_left_y = points[13];
            Instance.poseKeyPoint.wrist_left_x = points[14];
            Instance.poseKeyPoint.wrist_left_y = points[15];
            Instance.poseKeyPoint.hip_right_x = points[16];
            Instance.poseKeyPoint.hip_right_y = points[17];
            Instance.poseKeyPoint.knee_right_x = points[18];
            Instance.poseKeyPoint.knee_right_y = points[19];
            Instance.poseKeyPoint.ankle_right_x = points[20];
            Instance.poseKeyPoint.ankle_right_y = points[21];
            Instance.poseKeyPoint.hip_left_x = points[22];
            Instance.poseKeyPoint.hip_left_y = points[23];
            Instance.poseKeyPoint.knee_left_x = points[24];
            Instance.poseKeyPoint.knee_left_y = points[25];
            Instance.poseKeyPoint.ankle_left_x = points[26];
            Instance.poseKeyPoint.ankle_left_y = points[27];
            Instance.poseKeyPoint.hip_center_x = points[28];
            Instance.poseKeyPoint.hip_center_y = points[29];
            


            // The lambda runs later in Update on Unity's main thread, so lastUpdateTime records
            // the frame that drained the queue, not the moment the callback arrived.
            Instance.AddCallback(() => Instance.lastUpdateTime = Time.time);
        }
    }

    public class PositionListener : AndroidJavaProxy
    {
        public PositionListener() : base("com.huawei.sport.PositionListener") { }
        public void onPositionException(int type)
        {
        }

        /// <summary>
        /// Uses only the first two entries, as pos_x and pos_y. This doesn't refresh
        /// lastUpdateTime, so position updates alone don't keep the skeleton tracked.
        /// </summary>
        public void onPositionUpdate(int[] postureArray)
        {

            Instance.poseKeyPoint.pos_x = postureArray[0];
            Instance.poseKeyPoint.pos_y = postureArray[1];
        }

        public void onPositionParamConfig(int[] configParams)
        {
        }

    }

    /// <summary>
    /// Proxy passed to openPersonLockView for the SDK's lock callbacks.
    /// </summary>
    public class PersonLockListener : AndroidJavaProxy
    {
        public PersonLockListener() : base("com.huawei.sport.PersonLockListener") { }

        public void lockSuccess()
        {

        }
    }


    /// <summary>
    /// 初始化的事件传递
    /// </summary>
    public class SdkInitListener : AndroidJavaProxy
    {
        public SdkInitListener() : base("com.huawei.sport.SdkInitListener") { }

        /// <summary>
        /// Setting inited releases the WaitUntil in Init the next time it polls.
        /// </summary>
        public void onSuccess()
        {
            Instance.inited = true;
        }

        public void onFail(string message)
        {
        }
    }

}
