/*
 * Connects the game to an Android skeleton-tracking service and a native library, and converts
 * what they report into the game's skeleton frame format. Launch gets the current Android activity
 * and a Java helper object, then starts the helper with a listener proxy. The listener's callbacks
 * do not touch game state directly: they queue actions in ConnectActList, and Update runs those
 * actions on the main thread. After OpenSkeleton's one-second delay sets
 * GlobalGameConfig.IsCalculateSkeleton, each Update polls the native library for person count,
 * resolution and orientation. It copies each person's keypoints into a reused StreamData with 20
 * joint slots per person and raises FrameDepthEvent, which Launch subscribes the player manager's
 * SetSkeletonFrame to.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using HjStream;
using UnityEngine;

/// <summary>
/// A component created lazily through Instance on its own GameObject, which Awake keeps alive
/// across scene loads.
/// </summary>
public class EllerixDecive_KW:DeviceBase
{
    
    /// <summary>
    /// Backing field for the singleton, assigned only by the Instance getter.
    /// </summary>
    private static EllerixDecive_KW instance = null;
    /// <summary>
    /// Last values read from the native library; the property setters compare against them so their
    /// side effects run only on change.
    /// </summary>
    private int width;
    private int height;
    private int rotation;
    /// <summary>
    /// A single object reused every frame and built on the first Update after skeleton calculation
    /// is enabled; subscribers get the same instance each time, so they must copy anything they
    /// keep.
    /// </summary>
    public StreamData streamData;
    /// <summary>
    /// Raised once per Update while IsCalculateSkeleton is set, including frames with nobody in
    /// view.
    /// </summary>
    public event System.Action<StreamData> FrameDepthEvent;
    /// <summary>
    /// Guards the one-time allocation of streamData; clearSkeletonData does nothing until it is
    /// true.
    /// </summary>
    public bool firstInit = false;
    
    /// <summary>
    /// Parsed keypoints per person, allocated with MAX_PERSON_NUM entries on the first read that
    /// finds someone and reused after that.
    /// </summary>
    public List<PoseKeyPoint> keypoints;
    /// <summary>
    /// Each person takes 28 floats in the native buffer, that is 14 x,y pairs, so pointsArray's 56
    /// floats hold MAX_PERSON_NUM = 2 people.
    /// </summary>
    public const int POINTSXY_NUM = 28;
    public const int MAX_PERSON_NUM = 2;
    /// <summary>
    /// Reset to zero on every frame that has at least one person.
    /// </summary>
    public int missCount = 0;
    
    
    /// <summary>
    /// Native exports polled every Update once skeleton calculation is on.
    /// </summary>
    [DllImport("native-lib-kw")]
    public static extern int getWidth();
    [DllImport("native-lib-kw")]
    public static extern int getHeight();
    /// <summary>
    /// Imported under the name getOrientation; the setters treat values 1 and 3 as the cases where
    /// height becomes the skeleton width.
    /// </summary>
    [DllImport("native-lib-kw", EntryPoint = "getOrientation")]
    public static extern int getRotation();
    
    [DllImport("native-lib-kw")]
    public static extern int getSkeletonNum();
    /// <summary>
    /// Passing ref pointsArray[0] gives native code the start of the managed array to fill; that
    /// array has room for 56 floats.
    /// </summary>
    [DllImport("native-lib-kw")]
    public static extern void getData(ref float pData);
    public float[] pointsArray = new float[56];

    /// <summary>
    /// The Java helper; every Java call below checks it for null, so calls made before Launch, or
    /// after a failed lookup, are skipped.
    /// </summary>
    private UnityEngine.AndroidJavaObject skeletonTool=null;
        
    private UnityEngine.AndroidJavaObject activityContext = null;

    /// <summary>
    /// Shared between the Java callback thread, which adds to it, and Update, which drains it; both
    /// sides lock on the list itself.
    /// </summary>
    private List<System.Action> ConnectActList = new List<System.Action>();
    
    public EllerixDecive_KW()
    {
            
    }
    /// <summary>
    /// Creates the GameObject and adds this component on first access, then marks the inherited
    /// IsInstance flag.
    /// </summary>
    public static EllerixDecive_KW Instance { 
        get
        { 
            if (instance == null)
            {
                GameObject go = new GameObject("_EllerixDevice_KW");
                instance = go.AddComponent<EllerixDecive_KW>();
                IsInstance = true;
            }
            return instance;
        }
    }

    public int skeletonNum=0;
    
    /// <summary>
    /// Update sets Width before Rotation, so when both change in one frame this setter checks the
    /// old rotation; the Rotation setter then recomputes IMICustom's SkeletonWidth from the stored
    /// values.
    /// </summary>
    public int Width
    {
        get => width;
        private set
        {
            if (width != value)
            {
                width = value;
                IMICustom.Ins.ResolutionWidth = width;
                if (Rotation == 0 || Rotation == 2)
                {
                    IMICustom.Ins.SkeletonWidth = value;
                }
                
                // The inherited SkeletonWidth always keeps the raw width, whatever the rotation.
                SkeletonWidth = width;
                Messenger.Broadcast(MessageId.Device_CameraWidthChanged.ToString(), value);
            }
        }
    }
        
    /// <summary>
    /// With rotation 1, width 640 and height 480, IMICustom's SkeletonWidth becomes 480 here,
    /// because height counts as the skeleton width in that orientation.
    /// </summary>
    public int Height
    {
        get => height;
        private set
        {
            if (height != value)
            {
                height = value;
                IMICustom.Ins.ResolutionHigh = height;
                if (Rotation == 1 || Rotation == 3)
                {
                    IMICustom.Ins.SkeletonWidth = value;
                }

                SkeletonHeight = height;
                Messenger.Broadcast(MessageId.Device_CameraHeightChanged.ToString(), value);
            }
        }
    }

    /// <summary>
    /// Recomputes IMICustom's SkeletonWidth from the stored SkeletonHeight for 1 or 3, otherwise
    /// from SkeletonWidth; for example, 640 by 480 turned to rotation 3 gives 480.
    /// </summary>
    public int Rotation
    {
        get => rotation;
        private set
        {
            if (rotation != value)
            {
                rotation = value;
                IMICustom.Ins.rotation = Rotation;
                if (rotation == 1 || rotation == 3)
                {
                    IMICustom.Ins.SkeletonWidth = SkeletonHeight;
                }
                else
                {
                    IMICustom.Ins.SkeletonWidth = SkeletonWidth;
                }
    
                Messenger.Broadcast(MessageId.Device_CameraRotationChanged.ToString(), value);
            }
        }
    }

    /// <summary>
    /// Keeps the singleton, and the Java connection it owns, alive when scenes change.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Stop removes the same handler, so ReLaunch's Stop-then-Launch leaves exactly one
    /// subscription; calling Launch twice without Stop would add it twice.
    /// </summary>
    public override void Launch()
    {
        FrameDepthEvent += IMIPlayerManager.Instance.SetSkeletonFrame;
        using (var unityPlayer =
            new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // The current activity is passed to the Java helper's Start as its context.
            activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        using (var proxyInstance = new UnityEngine.AndroidJavaClass("com.vallanix.udp_provider.JXUDPGameProviderHelper"))
        {   
            if (proxyInstance != null)
            {
                // The helper is reached through its static Instance method, not constructed here.
                skeletonTool = proxyInstance.CallStatic<AndroidJavaObject>("Instance");
            }
        }
        if (skeletonTool != null)
        {
            // A new listener is created on every Launch.
            skeletonTool.Call("Start", activityContext, new OnSkeletonDetectListener());
        }
    }

    /// <summary>
    /// Stops the Java helper and unsubscribes the player manager; the event is left without that
    /// handler until the next Launch.
    /// </summary>
    public override void Stop()
    {
        if (skeletonTool != null)
        {
            skeletonTool.Call("Stop");
        }

        if (IMIPlayerManager.Instance != null)
        {
            FrameDepthEvent -= IMIPlayerManager.Instance.SetSkeletonFrame;
        }
    }

    /// <summary>
    /// Stores the callback in the inherited initFinishAct and defers the work; a second call within
    /// the second replaces the callback, and the first coroutine to finish runs the newer one and
    /// clears it, so the later coroutine finds null.
    /// </summary>
    public override void OpenSkeleton(System.Action finishAct)
    {
        initFinishAct = finishAct;
        StartCoroutine(DelayFinishAct());
    }

    /// <summary>
    /// After one second, applies the rotation-dependent skeleton width and turns on
    /// IsCalculateSkeleton, which is what lets Update begin polling the native library.
    /// </summary>
    IEnumerator DelayFinishAct()
    {
        yield return new WaitForSeconds(1f);
        if (Rotation == 1 || Rotation == 3)
        {
            IMICustom.Ins.SkeletonWidth = SkeletonHeight;
        }
        else
        {
            IMICustom.Ins.SkeletonWidth = SkeletonWidth;
        }

        GlobalGameConfig.IsCalculateSkeleton = true;
            
        if (initFinishAct != null)
        {
            initFinishAct();
            initFinishAct = null;
        }
    }

    /// <summary>
    /// Leaves IsCalculateSkeleton set, so Update keeps polling after this call.
    /// </summary>
    public override void CloseSkeleton()
    {
            
    }

    //传感器是否有连过 
    public override bool HasDeviceConnected()
    {
        // Before Launch, GetSearcherList returns an empty list, so this is false.
        return GetSearcherList().Count > 0;
    }

    /// <summary>
    /// Forwards to the Java helper; it does nothing when the helper is absent.
    /// </summary>
    public override void SendEnterGame()
    {
        if (skeletonTool != null)
        {
            skeletonTool.Call("SendEnterGame");
        }
    }

    public override void SendExitGame()
    {
        if (skeletonTool != null)
        {
            skeletonTool.Call("SendExitGame");
        }
    }

    //连接发生错误 重启运动相关服务
    public void ReLaunch()
    {
        // Called from the queued onError action on the main thread; the new Launch waits half a
        // second after Stop.
        Stop();
        StartCoroutine(DelayLaunch());
    }

    IEnumerator DelayLaunch()
    {
        yield return new WaitForSeconds(0.5f);
        Launch();
    }

    //线程回调里的业务  放在这里运行
    private void ExcuteConnectActUpdate()
    {
        // Actions run while the lock is held, so a callback adding an entry waits until the whole
        // batch finishes; an action that added to this list itself would change it during the
        // foreach and throw.
        lock (ConnectActList)
        {
            foreach (var act in ConnectActList)
            {
                act.Invoke();
            }
            ConnectActList.Clear();
        }
    }
    
    /// <summary>
    /// Drains queued callback actions first, every frame, even before skeleton calculation is
    /// enabled.
    /// </summary>
    public void Update()
    {
        ExcuteConnectActUpdate();
        
        // Until OpenSkeleton's delay completes, no native polling happens and no frame event is
        // raised.
        if (!GlobalGameConfig.IsCalculateSkeleton)
        {
            return;
        }
        //第一次初始化结构体
        if (!firstInit)
        {
            // Two person slots of 20 joints each, all marked not tracked with trackingID -1;
            // elements are written through the array index so the stored values themselves change.
            streamData = new StreamData();
            streamData.skeletonFrame = new ImiSkeletonFrame();
            streamData.skeletonFrame.skeletonData = new ImiSkeletonData[2];
            for (int i = 0; i < 2; i++)
            {
                streamData.skeletonFrame.skeletonData[i].skeletonPositions = new ImiVector4[20];
                streamData.skeletonFrame.skeletonData[i].trackingID = -1;
                streamData.skeletonFrame.skeletonData[i].trackingState = ImiSkeletonTrackingState.NotTracked;
                streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState = new ImiSkeletonPositionTrackingState[20];
                for (int j = 0; j <streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState.Length; j++)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[j]=ImiSkeletonPositionTrackingState.NotTracked;
                }
            }
            firstInit = true;
        }
        // Count and frame geometry are read every frame; the setters broadcast only when a value
        // differs.
        skeletonNum = getSkeletonNum(); ;
        Width = getWidth();
        Height = getHeight();
        Rotation = getRotation();
        // With nobody detected, both slots are cleared and the event still fires, so listeners see
        // an empty frame.
        if (skeletonNum <= 0)
        {
            for (int i = 0; i < 2; i++)
            {
                clearSkeletonData(i);//clear
            }
            if (FrameDepthEvent != null)
                FrameDepthEvent(streamData);
        }
        else
        {
            missCount = 0;
            getKeyPointsFromNative(skeletonNum);
            for (int i = 0; i < 2; i++)
            {
                // Clears only slots past the current count that were tracked; for example, with
                // two people last frame and one now, slot 1 still has ID 2 and gets cleared, while
                // slot 0 is overwritten below.
                if (i > skeletonNum - 1 && streamData.skeletonFrame.skeletonData[i].trackingID != -1)
                {//clear
                    clearSkeletonData(i);
                }
            }


            for (int n = 0; n < skeletonNum; n++)
            {
                // Slot 0 gets ID 1 and slot 1 gets ID 2, so IDs follow slot order rather than
                // identity.
                streamData.skeletonFrame.skeletonData[n].trackingID = n + 1;
                streamData.skeletonFrame.skeletonData[n].trackingState = ImiSkeletonTrackingState.Tracked;




                PoseKeyPoint kw_point = keypoints[n];
                // Frame size is taken from the keypoint record, so the last person copied decides
                // it.
                streamData.width = kw_point.width;
                streamData.height = kw_point.height;
                // Joint slots used: 2 shoulder center, 3 head, 4 to 7 left arm, 8 to 11 right arm,
                // 12 to 15 left leg, 16 to 19 right leg; states only ever move to Tracked here and
                // return to NotTracked through clearSkeletonData.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[2].x = kw_point.shouler_center_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[2].y = kw_point.shouler_center_y;
                if (kw_point.shouler_center_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[2] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[4].x = kw_point.shouler_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[4].y = kw_point.shouler_left_y;
                if (kw_point.shouler_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[4] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[5].x = kw_point.elbow_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[5].y = kw_point.elbow_left_y;
                if (kw_point.elbow_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[5] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[6].x = kw_point.wrist_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[6].y = kw_point.wrist_left_y;
                if (kw_point.wrist_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[6] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                // Slot 7 repeats the left wrist, because the native data has no separate point for
                // it.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[7].x = kw_point.wrist_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[7].y = kw_point.wrist_left_y;
                if (kw_point.wrist_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[7] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[8].x = kw_point.shouler_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[8].y = kw_point.shouler_right_y;
                if (kw_point.shouler_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[8] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[9].x = kw_point.elbow_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[9].y = kw_point.elbow_right_y;
                if (kw_point.elbow_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[9] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[10].x = kw_point.wrist_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[10].y = kw_point.wrist_right_y;
                if (kw_point.wrist_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[10] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                // Slot 11 repeats the right wrist for the same reason.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[11].x = kw_point.wrist_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[11].y = kw_point.wrist_right_y;
                if (kw_point.wrist_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[11] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[3].x = kw_point.head_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[3].y = kw_point.head_y;
                if (kw_point.head_is_detect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[3] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[12].x = kw_point.hip_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[12].y = kw_point.hip_left_y;
                if (kw_point.hip_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[12] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[13].x = kw_point.knee_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[13].y = kw_point.knee_left_y;
                if (kw_point.knee_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[13] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[14].x = kw_point.ankle_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[14].y = kw_point.ankle_left_y;
                if (kw_point.ankle_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[14] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                // Slot 15 repeats the left ankle.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[15].x = kw_point.ankle_left_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[15].y = kw_point.ankle_left_y;
                if (kw_point.ankle_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[15] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }


                streamData.skeletonFrame.skeletonData[n].skeletonPositions[16].x = kw_point.hip_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[16].y = kw_point.hip_right_y;
                if (kw_point.hip_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[16] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[17].x = kw_point.knee_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[17].y = kw_point.knee_right_y;
                if (kw_point.knee_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[17] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                streamData.skeletonFrame.skeletonData[n].skeletonPositions[18].x = kw_point.ankle_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[18].y = kw_point.ankle_right_y;
                if (kw_point.ankle_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[18] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                // Slot 19 repeats the right ankle.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[19].x = kw_point.ankle_right_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[19].y = kw_point.ankle_right_y;
                if (kw_point.ankle_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[19] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }
                // Slot 0 is the midpoint of the hips; left x 100 and right x 140 give 120, and it
                // is tracked only if both hips are.
                float hip_center_x = (kw_point.hip_left_x + kw_point.hip_right_x) / 2;
                float hip_center_y = (kw_point.hip_left_y + kw_point.hip_right_y) / 2;
                bool hip_center_t = kw_point.hip_left_isdetect && kw_point.hip_right_isdetect;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[0].x = hip_center_x;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[0].y = hip_center_y;
                if (hip_center_t)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[0] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }
                // Slot 1 is the midpoint between shoulder center and hip center; shoulder y 200
                // and hip center y 400 give 300.
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[1].x = (kw_point.shouler_center_x + hip_center_x) / 2;
                streamData.skeletonFrame.skeletonData[n].skeletonPositions[1].y = (kw_point.shouler_center_y + hip_center_y) / 2;
                if (hip_center_t && kw_point.shouler_center_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[n].skeletonPositionTrackingState[1] =
                        ImiSkeletonPositionTrackingState.Tracked;
                }

                // Body position uses slot 1's x with fixed y 0 and z 1.6.
                streamData.skeletonFrame.skeletonData[n].position.x = streamData.skeletonFrame.skeletonData[n].skeletonPositions[1].x;
                streamData.skeletonFrame.skeletonData[n].position.y = 0;
                streamData.skeletonFrame.skeletonData[n].position.z =  1.6f;
            }
            if (FrameDepthEvent != null)
                FrameDepthEvent(streamData);
        }

    }

    /// <summary>
    /// Stopping on destroy releases the Java helper and the event subscription.
    /// </summary>
    private void OnDestroy()
    {
        Stop();
    }
    /// <summary>
    /// Person j starts at j * 28; pairs follow in this order: head, shoulder center, left shoulder,
    /// elbow, wrist, right shoulder, elbow, wrist, left hip, knee, ankle, right hip, knee, ankle.
    /// For person 1, head_x is at 28 and ankle_right_y at 55. No detection flag comes from native
    /// code, so every joint is marked detected.
    /// </summary>
    public void getKeyPointsFromNative(int skeletonNum)
    {
        if (skeletonNum > 0)
        {
            if (keypoints == null)
            {
                keypoints = new List<PoseKeyPoint>();
                for (int i = 0; i < MAX_PERSON_NUM; i++)
                {
                    keypoints.Add(new PoseKeyPoint());
                }
            }
            // Refills the whole shared buffer each frame before the loop reads from it.
            getData(ref pointsArray[0]);
            for (int j = 0; j < skeletonNum; j++)
            {
                // Entries are updated in place through the list indexer, which requires
                // PoseKeyPoint to be a reference type.
                keypoints[j].head_x = (pointsArray[j * POINTSXY_NUM]);
                keypoints[j].head_y = (pointsArray[j * POINTSXY_NUM + 1]);
                keypoints[j].head_is_detect = (true);
                keypoints[j].shouler_center_x = (pointsArray[j * POINTSXY_NUM + 2]);
                keypoints[j].shouler_center_y = (pointsArray[j * POINTSXY_NUM + 3]);
                keypoints[j].shouler_center_isdetect = (true);
                keypoints[j].shouler_left_x = (pointsArray[j * POINTSXY_NUM + 4]);
                keypoints[j].shouler_left_y = (pointsArray[j * POINTSXY_NUM + 5]);
                keypoints[j].shouler_left_isdetect = (true);
                keypoints[j].elbow_left_x = (pointsArray[j * POINTSXY_NUM + 6]);
                keypoints[j].elbow_left_y = (pointsArray[j * POINTSXY_NUM + 7]);
                keypoints[j].elbow_left_isdetect = (true);
                keypoints[j].wrist_left_x = (pointsArray[j * POINTSXY_NUM + 8]);
                keypoints[j].wrist_left_y = (pointsArray[j * POINTSXY_NUM + 9]);
                keypoints[j].wrist_left_isdetect = (true);
                keypoints[j].shouler_right_x = (pointsArray[j * POINTSXY_NUM + 10]);
                keypoints[j].shouler_right_y = (pointsArray[j * POINTSXY_NUM + 11]);
                keypoints[j].shouler_right_isdetect = (true);
                keypoints[j].elbow_right_x = (pointsArray[j * POINTSXY_NUM + 12]);
                keypoints[j].elbow_right_y = (pointsArray[j * POINTSXY_NUM + 13]);
                keypoints[j].elbow_right_isdetect = (true);
                keypoints[j].wrist_right_x = (pointsArray[j * POINTSXY_NUM + 14]);
                keypoints[j].wrist_right_y = (pointsArray[j * POINTSXY_NUM + 15]);
                keypoints[j].wrist_right_isdetect = (true);
                keypoints[j].hip_left_x = (pointsArray[j * POINTSXY_NUM + 16]);
                keypoints[j].hip_left_y = (pointsArray[j * POINTSXY_NUM + 17]);
                keypoints[j].hip_left_isdetect = (true);
                keypoints[j].knee_left_x = (pointsArray[j * POINTSXY_NUM + 18]);
                keypoints[j].knee_left_y = (pointsArray[j * POINTSXY_NUM + 19]);
                keypoints[j].knee_left_isdetect = (true);
                keypoints[j].ankle_left_x = (pointsArray[j * POINTSXY_NUM + 20]);
                keypoints[j].ankle_left_y = (pointsArray[j * POINTSXY_NUM + 21]);
                keypoints[j].ankle_left_isdetect = (true);
                keypoints[j].hip_right_x = (pointsArray[j * POINTSXY_NUM + 22]);
                keypoints[j].hip_right_y = (pointsArray[j * POINTSXY_NUM + 23]);
                keypoints[j].hip_right_isdetect = (true);
                keypoints[j].knee_right_x = (pointsArray[j * POINTSXY_NUM + 24]);
                keypoints[j].knee_right_y = (pointsArray[j * POINTSXY_NUM + 25]);
                keypoints[j].knee_right_isdetect = (true);
                keypoints[j].ankle_right_x = (pointsArray[j * POINTSXY_NUM + 26]);
                keypoints[j].ankle_right_y = (pointsArray[j * POINTSXY_NUM + 27]);
                keypoints[j].ankle_right_isdetect = (true);
            }
        }
    }

    /// <summary>
    /// Returns a slot to its initial state: ID -1, not tracked, and all four components of all 20
    /// joints zeroed.
    /// </summary>
    void clearSkeletonData(int index)
    {
        if (!this.firstInit)
        {
            return;
        }
        streamData.skeletonFrame.skeletonData[index].trackingID = -1;
        streamData.skeletonFrame.skeletonData[index].trackingState = ImiSkeletonTrackingState.NotTracked;
        for (int k = 0; k <20; k++)
        {
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[k].x = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[k].y = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[k].z = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[k].w = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositionTrackingState[k] = ImiSkeletonPositionTrackingState.NotTracked;
        }
    }

    /// <summary>
    /// Like SendCalorie below, forwards to the Java helper and does nothing if it is absent.
    /// </summary>
    public void SendPlayerInfo(bool exist)
    {
        if (skeletonTool != null)
        {
            skeletonTool.Call("SendPlayerInfo",exist);
        }
    }
    
    public void SendCalorie(int calorie)
    {
        if (skeletonTool != null)
        {
            skeletonTool.Call("SendCalorie",calorie);
        }
    }

    /// <summary>
    /// The Java helper returns JSON; a literal "[]" skips parsing, and a parse that yields null
    /// falls through. The result is never null: failures give a new empty list.
    /// </summary>
    public List<GameSearcher> GetSearcherList()
    {
        if (skeletonTool != null)
        {
            var json = skeletonTool.Call<string>("GetSearcherList");
            if (!json.Equals("[]"))
            {
                // LitJson fills GameSearcher by matching its public field names to the JSON keys.
                var list = LitJson.JsonMapper.ToObject<List<GameSearcher>>(json);
                if (list != null)
                {
                    return list;
                }
            }
        }

        return new List<GameSearcher>();
    }

    /// <summary>
    /// Set from the Java callback thread by onConnect and onDisconnect, ahead of the queued
    /// broadcasts.
    /// </summary>
    public bool isConnect;
    private bool testConnect=false;

    //骨骼服务的回调
    private class OnSkeletonDetectListener : AndroidJavaProxy
    {
        private static System.Action avb;
        private static System.Action avc;

        public OnSkeletonDetectListener() : base("com.vallanix.udp_provider.JXUDPGameProviderHelper$OnSkeletonDetectListener")
        {
        }
        
        /// <summary>
        /// Skeleton points and resolution reach this class by native polling in Update, not through
        /// these two callbacks.
        /// </summary>
        void onSkeletonDetect(AndroidJavaObject skeletonIbjs)
        {
        }
        
        void onResolution(int width, int height)
        {
        }
        
        /// <summary>
        /// Queues a clear of the server-crash state with ConnectErrorType.None and a connected
        /// broadcast, both sent on the next Update.
        /// </summary>
        void onConnect(AndroidJavaObject searcherObj)
        {
            EllerixDecive_KW.Instance.isConnect = true;
            
            string ip = searcherObj.Get<string>("gameSearcherIP");
            int port = searcherObj.Get<int>("gameSearcherPort");
            
            lock (EllerixDecive_KW.Instance.ConnectActList)
            {
                EllerixDecive_KW.Instance.ConnectActList.Add(() =>
                {
                    Messenger.Broadcast(MessageId.Device_ServerCrash.ToString(), false, ConnectErrorType.None);
                    Messenger.Broadcast(MessageId.Device_AppConnectState.ToString(), true);
                });
            }
            
            
        }
        
        /// <summary>
        /// Queues a disconnected broadcast for the next Update.
        /// </summary>
        void onDisconnect(AndroidJavaObject searcherObj)
        {
            EllerixDecive_KW.Instance.isConnect = false;
            
            string ip = searcherObj.Get<string>("gameSearcherIP");
            int port = searcherObj.Get<int>("gameSearcherPort");
            
            lock (EllerixDecive_KW.Instance.ConnectActList)
            {
                EllerixDecive_KW.Instance.ConnectActList.Add(() =>
                {
                    Messenger.Broadcast(MessageId.Device_AppConnectState.ToString(), false);
                });
            }
        }
        
        /// <summary>
        /// For the four launch and run error codes, relaunches first; the relaunch waits half a
        /// second, so the disconnect and server-crash broadcasts below go out before the new
        /// Launch. Every code is broadcast and logged.
        /// </summary>
        void onError(int code,string msg)
        {
            lock (EllerixDecive_KW.Instance.ConnectActList)
            {
                EllerixDecive_KW.Instance.ConnectActList.Add(() =>
                {
                    switch ((ConnectErrorType)code)
                    {
                        case ConnectErrorType.ERROR_RECEIVE_LAUNCH:
                        case ConnectErrorType.ERROR_PROCESS_LAUNCH: 
                        case ConnectErrorType.ERROR_RECEIVE_RUN:
                        case ConnectErrorType.ERROR_PROCESS_RUN:
                            EllerixDecive_KW.Instance.ReLaunch();
                            break;
                    }
                    
                    Messenger.Broadcast(MessageId.Device_AppConnectState.ToString(), false);
                    Messenger.Broadcast(MessageId.Device_ServerCrash.ToString(), true, (ConnectErrorType)code);
            
                    Debug.LogError("JX_Decive>>>>>>    OnSkeletonDetectListener__   onError_        type:"+((ConnectErrorType)code).ToString()+"           msg:"+msg);
                
                });
            }
        }
    }
}

/// <summary>
/// Shape of one entry in the Java helper's searcher JSON; the field names must match its keys for
/// mapping to fill them.
/// </summary>
public class GameSearcher
{
    public string gameSearcherIP;

    public int gameSearcherPort;
}
