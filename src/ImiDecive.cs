/*
 * Connects a native camera and pose plugin to the game's skeleton pipeline on Android. Launch gets
 * the activity and a Java camera controller, and OpenSkeleton starts preview with skeleton
 * detection. Each Update then reads the person count and a flat float buffer from the native
 * library, maps the joints into a shared StreamData and raises FrameDepthEvent with it. Width,
 * Height and Rotation push size changes into IMICustom.Ins and broadcast them through Messenger.
 * Separately, ShowCameraTexture hands a Unity texture to the plugin and drives its render callback
 * at the end of each frame.
 */
using DG.Tweening;
using HjSDK;
using HjStream;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MonoBehaviour device that is reached through the lazily created Instance singleton and holds one
/// reusable StreamData that every frame event gets.
/// </summary>
public class ImiDecive : DeviceBase
{
   /// <summary>
   /// Native render callback; it is passed to GL.IssuePluginEvent so the plugin can write into the
   /// camera texture on the render thread.
   /// </summary>
   [DllImport("JXCamera.jni")]
    private static extern System.IntPtr GetRenderEventFunc();

    /// <summary>
    /// Gives the plugin the native GPU handle of the texture it should draw camera frames into.
    /// </summary>
    [DllImport("JXCamera.jni")]
    public static extern void SetTextureFromUnity(System.IntPtr texture);

    [DllImport("JXCamera.jni")]
    public static extern int getWidth();

    [DllImport("JXCamera.jni")]
    public static extern int getHeight();

    /// <summary>
    /// Bound to the native "getOrientation" entry point; Update copies its value into Rotation
    /// every frame.
    /// </summary>
    [DllImport("JXCamera.jni", EntryPoint = "getOrientation")]
    public static extern int getRotation();

    /// <summary>
    /// Number of people found in the latest native result; Update treats zero or less as nobody
    /// present.
    /// </summary>
    [DllImport("JXCamera.jni")]
    public static extern int getSkeletonNum();

    /// <summary>
    /// Fills a caller-supplied float buffer. Update passes pointsArray[0] by ref, so the native
    /// side gets the start of that whole array and must not write past its 56 floats.
    /// </summary>
    [DllImport("JXCamera.jni")]
    public static extern void getData(ref float pData);

    /// <summary>
    /// Reused frame object, built once on the first active Update; each frame overwrites its slots
    /// in place instead of allocating.
    /// </summary>
    public StreamData streamData;

    /// <summary>
    /// Set once streamData is built; clearSkeletonData does nothing until then.
    /// </summary>
    public bool firstInit;

    /// <summary>
    /// One PoseKeyPoint per possible person, created on first use by getKeyPointsFromNative and
    /// refilled in place each frame.
    /// </summary>
    public List<PoseKeyPoint> keypoints;

    /// <summary>
    /// Raw native output: MAX_PERSON_NUM blocks of POINTSXY_NUM floats, 2 × 28 = 56 in all.
    /// </summary>
    public float[] pointsArray = new float[POINTSXY_NUM * MAX_PERSON_NUM];

    /// <summary>
    /// Fourteen joints with an x and a y each per person.
    /// </summary>
    public const int POINTSXY_NUM = 28;
    public const int MAX_PERSON_NUM = 2;

    public ImiDecive()
    {
    }

    private static ImiDecive instance = null;

    /// <summary>
    /// The first access creates a GameObject named "_ImiDecive" and adds this component to it.
    /// Later calls return that same component.
    /// </summary>
    public static ImiDecive Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject s_singleton = new GameObject("_ImiDecive");
                instance = s_singleton.AddComponent<ImiDecive>();
                Debug.Log("_ImiDecive is create");
                IsInstance = true;
            }
            return instance;
        }
    }

    public event Action<StreamData> FrameDepthEvent;

    /// <summary>
    /// The IMICustom.Ins widths are written and the broadcast goes out only when the value changes.
    /// SkeletonWidth is assigned on every set, even when the value is the same.
    /// </summary>
    public int Width
    {
        get { return width; }
        set
        {
            if (value != width)
            {
                width = value;
                IMICustom.Ins.ResolutionWidth = value;
                IMICustom.Ins.SkeletonWidth = value;
                Messenger.Broadcast<int>(MessageId.Device_CameraWidthChanged.ToString(), value);
            }
            SkeletonWidth = value;
        }
    }

    /// <summary>
    /// Same pattern as Width, except that only ResolutionHigh is written to IMICustom.Ins.
    /// SkeletonHeight is still refreshed on every set.
    /// </summary>
    public int Height
    {
        get { return height; }
        set
        {
            if (value != height)
            {
                height = value;
                IMICustom.Ins.ResolutionHigh = value;
                Messenger.Broadcast<int>(MessageId.Device_CameraHeightChanged.ToString(), value);
            }
            SkeletonHeight = height;
        }
    }

    /// <summary>
    /// Assigned every frame from getRotation but acts only on a change. For values 1 and 3 the
    /// frame is taken as turned a quarter, so IMICustom.Ins.SkeletonWidth gets the stored height
    /// instead of the width. For example, with a 640 × 480 skeleton image and rotation 1,
    /// SkeletonWidth becomes 480.
    /// </summary>
    public int Rotation
    {
        get { return rotation; }
        set
        {
            if (value != rotation)
            {
                rotation = value;
                IMICustom.Ins.rotation = value;

               // This compares the stored field, which was just set to value, so the branch
               // follows the new orientation.
               if (rotation == 1 || rotation == 3)
                {
                    IMICustom.Ins.SkeletonWidth = SkeletonHeight;

                }
                else
                {
                    IMICustom.Ins.SkeletonWidth = SkeletonWidth;
                }
                Messenger.Broadcast<int>(MessageId.Device_CameraRotationChanged.ToString(), value);
            }
        }
    }

    private int width;

    private int height;

    private int rotation;

    /// <summary>
    /// The Java-side handles below are filled by Launch. Methods that call cameraControllerObj
    /// without a null check need Launch to have run first.
    /// </summary>
    private AndroidJavaObject skeletonTool;

    public int missCount;

    public int skeletonNum;

    private AndroidJavaObject activityContext = null;

    private AndroidJavaObject cameraControllerObj = null;

    /// <summary>
    /// Handles kept so CloseCameraTexture can stop both the setup coroutine and the render loop it
    /// started.
    /// </summary>
    private Coroutine showCameraCor;

    private Coroutine cameraCor;

    /// <summary>
    /// The subscription comes first so that frames raised by Update reach IMIPlayerManager. The
    /// controller is built from Unity's current activity, and the model path is sent later, once
    /// GameManager has one.
    /// </summary>
    public override void Launch()
    {
        FrameDepthEvent += IMIPlayerManager.Instance.SetSkeletonFrame;
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // "currentActivity" is the static field of UnityPlayer that holds the running Android
            // activity, and it is needed to create the controller.
            activityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity"); ;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("com.vallanix.camera.JXCameraController"))
        {
            cameraControllerObj = jc.CallStatic<AndroidJavaObject>("Instance", activityContext);
        }

        StartCoroutine(SetModelPath());
    }

    /// <summary>
    /// Polls once per frame until GameManager.Ins.ModelPath is set, then forwards it to the
    /// controller. If Launch could not get a controller, nothing is sent.
    /// </summary>
    IEnumerator SetModelPath()
    {
        while (GameManager.Ins.ModelPath == null)
        {
            yield return null;
        }
        if (cameraControllerObj != null)
        {
            cameraControllerObj.Call("SetModelPath", GameManager.Ins.ModelPath);
        }
    }

    /// <summary>
    /// Closes the camera on the Java side and unhooks the player manager, which undoes both effects
    /// of Launch.
    /// </summary>
    public override void Stop()
    {
        if (cameraControllerObj != null)
        {
            cameraControllerObj.Call("CloseCamera");
        }

        if (IMIPlayerManager.Instance != null)
        {
            FrameDepthEvent -= IMIPlayerManager.Instance.SetSkeletonFrame;
        }
    }

    public override void CloseSkeleton()
    {
        GetCameraData(false);
    }

    /// <summary>
    /// Order matters here. Quality is set and preview started before the delayed callback begins
    /// polling for the skeleton size, which stays 0 until the controller reports a real value.
    /// </summary>
    public override void OpenSkeleton(Action finishAct)
    {
        SetCameraQuality(CameraQuality.Low);
        GetCameraData(true);
        this.initFinishAct = finishAct;
        StartCoroutine(DelayFinishAct());
    }

    /// <summary>
    /// Waits one second, then asks the controller for the skeleton size every frame until Width is
    /// non-zero. It then writes the unrotated SkeletonWidth to IMICustom and runs the stored
    /// callback once, clearing it so a second run cannot fire it again.
    /// </summary>
    IEnumerator DelayFinishAct()
    {
        yield return new WaitForSeconds(1);
        while (Width == 0)
        {
            Width = cameraControllerObj.Call<int>("GetSkeletonWidth");
            Height = cameraControllerObj.Call<int>("GetSkeletonHeight");
            yield return null;
        }
        IMICustom.Ins.SkeletonWidth = SkeletonWidth;
        Debug.Log("   IMICustom.Ins.SkeletonWidth :   " + SkeletonWidth);
        if (initFinishAct != null)
        {
            initFinishAct();
            initFinishAct = null;
        }
    }

    /// <summary>
    /// Only starts the setup coroutine. The texture appears once the controller reports a camera
    /// size.
    /// </summary>
    public override void ShowCameraTexture(UITexture showTex, TextureAspectMode mode = TextureAspectMode.WidthCtrlHeight)
    {
        showCameraCor = StartCoroutine(ShowCamera(showTex, mode));
    }

    public override void HideCameraTexture()
    {
        CloseCameraTexture();
    }

    /// <summary>
    /// Camera image size, as opposed to the skeleton size in Width and Height. Once known it is
    /// never reset, so later ShowCamera calls skip the polling.
    /// </summary>
    public int CameraWidth { get; private set; }

    public int CameraHeight { get; private set; }

    /// <summary>
    /// Polls every 0.1 s until both camera dimensions are non-zero, then makes a matching RGB24
    /// texture, fits the UI widget to the camera aspect ratio, passes the texture to the plugin and
    /// starts the render loop.
    /// </summary>
    IEnumerator ShowCamera(UITexture cameraTex, TextureAspectMode mode)
    {
        while (CameraWidth == 0 || CameraHeight == 0)
        {
            CameraWidth = cameraControllerObj.Call<int>("GetCameraWidth");
            CameraHeight = cameraControllerObj.Call<int>("GetCameraHeight");
            yield return new WaitForSeconds(0.1f);
        }

        Debug.Log("cameraWidth:" + CameraWidth + "   cameraHeight:" + CameraHeight);
        Texture2D tex = new Texture2D(CameraWidth, CameraHeight, TextureFormat.RGB24, false);
        tex.filterMode = FilterMode.Point;
        // Apply uploads the empty texture to the GPU before its native pointer is read a few lines
        // below.
        tex.Apply();

        // WidthCtrlHeight keeps the widget height and derives the width. For a 640 × 480 camera
        // and a height of 300, the ratio is 0.75, so the width becomes 300 / 0.75 = 400. The other
        // mode keeps the width: a width of 400 gives a height of 400 × 0.75 = 300.
        if (mode == TextureAspectMode.WidthCtrlHeight)
        {
            cameraTex.width = (int)(cameraTex.height / ((float)CameraHeight / CameraWidth));
        }
        else
        {
            cameraTex.height = (int)(cameraTex.width * ((float)CameraHeight / CameraWidth));
        }
        cameraTex.mainTexture = tex;
        cameraTex.flip = UIBasicSprite.Flip.Vertically;

        SetTextureFromUnity(tex.GetNativeTexturePtr());

        cameraCor = StartCoroutine(CallPluginAtEndOfFrames());
    }

    /// <summary>
    /// Stops whichever of the two coroutines is running and clears its handle. A repeat call does
    /// nothing, and the texture stays on the widget.
    /// </summary>
    public void CloseCameraTexture()
    {
        if (showCameraCor != null)
        {
            StopCoroutine(showCameraCor);
            showCameraCor = null;
        }
        if (cameraCor != null)
        {
            StopCoroutine(cameraCor);
            cameraCor = null;
        }
    }

    public void SetCameraQuality(CameraQuality quality)
    {
        cameraControllerObj.Call("SetCameraQuality", (int)quality);

    }

    /// <summary>
    /// true enables skeleton detection and starts preview. false also clears
    /// GlobalGameConfig.IsCalculateSkeleton, which makes Update return early. Enabling does not set
    /// that flag again here.
    /// </summary>
    public void GetCameraData(bool state)
    {
        if (state)
        {
            cameraControllerObj.Call("EnableSkeletonAbility");
            cameraControllerObj.Call("StartPreview");
        }
        else
        {
            GlobalGameConfig.IsCalculateSkeleton = false;
            cameraControllerObj.Call("DisableSkeletonAbility");
            cameraControllerObj.Call("StopPreview");
        }
    }

   /// <summary>
   /// Runs until CloseCameraTexture stops it. Each pass waits for the frame to finish, then issues
   /// plugin event ID 10 through the native render callback.
   /// </summary>
   IEnumerator CallPluginAtEndOfFrames()
   {
        while (true)
       {
            // Wait until all frame rendering is done
            yield return new WaitForEndOfFrame();
            GL.IssuePluginEvent(GetRenderEventFunc(), 10);
            yield return new WaitForEndOfFrame();
       }
    }

    /// <summary>
    /// Does nothing unless GlobalGameConfig.IsCalculateSkeleton is set. Otherwise it raises
    /// FrameDepthEvent once per frame, with cleared slots when nobody is found, or with mapped
    /// joints for each detected person.
    /// </summary>
    public  void Update()
    {
        if (!GlobalGameConfig.IsCalculateSkeleton)
        {
            return;
        }


        // The first active frame builds MAX_PERSON_NUM slots of 20 joints each. Every slot starts
        // untracked with trackingID -1, which the clearing logic below uses as the "empty" marker.
        if (!firstInit)
        {
            streamData = new StreamData();
            streamData.skeletonFrame = new ImiSkeletonFrame();
            streamData.skeletonFrame.skeletonData = new ImiSkeletonData[MAX_PERSON_NUM];

          

            for (int i = 0; i < MAX_PERSON_NUM; ++i)
            {
                streamData.skeletonFrame.skeletonData[i].skeletonPositions = new ImiVector4[20];
                streamData.skeletonFrame.skeletonData[i].trackingID = -1;
                streamData.skeletonFrame.skeletonData[i].trackingState = ImiSkeletonTrackingState.ImiSkeletonNotTracked;
                streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState = new ImiSkeletonPositionTrackingState[20];
                for (int j = 0; j < streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState.Length; ++j)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[j] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionNotTracked;

                }
            }

          

            firstInit = true;
        }

        // The count is read before the size and rotation updates, but it decides which branch runs
        // further down.
        skeletonNum = getSkeletonNum();

        // These calls fetch the skeleton size from the controller only while it is still unknown,
        // so the Java calls stop once both values are set.
        if (Width == 0 && cameraControllerObj != null)
        {
            Width = cameraControllerObj.Call<int>("GetSkeletonWidth");
        }
        if (Height == 0 && cameraControllerObj != null)
        {
            Height = cameraControllerObj.Call<int>("GetSkeletonHeight");
        }
        Rotation = getRotation();
        // All slots are cleared and the frame is still sent, so listeners see every person vanish
        // rather than keep a stale pose.
        if (skeletonNum<=0) //没有检测到骨骼时发送空数据
        {
            for (int i = 0; i < MAX_PERSON_NUM; ++i)
            {
               clearSkeletonData(i);
            }

            if (FrameDepthEvent != null)
            {
                FrameDepthEvent(streamData);
            }


        }
        else
        {
            missCount = 0;
            // Fills keypoints from the native buffer before any slot is written, so the loops
            // below read this frame's values.
            getKeyPointsFromNative(skeletonNum);
            //检测到少于2个人时，需要将另外的数据做清除
            for (int i = 0; i < MAX_PERSON_NUM; ++i)
            {
                // Clears only slots beyond the current count that still hold a person. With
                // skeletonNum 1, slot 1 is reset if it was tracked last frame and left alone if it
                // is already empty.
                if (i > skeletonNum - 1 && streamData.skeletonFrame.skeletonData[i].trackingID != -1)
                {
                    clearSkeletonData(i);
                }
            }

            for (int i = 0; i < skeletonNum; ++i)
            {
                // IDs run from 1 by slot order, so person i always gets ID i + 1 and -1 still
                // means empty.
                streamData.skeletonFrame.skeletonData[i].trackingID = i + 1;
                streamData.skeletonFrame.skeletonData[i].trackingState = ImiSkeletonTrackingState.ImiSkeletonTracked;
                PoseKeyPoint keypoint = keypoints[i];
                // Shared frame size copied from each keypoint in turn, so the last person's values
                // remain.
                streamData.width = keypoint.width;
                streamData.height = keypoint.height;
                //肩中点
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[2].x = (float)keypoint.shouler_center_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[2].y = (float)keypoint.shouler_center_y;
                if (keypoint.shouler_center_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[2] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //左手
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[4].x = (float)keypoint.shouler_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[4].y = (float)keypoint.shouler_left_y;
                if (keypoint.shouler_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[4] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[5].x = (float)keypoint.elbow_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[5].y = (float)keypoint.elbow_left_y;
                if (keypoint.elbow_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[5] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[6].x = (float)keypoint.wrist_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[6].y = (float)keypoint.wrist_left_y;
                if (keypoint.wrist_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[6] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                // Slot 7 gets the left wrist again, as no separate hand point is read from the
                // buffer.
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[7].x = (float)keypoint.wrist_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[7].y = (float)keypoint.wrist_left_y;
                if (keypoint.wrist_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[7] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //右手
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[8].x = (float)keypoint.shouler_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[8].y = (float)keypoint.shouler_right_y;
                if (keypoint.shouler_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[8] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[9].x = (float)keypoint.elbow_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[9].y = (float)keypoint.elbow_right_y;
                if (keypoint.elbow_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[9] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[10].x = (float)keypoint.wrist_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[10].y = (float)keypoint.wrist_right_y;
                if (keypoint.wrist_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[10] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                // Slot 11 gets the right wrist a second time, matching slot 7 on the left.
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[11].x = (float)keypoint.wrist_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[11].y = (float)keypoint.wrist_right_y;
                if (keypoint.wrist_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[11] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //头
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[3].x = (float)keypoint.head_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[3].y = (float)keypoint.head_y;
                if (keypoint.head_is_detect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[3] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //左腿
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[12].x = (float)keypoint.hip_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[12].y = (float)keypoint.hip_left_y;
                if (keypoint.hip_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[12] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[13].x = (float)keypoint.knee_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[13].y = (float)keypoint.knee_left_y;
                if (keypoint.knee_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[13] =ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[14].x = (float)keypoint.ankle_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[14].y = (float)keypoint.ankle_left_y;
                if (keypoint.ankle_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[14] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                // Slot 15 repeats the left ankle, because the buffer has no foot point.
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[15].x = (float)keypoint.ankle_left_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[15].y = (float)keypoint.ankle_left_y;
                if (keypoint.ankle_left_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[15] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //右腿
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[16].x = (float)keypoint.hip_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[16].y = (float)keypoint.hip_right_y;
                if (keypoint.hip_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[16] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[17].x = (float)keypoint.knee_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[17].y = (float)keypoint.knee_right_y;
                if (keypoint.knee_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[17] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[18].x = (float)keypoint.ankle_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[18].y = (float)keypoint.ankle_right_y;
                if (keypoint.ankle_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[18] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                // Slot 19 repeats the right ankle, as slot 15 does on the left.
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[19].x = (float)keypoint.ankle_right_x;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[19].y = (float)keypoint.ankle_right_y;
                if (keypoint.ankle_right_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[19] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //计算髋部中心 为左右髋部中点形成的骨骼点
                float centerX = (keypoint.hip_left_x + keypoint.hip_right_x) / 2.0f;
                float centerY = (keypoint.hip_left_y + keypoint.hip_right_y) / 2.0f;
                bool isdetect = keypoint.hip_left_isdetect && keypoint.hip_right_isdetect;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[0].x = (float)centerX;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[0].y = (float)centerY;
                if (isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[0] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
                //计算脊柱 脊柱为髋部高度中点 和肩部高度中点的中点构成的骨骼点
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].x = (float)(keypoint.shouler_center_x + centerX) / 2.0f;
                streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].y = (float)(keypoint.shouler_center_y + centerY) / 2.0f;
                if (isdetect && keypoint.shouler_center_isdetect)
                {
                    streamData.skeletonFrame.skeletonData[i].skeletonPositionTrackingState[1] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionTracked;
                }
            
                // Body position follows the spine x only. y is fixed at 0 and depth at a constant
                // 1.6 rather than a measured value.
                streamData.skeletonFrame.skeletonData[i].position.x = streamData.skeletonFrame.skeletonData[i].skeletonPositions[1].x;
                streamData.skeletonFrame.skeletonData[i].position.y =  0;

                streamData.skeletonFrame.skeletonData[i].position.z = 1.6f;

            }
            if (FrameDepthEvent != null)
            {
                FrameDepthEvent(streamData);
            }

        }

    }

    /// <summary>
    /// Reads the native buffer and unpacks each detected person's 14 x,y pairs into keypoints.
    /// Fields are set on list elements in place, which compiles only because PoseKeyPoint is a
    /// reference type.
    /// </summary>
    public  void getKeyPointsFromNative(int skeletonNum) {

        if (skeletonNum > 0)
        {
            // The list is sized once to MAX_PERSON_NUM, and entries are reused every frame after
            // that.
            if (keypoints == null)
            {
                keypoints = new List<PoseKeyPoint>();
                for (int j = 0; j < MAX_PERSON_NUM; ++j)
                {
                    keypoints.Add(new PoseKeyPoint());
                }
            }
            getData(ref pointsArray[0]);

            // Person i's block starts at i × 28. The second person's head x is at index 28 and its
            // right ankle y at index 55. Pairs run head, shoulder center, then left shoulder,
            // elbow and wrist, then the right arm, then left hip, knee and ankle, then the right
            // leg.
            for (int i = 0; i < skeletonNum; ++i)
            {
                keypoints[i].head_x = pointsArray[i * POINTSXY_NUM];
                keypoints[i].head_y = pointsArray[i * POINTSXY_NUM + 1];
                // Every joint is marked detected with no per-joint check, so Update marks every
                // mapped slot Tracked for each person read.
                keypoints[i].head_is_detect = true;

                keypoints[i].shouler_center_x = pointsArray[i * POINTSXY_NUM + 2];
                keypoints[i].shouler_center_y = pointsArray[i * POINTSXY_NUM + 3];
                keypoints[i].shouler_center_isdetect = true;

                keypoints[i].shouler_left_x = pointsArray[i * POINTSXY_NUM + 4];
                keypoints[i].shouler_left_y = pointsArray[i * POINTSXY_NUM + 5];
                keypoints[i].shouler_left_isdetect = true;

                keypoints[i].elbow_left_x = pointsArray[i * POINTSXY_NUM + 6];
                keypoints[i].elbow_left_y = pointsArray[i * POINTSXY_NUM + 7];
                keypoints[i].elbow_left_isdetect = true;

                keypoints[i].wrist_left_x = pointsArray[i * POINTSXY_NUM + 8];
                keypoints[i].wrist_left_y = pointsArray[i * POINTSXY_NUM + 9];
                keypoints[i].wrist_left_isdetect = true;

                keypoints[i].shouler_right_x = pointsArray[i * POINTSXY_NUM + 10];
                keypoints[i].shouler_right_y = pointsArray[i * POINTSXY_NUM + 11];
                keypoints[i].shouler_right_isdetect = true;

                keypoints[i].elbow_right_x = pointsArray[i * POINTSXY_NUM + 12];
                keypoints[i].elbow_right_y = pointsArray[i * POINTSXY_NUM + 13];
                keypoints[i].elbow_right_isdetect = true;

                keypoints[i].wrist_right_x = pointsArray[i * POINTSXY_NUM + 14];
                keypoints[i].wrist_right_y = pointsArray[i * POINTSXY_NUM + 15];
                keypoints[i].wrist_right_isdetect = true;

                keypoints[i].hip_left_x = pointsArray[i * POINTSXY_NUM + 16];
                keypoints[i].hip_left_y = pointsArray[i * POINTSXY_NUM + 17];
                keypoints[i].hip_left_isdetect = true;

                keypoints[i].knee_left_x = pointsArray[i * POINTSXY_NUM + 18];
                keypoints[i].knee_left_y = pointsArray[i * POINTSXY_NUM + 19];
                keypoints[i].knee_left_isdetect = true;


                keypoints[i].ankle_left_x = pointsArray[i * POINTSXY_NUM + 20];
                keypoints[i].ankle_left_y = pointsArray[i * POINTSXY_NUM + 21];
                keypoints[i].ankle_left_isdetect = true;


                keypoints[i].hip_right_x = pointsArray[i * POINTSXY_NUM + 22];
                keypoints[i].hip_right_y = pointsArray[i * POINTSXY_NUM + 23];
                keypoints[i].hip_right_isdetect = true;

                keypoints[i].knee_right_x = pointsArray[i * POINTSXY_NUM + 24];
                keypoints[i].knee_right_y = pointsArray[i * POINTSXY_NUM + 25];
                keypoints[i].knee_right_isdetect = true;

                keypoints[i].ankle_right_x = pointsArray[i * POINTSXY_NUM + 26];
                keypoints[i].ankle_right_y = pointsArray[i * POINTSXY_NUM + 27];
                keypoints[i].ankle_right_isdetect = true;
            }
        }
    }

    /// <summary>
    /// Returns slot index to its untracked state: ID -1, zeroed x, y, z and w on all 20 joints, and
    /// every joint NotTracked. The body position field is not reset. Before the first active Update
    /// there are no slots, so the call returns at once.
    /// </summary>
    private void clearSkeletonData(int index)
    {
        if (!firstInit) { return; }
        streamData.skeletonFrame.skeletonData[index].trackingID = -1;
        streamData.skeletonFrame.skeletonData[index].trackingState = ImiSkeletonTrackingState.ImiSkeletonNotTracked;
        for (int j = 0; j < 20; ++j)
        {
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[j].x = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[j].y = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[j].z = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositions[j].w = 0;
            streamData.skeletonFrame.skeletonData[index].skeletonPositionTrackingState[j] = ImiSkeletonPositionTrackingState.ImiSkeletonPositionNotTracked;

        }
    }
}
