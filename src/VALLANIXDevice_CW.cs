/*
 * Connects an Android skeleton-tracking plugin to the HjStream skeleton format. Launch runs
 * InitSDK, which allocates a two-slot skeleton buffer and asks for camera permission. It then
 * starts the Java SkeletonTool through the current activity, subscribes
 * IMIPlayerManager.SetSkeletonFrame to the frame event, and leaves DelaySetPreview to read the
 * preview size back. While GlobalGameConfig.IsCalculateSkeleton is set, each Update reads
 * keypoints 0 to 13 of up to two bodies from the native library, writes them into the 20-joint
 * slots and raises the event with the shared StreamData. Stop unsubscribes and stops the plugin
 * only after a successful start.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Runtime.InteropServices;
using HjStream;

public class VALLANIXDevice_CW : DeviceBase
{

    /// <summary>
    /// The number of skeleton slots. Every slot loop uses it, and Update fills at most this many
    /// bodies even when the native side reports more.
    /// </summary>
    private const int MAX_PERSON_NUM = 2;

    private static VALLANIXDevice_CW instance = null;

    /// <summary>
    /// The current Android activity, passed to every SkeletonTool call.
    /// </summary>
    private AndroidJavaObject _activity;
    /// <summary>
    /// Stays null until InitSDK gets past the permission check, which is why Stop and ShowCamera
    /// test it first.
    /// </summary>
    private AndroidJavaObject _skeletonTool;

    //获取关节点(安卓的)
    [DllImport("SkeletonTool-lib", EntryPoint = "getSkeletalPoint")]
    private static extern void getSkeletalPoint(ref humanAction humanAction);
    /// <summary>
    /// The native getSkeletalPoint call overwrites this in place on each Update; only the entries
    /// of bodys below bodyCount are read.
    /// </summary>
    private humanAction _humanAction;

    //骨骼帧数据
    private StreamData _streamData;
    /// <summary>
    /// Becomes true once InitSDK has started the tool and subscribed the event. Stop acts only
    /// while it is true, so a repeated Stop, or a Stop after permission was refused, does nothing.
    /// </summary>
    private bool isStartCamera = false;

    /// <summary>
    /// On first access, creates a new GameObject with this component and sets
    /// DeviceBase.IsInstance; Awake then keeps that object across scene loads. Every later access
    /// returns the same component.
    /// </summary>
    public static VALLANIXDevice_CW Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gO = new GameObject("_VALLANIXDevice_CW");
                instance = gO.AddComponent<VALLANIXDevice_CW>();

                Debug.Log("Device_CW is create");

                DeviceBase.IsInstance = true;
            }

            return instance;
        }
    }

    /// <summary>
    /// Delivers the shared _streamData to its subscribers once per Update. InitSDK adds
    /// IMIPlayerManager.SetSkeletonFrame and Stop removes it.
    /// </summary>
    private event Action<StreamData> _frameDepthEvent;

    void Awake()
    {
        // Keeps the device object, and with it the running plugin handle and skeleton buffers,
        // alive across scene changes.
        DontDestroyOnLoad(gameObject);
    }

    public override void Launch()
    {
        // Start-up is asynchronous: Launch returns before permission is granted or the tool is
        // started.
        StartCoroutine(InitSDK());
    }

    public override void Stop()
    {
        if (isStartCamera)
        {
            isStartCamera = false;
            if (IMIPlayerManager.Instance != null)
            {
                // Unsubscribing here means the player manager gets no further frames once the
                // plugin is stopped.
                _frameDepthEvent -= IMIPlayerManager.Instance.SetSkeletonFrame;
            }
            if (_skeletonTool != null)
            {
                _skeletonTool.Call("Stop", _activity);
            }
        }
    }

    public override void OpenSkeleton(Action finishAct)
    {
        // initFinishAct is an inherited field, and storing the callback there lets DelayFinishAct
        // run it. If this is called twice within a second, the second callback replaces the first.
        // The first coroutine then runs and clears it, and the second coroutine finds null.
        initFinishAct = finishAct;
        StartCoroutine(DelayFinishAct());
    }

    private System.Collections.IEnumerator DelayFinishAct()
    {
        // Runs the callback one second later and then clears it, so each stored callback runs at
        // most once.
        yield return new WaitForSeconds(1.0f);
        if (initFinishAct != null)
        {
            initFinishAct();
            initFinishAct = null;
        }
    }
    public override void CloseSkeleton()
    {
    }


    public override void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {
        // Forwards to ShowCamera(true).
        ShowCamera(true);
    }

    public override void HideCameraTexture()
    {
        ShowCamera(false);
    }

    private IEnumerator InitSDK()
    {
        // The buffers are allocated before permission is requested, so Update has slots to write
        // into even if permission is refused and the tool never starts.
        initSkeletonData();
        // Waits until the user answers the camera permission prompt. On refusal, the coroutine
        // ends with the tool unstarted and isStartCamera still false.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield break;
        }
        yield return null;

        WebCamDevice[] devices = WebCamTexture.devices;

        // Takes the standard Unity route to the running Android activity.
        AndroidJavaClass classUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");      //获取UnityPlayer对象
        if (classUnityPlayer != null)
        {
            _activity = classUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");                      //获取当前activity
        }

        AndroidJavaClass classSkeletonTool = new AndroidJavaClass("com.vallanix.skeleton.SkeletonTool");       //获取Tool对象
        if (classSkeletonTool != null)
        {
            // The Java class's static Instance method returns the tool object that every later
            // call goes through.
            _skeletonTool = classSkeletonTool.CallStatic<AndroidJavaObject>("Instance");
        }

        // Starts the tool with the same four numbers that ShowCamera(false) later sends to the
        // tool's Update.
        _skeletonTool.Call("Start", _activity, 960, 0, 1, 1);

        if (IMIPlayerManager.Instance != null)
        {
            // From now on, each Update hands the filled frame to the player manager.
            _frameDepthEvent += IMIPlayerManager.Instance.SetSkeletonFrame;
        }
        isStartCamera = true;
        // The preview size is read in a separate coroutine so that InitSDK can finish without
        // waiting for it.
        StartCoroutine(DelaySetPreview());
        
    }

    System.Collections.IEnumerator DelaySetPreview()
    {
        // Waits two seconds after Start before asking for the best preview size, then one more
        // second before reading the size back.
        yield return new WaitForSeconds(2);
        _skeletonTool.Call("SetBestPreviewSize", _activity);

        yield return new WaitForSeconds(1);
        string previewSizeStr = _skeletonTool.Call<string>("GetCurrentPreviewSize", _activity);
        // Polls once per frame until the tool reports a non-empty size. If it never does, this
        // coroutine keeps running and never reaches the width assignment.
        while (string.IsNullOrEmpty(previewSizeStr))
        {
            yield return null;
            previewSizeStr = _skeletonTool.Call<string>("GetCurrentPreviewSize", _activity);
        }
        if (!string.IsNullOrEmpty(previewSizeStr))
        {
            // Expects the width and height joined by 'x': "640x480" gives 640 and 480. A part that
            // fails to parse stays 0.
            string[] previewStr = previewSizeStr.Split('x');
            int skeletonW = 0;
            int skeletonH = 0;
            Int32.TryParse(previewStr[0], out skeletonW);
            Int32.TryParse(previewStr[1], out skeletonH);
            SkeletonWidth = skeletonW;
            SkeletonHeight = skeletonH;

            Debug.Log("Device_CW     skeletonWidth:" + skeletonW + "   skeletonHeight:" + skeletonH);
        }
        // Copies the width to IMICustom so that code using that singleton sees the same value as
        // SkeletonWidth here.
        IMICustom.Ins.SkeletonWidth = SkeletonWidth;

        Debug.Log("Device_CW     IMICustom.Ins.SkeletonWidth:" + SkeletonWidth);
    }

    /// <summary>
    /// 摄像头显示控制
    /// </summary>
    /// <param name="state"></param>
    public void ShowCamera(bool state)
    {
        // Both branches send four fixed numbers to the tool's Update. Showing sends one fixed set,
        // and hiding sends the set InitSDK started with. Nothing happens before InitSDK has
        // obtained the tool.
        if (state)
        {
            if (_skeletonTool != null)
            {
                _skeletonTool.Call("Update", _activity, 1541, 29, 350, 262);
            }
        }
        else
        {
            if (_skeletonTool != null)
            {
                _skeletonTool.Call("Update", _activity, 960, 0, 1, 1);
            }
        }
    }

    private void Update()
    {
        // With skeleton calculation switched off, the whole frame is skipped: there is no native
        // read and no event, so listeners keep the last data they received.
        if (!GlobalGameConfig.IsCalculateSkeleton) return;
        getSkeletalPoint(ref _humanAction);

        // When no body is detected, both slots are reset, so listeners see trackingID -1 and
        // NOT_TRACKED.
        if (_humanAction.bodyCount <= 0)
        {
            for (int i = 0; i < MAX_PERSON_NUM; i++)
            {
                clearSkeletonData(i);
            }
        }
        else
        {
            for (int i = 0; i < MAX_PERSON_NUM; i++)
            {
                // Clears only the slots beyond the detected count that still hold a tracked body.
                // With bodyCount 1, slot 1 is cleared only if its trackingID is not already -1.
                if (i > _humanAction.bodyCount - 1 && _streamData.skeletonFrame.skeletonData[i].trackingID != -1)
                {
                    clearSkeletonData(i);
                }
            }
            // Bounded by both bodyCount and MAX_PERSON_NUM, so a count of 3 fills slots 0 and 1
            // and ignores the third body.
            for (int i = 0; i < _humanAction.bodyCount && i < MAX_PERSON_NUM; i++)
            {
                // IDs are the slot index plus one (1 or 2), so they follow the order in which
                // getSkeletalPoint returns the bodies.
                _streamData.skeletonFrame.skeletonData[i].trackingID = i + 1;
                _streamData.skeletonFrame.skeletonData[i].trackingState = ImiSkeletonTrackingState.IMI_SKELETON_TRACKED;

                // Each keypoint is copied to a joint by a fixed table. Keypoints 0 to 13 go, in
                // order, to joints 3, 2, 4, 8, 5, 9, 6, 10, 12, 16, 13, 17, 14 and 18. Only x and
                // y are written, and a joint is TRACKED exactly when its keypoint is visible.
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[3].x = _humanAction.bodys[i].keyPoints[0].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[3].y = _humanAction.bodys[i].keyPoints[0].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[3] = _humanAction.bodys[i].keyPoints[0].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[2].x = _humanAction.bodys[i].keyPoints[1].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[2].y = _humanAction.bodys[i].keyPoints[1].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[2] = _humanAction.bodys[i].keyPoints[1].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[4].x = _humanAction.bodys[i].keyPoints[2].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[4].y = _humanAction.bodys[i].keyPoints[2].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[4] = _humanAction.bodys[i].keyPoints[2].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[8].x = _humanAction.bodys[i].keyPoints[3].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[8].y = _humanAction.bodys[i].keyPoints[3].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[8] = _humanAction.bodys[i].keyPoints[3].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[5].x = _humanAction.bodys[i].keyPoints[4].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[5].y = _humanAction.bodys[i].keyPoints[4].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[5] = _humanAction.bodys[i].keyPoints[4].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[9].x = _humanAction.bodys[i].keyPoints[5].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[9].y = _humanAction.bodys[i].keyPoints[5].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[9] = _humanAction.bodys[i].keyPoints[5].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[6].x = _humanAction.bodys[i].keyPoints[6].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[6].y = _humanAction.bodys[i].keyPoints[6].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[6] = _humanAction.bodys[i].keyPoints[6].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[10].x = _humanAction.bodys[i].keyPoints[7].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[10].y = _humanAction.bodys[i].keyPoints[7].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[10] = _humanAction.bodys[i].keyPoints[7].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[12].x = _humanAction.bodys[i].keyPoints[8].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[12].y = _humanAction.bodys[i].keyPoints[8].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[12] = _humanAction.bodys[i].keyPoints[8].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[16].x = _humanAction.bodys[i].keyPoints[9].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[16].y = _humanAction.bodys[i].keyPoints[9].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[16] = _humanAction.bodys[i].keyPoints[9].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[13].x = _humanAction.bodys[i].keyPoints[10].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[13].y = _humanAction.bodys[i].keyPoints[10].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[13] = _humanAction.bodys[i].keyPoints[10].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[17].x = _humanAction.bodys[i].keyPoints[11].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[17].y = _humanAction.bodys[i].keyPoints[11].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[17] = _humanAction.bodys[i].keyPoints[11].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[14].x = _humanAction.bodys[i].keyPoints[12].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[14].y = _humanAction.bodys[i].keyPoints[12].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[14] = _humanAction.bodys[i].keyPoints[12].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[18].x = _humanAction.bodys[i].keyPoints[13].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[18].y = _humanAction.bodys[i].keyPoints[13].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[18] = _humanAction.bodys[i].keyPoints[13].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                // Joints 7, 11, 15 and 19 have no keypoint of their own. They reuse keypoints 6,
                // 7, 12 and 13, so each matches joint 6, 10, 14 or 18 in position and state.
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[7].x = _humanAction.bodys[i].keyPoints[6].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[7].y = _humanAction.bodys[i].keyPoints[6].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[7] = _humanAction.bodys[i].keyPoints[6].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[11].x = _humanAction.bodys[i].keyPoints[7].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[11].y = _humanAction.bodys[i].keyPoints[7].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[11] = _humanAction.bodys[i].keyPoints[7].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[15].x = _humanAction.bodys[i].keyPoints[12].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[15].y = _humanAction.bodys[i].keyPoints[12].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[15] = _humanAction.bodys[i].keyPoints[12].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[19].x = _humanAction.bodys[i].keyPoints[13].x;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[19].y = _humanAction.bodys[i].keyPoints[13].y;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[19] = _humanAction.bodys[i].keyPoints[13].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                // Joint 0 is the midpoint of keypoints 8 and 9: x values of 0.4 and 0.6 give 0.5.
                // It counts as tracked only when both keypoints are visible.
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[0].x = (_humanAction.bodys[i].keyPoints[8].x + _humanAction.bodys[i].keyPoints[9].x) / 2f;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[0].y = (_humanAction.bodys[i].keyPoints[8].y + _humanAction.bodys[i].keyPoints[9].y) / 2f;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[0] = _humanAction.bodys[i].keyPoints[8].isVisible && _humanAction.bodys[i].keyPoints[9].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                // Joint 1 lies halfway between joint 0 and keypoint 1: a midpoint y of 0.5 and a
                // keypoint 1 y of 0.3 give 0.4. All three keypoints must be visible for it to
                // count as tracked.
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].x = ((_humanAction.bodys[i].keyPoints[8].x + _humanAction.bodys[i].keyPoints[9].x) / 2f + _humanAction.bodys[i].keyPoints[1].x) / 2f;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].y = ((_humanAction.bodys[i].keyPoints[8].y + _humanAction.bodys[i].keyPoints[9].y) / 2f + _humanAction.bodys[i].keyPoints[1].y) / 2f;
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[1] = _humanAction.bodys[i].keyPoints[8].isVisible && _humanAction.bodys[i].keyPoints[9].isVisible && _humanAction.bodys[i].keyPoints[1].isVisible ? ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_TRACKED : ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;

                // The body position takes only joint 1's x. Its y is fixed at 0 and its z at 1.6
                // on every frame, so nothing in it comes from measured depth.
                _streamData.skeletonFrame.skeletonData[i].position.x = _streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].x;
                _streamData.skeletonFrame.skeletonData[i].position.y = 0;
                _streamData.skeletonFrame.skeletonData[i].position.z = 1.6f;
            }
        }

        // Raised on every enabled frame, even when no body is found, so subscribers also receive
        // the cleared slots. The same arrays are rewritten each frame, so a listener that holds on
        // to them sees the next frame's values.
        if (_frameDepthEvent != null)
        {
            _frameDepthEvent(_streamData);
        }
    }

    //处理数据
    /// <summary>
    /// 初始化
    /// </summary>
    private void initSkeletonData()
    {
        // Builds two slots of 20 joints each. trackingID -1 marks an empty slot, which is what
        // Update checks before clearing, and every joint starts NOT_TRACKED. Each Launch calls
        // this again and replaces the arrays.
        _streamData = new StreamData();
        _streamData.skeletonFrame = new ImiSkeletonFrame();
        _streamData.skeletonFrame.skeletonData = new ImiSkeletonData[MAX_PERSON_NUM];
        for (int i = 0; i < MAX_PERSON_NUM; i++)
        {
            _streamData.skeletonFrame.skeletonData[i].skeletonPositions = new ImiVector4[20];
            _streamData.skeletonFrame.skeletonData[i].trackingID = -1;
            _streamData.skeletonFrame.skeletonData[i].trackingState = ImiSkeletonTrackingState.IMI_SKELETON_NOT_TRACKED;
            _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState = new ImiSkeletonPositionTrackingState[20];
            for (int j = 0; j < _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState.Length; j++)
            {
                _streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[j] = ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;
            }
        }
    }

    /// <summary>
    /// 清除一个人对应的数据
    /// </summary>
    /// <param name="index"></param>
    private void clearSkeletonData(int index)
    {
        // Returns one slot to the empty state: ID -1, NOT_TRACKED, and all four components of
        // every joint set to zero. The index must be below MAX_PERSON_NUM and initSkeletonData
        // must already have run, because the arrays are indexed directly.
        _streamData.skeletonFrame.skeletonData[index].trackingID = -1;
        _streamData.skeletonFrame.skeletonData[index].trackingState = ImiSkeletonTrackingState.IMI_SKELETON_NOT_TRACKED;
        // The count of 20 matches the array size that initSkeletonData allocates.
        for (int i = 0; i < 20; i++)
        {
            _streamData.skeletonFrame.skeletonData[index].skeletonPositions[i].x = 0;
            _streamData.skeletonFrame.skeletonData[index].skeletonPositions[i].y = 0;
            _streamData.skeletonFrame.skeletonData[index].skeletonPositions[i].z = 0;
            _streamData.skeletonFrame.skeletonData[index].skeletonPositions[i].w = 0;
            _streamData.skeletonFrame.skeletonData[index].skeletonPositionTrackingState[i] = ImiSkeletonPositionTrackingState.IMI_SKELETON_POSITION_NOT_TRACKED;
        }
    }
}
