/*
 * Self-creating camera source that opens either a Unity WebCamTexture or a NatCam device,
 * depending on GlobalGameConfig, and feeds each frame to SkeletonTools.DetectSkeleton from Update.
 * InitCamera sets the quality and runs StartCamera, which continues only for TvCamera devices with
 * webcam permission. The chosen init path records the real frame size, decides mirroring, sets the
 * skeleton size and, when DeviceController asks for data handling, starts a worker thread that
 * downsamples frames by 2 or 4. The main thread and the worker share frame buffers under two
 * ReaderWriterLockSlim locks. SetShowCameraTex binds the preview to a UITexture, and StopCamera,
 * Stop, PauseWebCam and RestartWebCam control the device's lifetime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using NatCamU.Core;
using UnityEngine;


public class WebCamPlayer : MonoBehaviour
{

    /// <summary>
    /// Only the Unity-camera path assigns this field; StopCamera sets it back to null.
    /// </summary>
    private WebCamTexture webCamTex;

    static WebCamPlayer instance;
    public static bool IsInstance { get; private set; }

    public static WebCamPlayer Instance
    {
        get
        {
            
            // Unity's overloaded == also treats a destroyed component as null, so a new
            // "_WebCamPlayer" object is created after the old one is destroyed.
            if (instance == null)
            {
                GameObject obj = new GameObject("_WebCamPlayer");
                instance = obj.AddComponent<WebCamPlayer>();
                Debug.Log("_WebCamPlayer is create");
                IsInstance = true;
            }

            return instance;
        }
    }

    private bool isFrontCamera;
    public bool IsFrontCamera => isFrontCamera;

    /// <summary>
    /// Copied from DeviceController in UnityCamInit. When true, frames are downsampled on the
    /// worker thread and both locks are used; when false, the main thread copies full frames and
    /// takes no locks.
    /// </summary>
    bool needHandleData;

    [SerializeField] private int CameraTextureWidth = 640; //期望摄像头的带宽（宽度）

    [SerializeField] private int CameraTextureHeight = 480;//期望摄像头的长度（高度）

    //旋转的角度
    int webCamRotation = 2;

    /// <summary>
    /// Divisor applied to both frame dimensions; it stays 1 until a handling path sets it to 2 or
    /// 4.
    /// </summary>
    private int camResolutionScale = 1;

    bool needMirror;
    /// <summary>
    /// The setter also pushes the value into SkeletonTools, so skeleton detection and the preview
    /// flip in SetShowCameraTex follow the same setting.
    /// </summary>
    public bool NeedMirror
    {
        get { return needMirror; }
        set
        {
            needMirror = value;
            SkeletonTools.Ins.NeedMirror = value;
        }
    }

    void Awake()
    {
        // Keeps the camera object alive across scene loads, so there is a single instance for the
        // whole session.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The NatCam path pauses here, and RestartWebCam resumes it.
    /// </summary>
    public void PauseWebCam()
    {
        if (isUseUnityCam)
        {
            if (webCamTex!=null)
            {
                webCamTex.Stop();
            }
        }
        else
        {
            // The NatCam pause applies to whichever device NatCamInit selected.
            NatCam.Pause();
        }
    }

    public void RestartWebCam()
    {
        if (isUseUnityCam)
        {
            if (webCamTex != null)
            {
                
                webCamTex.Play();
            }
        }
        else if (NatCam.Camera && !NatCam.IsPlaying)
        {
            // NatCam is resumed only when a device has been selected and is not already playing.
            NatCam.Play();
        }
    }

    public void StopCamera()
    {
        Debug.Log("webCamPlayer_   onDestroy");
        // The pending init coroutine is cancelled first so that StartCamera cannot continue
        // opening the device after the stop.
        if (initCor!=null)
        {
            StopCoroutine(initCor);
            initCor = null;
        }
        if (isUseUnityCam)
        {
            if (webCamTex != null)
            {
                webCamTex.Stop();
            }

            // Because the reference is dropped, RestartWebCam's null check then skips Play, and
            // the camera can only be reopened by running InitCamera again.
            webCamTex = null;
        }
        else
        {
            try
            {
                Debug.Log(" NatCam.IsPlaying: " + NatCam.IsPlaying);
                // NatCam is released only when a device is selected and playing, and an
                // AndroidJavaException is logged and swallowed so the caller's quit sequence
                // carries on.
                if (NatCam.Camera && NatCam.IsPlaying)
                {
                    NatCam.Release();
                }
            }
            catch (AndroidJavaException e)
            {
                Debug.LogException(e);
            }
            
            
        }
    }
    

    public void Stop()//当应用结束时关闭界面时调用以销毁资源
    {
        // Only joins the worker and disposes the locks when data handling was enabled.
        if (needHandleData)
            ReleaseThread();
    }
    
    /// <summary>
    /// Coroutine started by InitCamera. It returns early unless the device type is TvCamera and
    /// webcam permission is granted, then branches on the camera backend.
    /// </summary>
    IEnumerator StartCamera()//用于启动摄像头
    {

        
        if (GameManager.Ins.CurDeviceType != DeviceType.TvCamera)
        {
            yield break;
        }

        // Waits for the permission request to finish, then checks the result; on refusal the
        // camera is never opened.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield break;
        }

        // This flag is fixed here, and every later branch reads it: pause, restart, stop, Update
        // and texture binding.
        isUseUnityCam = GlobalGameConfig.Ins.IsUseUnityCam;
        if (isUseUnityCam)
        {
            // UnityCamInit runs as a separate coroutine, so StartCamera and the InitCamera that
            // awaits it finish before the texture reports its real size. The NatCam path likewise
            // finishes sizing later, in OnStart.
            StartCoroutine(UnityCamInit());
        }
        else
        {
            NatCamInit();
        }
    }
    bool isUseUnityCam;
    IEnumerator UnityCamInit()
    {
        

        WebCamDevice[] webCamDevices = WebCamTexture.devices;

        needHandleData = DeviceController.Instance.NeedHandleData;
        // Without a detected USB camera, the last front-facing device in the list wins because the
        // loop has no break. For example, with [front A, rear B, front C], C is used, and with no
        // front device a texture with a null device name is built instead. With a detected camera,
        // the first front device is chosen, otherwise the first rear one.
        if (!USBCameraDetecter.Instance.IsDetectedCamera)
        {
            if (webCamDevices.Length>0)
            {
                try
                {
                    // A non-zero configured size replaces the serialized request of 640x480.
                    if (GlobalGameConfig.Ins.CameraTexSize != Vector2.zero)
                    {
                        CameraTextureWidth = GlobalGameConfig.Ins.CameraTexSize.x;
                        CameraTextureHeight = GlobalGameConfig.Ins.CameraTexSize.y;
                    }
                    //尝试设置长宽，及摄像头帧率
                    for (int i = 0; i < webCamDevices.Length; i++)
                    {
                        if (webCamDevices[i].isFrontFacing)//获取摄像头索引
                        {
                                webCamTex = new WebCamTexture(webCamDevices[i].name, CameraTextureWidth,
                                    CameraTextureHeight, 30);//连接摄像头
                        }
                    }

                    // The front-camera flag comes from whether the loop above built a texture.
                    isFrontCamera = webCamTex != null; //前录像头获取
                    if (!isFrontCamera)
                    {
                        webCamTex = new WebCamTexture(null, CameraTextureWidth, CameraTextureHeight, 30);
                    }



                    isGetCamera = webCamTex != null;

                    Debug.Log("WebCamPlayer_  InitWebCam    无索引:  isGetCamera" + isGetCamera);
                }
                catch (AndroidJavaException)
                {
                    Debug.Log("启动摄像头失败");
                    yield break;//启动摄像头失败
                }
                
            }
            else
            {
                yield break;//启动摄像头失败
            }
            
        }
        else
        {
            if (GlobalGameConfig.Ins.CameraTexSize != Vector2.zero)
            {
                CameraTextureWidth = GlobalGameConfig.Ins.CameraTexSize.x;
                CameraTextureHeight = GlobalGameConfig.Ins.CameraTexSize.y;
            }
            List<WebCamDevice> frontCams = new List<WebCamDevice>();
            List<WebCamDevice> backCams = new List<WebCamDevice>();
            foreach (WebCamDevice webCam in webCamDevices)
            {
                if (webCam.isFrontFacing)
                {
                    frontCams.Add(webCam);
                }
                else
                {
                    backCams.Add(webCam);
                }
            }

            if (frontCams.Count >0 )
            {
                foreach (WebCamDevice webCam in frontCams)
                {
                    
                    webCamTex = new WebCamTexture(webCam.name, CameraTextureWidth,
                        CameraTextureHeight, 30);
                    if (webCamTex != null)
                    {
                        isFrontCamera = true;
                        isGetCamera = true;
                        break;
                    }
                }
            }
            // Rear cameras are tried only when no front camera produced a texture.
            if (!isGetCamera && backCams.Count>0)
            {
                foreach (WebCamDevice webCam in backCams)
                {
                    webCamTex = new WebCamTexture(webCam.name, CameraTextureWidth,
                        CameraTextureHeight, 30);
                    if (webCamTex != null)
                    {
                        isFrontCamera = false;
                        isGetCamera = true;
                        break;
                    }
                }
            }
            Debug.Log("WebCamPlayer_  isGetCamera:" + isGetCamera + "  isFrontCamera: " + isFrontCamera);
            // Without a camera the coroutine ends before Play, webCamWidth stays 0, and Update's
            // skeleton paths do nothing.
            if (!isGetCamera)
            {
                yield break;
            }
        }
        
        
        
        // Front cameras are always mirrored; rear cameras only in evdatro platform mode.
        if (!isFrontCamera)
        {
            if (GameManager.Ins.PlatformMode == PlatformType.evdatro)
            {
                NeedMirror = true;
            }            
              
        }
        else
        {
            NeedMirror = true;
        }

        webCamTex.Play();//开启摄像头
        // WebCamTexture reports 16x16 until its first real frame arrives, so this waits for the
        // true size. If the device never delivers a frame, the coroutine waits forever.
        yield return new WaitUntil(() => webCamTex.width != 16 && webCamTex.height != 16);//等待摄像头实际尺寸，预览尺寸webCamTex.width/webCamTex.height

        webCamWidth = webCamTex.width;//获取摄像头实际宽度
        webCamHeight = webCamTex.height;//获取摄像头实际高度
        Debug.Log("WebCamPlayer_  InitWebCam  webCamWidth:"+ webCamWidth+"  webCamHeight:"+ webCamHeight);

        // Frames wider than 1000 px are reduced by 4 and smaller ones by 2. For example, 1280x720
        // becomes 320x180 and 640x480 becomes 320x240.
        if (needHandleData)
        {
            if (webCamWidth>1000)
            {
                camResolutionScale = 4;
            }
            else
            {
                camResolutionScale = 2;
            }
            
            handleWidth = webCamWidth / camResolutionScale;//特作多线程处理的数据大小，
            handleHeight = webCamHeight /camResolutionScale;
            Debug.Log("webCamPlayer__  skeletonWidth:" + handleWidth + "  skeletonHeight:" + handleHeight);
            SkeletonTools.Ins.SetSkeletonSize(handleWidth, handleHeight);
            //开启其他逻辑处理线程
            shouldRun = true;
            // The worker starts only after handleWidth, handleHeight and the scale are set,
            // because its copy loop reads all three.
            handleThread = new Thread(ThreadHandleData);
            handleThread.Start();
        }
        else
        {
            handleWidth = webCamWidth;//特作多线程处理的数据大小，
            handleHeight = webCamHeight;
            Debug.Log("webCamPlayer__  skeletonWidth:" + handleWidth + "  skeletonHeight:" + handleHeight);
            SkeletonTools.Ins.SetSkeletonSize(handleWidth, handleHeight);
        }


        // Without data handling, the skeleton width handed to IMICustom is the full camera width.
        IMICustom.Ins.SkeletonWidth = handleWidth;
    }

    /// <summary>
    /// Set by the worker after it writes a downsampled frame, and cleared in ReleaseThread.
    /// </summary>
    private bool hasNewData = false;

    Thread handleThread;
    /// <summary>
    /// Full-resolution frame written by the main thread, under the webCamDataRwl write lock when
    /// the worker exists.
    /// </summary>
    Color32[] webCamData;
    int webCamWidth;
    int webCamHeight;
    /// <summary>
    /// Frame passed to detection: the worker's downsampled copy when handling is on, otherwise a
    /// full copy made on the main thread.
    /// </summary>
    Color32[] handleCamData;
    int handleWidth;
    int handleHeight;
    bool shouldRun = false;

    /// <summary>
    /// RGBA bytes sent to DetectSkeleton on the Unity path, with byteLength = 4 × handle pixels; on
    /// the NatCam path PreviewBuffer overwrites byteLength.
    /// </summary>
    byte[] handleBuff;
    int byteLength;

    bool isGetCamera = false;
    int showFps;
    float curTime;

    /// <summary>
    /// The torretix sub-channel tries the rear camera first and others try the front first, each
    /// falling back to the other side. The device is then set to PhotoMedium preview and photo
    /// resolution and started, and sizing waits for the OnStart event.
    /// </summary>
    void NatCamInit()
    {
        // The torretix sub-channel tries the rear camera first; others try the front first.
        bool useRearCam = (GlobalGameConfig.Ins.CurSubChannel == SubChannel.torretix);
        if (useRearCam)
        {
            Debug.Log("use rearCamera first");
            NatCam.Camera = DeviceCamera.RearCamera; //获取后置
            if (!NatCam.Camera)
            {
                isFrontCamera = true;
                NatCam.Camera = DeviceCamera.FrontCamera; //获取前置
                Debug.Log("NatCam  frontCamera ");
            }
            else
            {
                isFrontCamera = false;
                Debug.Log("NatCam  rearCamera ");
            }

            if (!NatCam.Camera)
            {
                Debug.Log("NatCam  no camera device");
                return;
            }
        }
        else
        {
            
            NatCam.Camera = DeviceCamera.FrontCamera; //获取前置
            if (!NatCam.Camera)
            {
                isFrontCamera = false;
                NatCam.Camera = DeviceCamera.RearCamera; //获取后置
                Debug.Log("NatCam   rearCamera");
            }
            else
            {
                isFrontCamera = true;
                Debug.Log("NatCam   frontCamera");
            }

            if (!NatCam.Camera)
            {
                Debug.Log("NatCam  no camera device");
                return;
            }
        }
        

        NatCam.Camera.SetPreviewResolution(ResolutionPreset.PhotoMedium);
        NatCam.Camera.SetPhotoResolution(ResolutionPreset.PhotoMedium);
        NatCam.Camera.SetFramerate(FrameratePreset.Default);
        NatCam.Play();  
        // Removing the handler before adding it keeps exactly one subscription even if NatCamInit
        // runs more than once.
        NatCam.OnStart -= OnStart;
        NatCam.OnStart += OnStart;
        
        
        // On this path a rear camera always sets NeedMirror to true whatever the platform mode,
        // and a front camera leaves it unchanged.
        if (!isFrontCamera)
        {
            if (GameManager.Ins.PlatformMode == PlatformType.evdatro)
            {
                NeedMirror = true;
            }            
            NeedMirror = true;
        }
        else
        {
            
        }
        
        
        
    }
    /// <summary>
    /// NatCam start event. It reads the preview resolution and applies the same scale,
    /// skeleton-size and worker-thread steps as the end of UnityCamInit.
    /// </summary>
    void OnStart()
    {
        var resolution = NatCam.Camera.PreviewResolution;
        webCamWidth = (int)resolution.x;
        webCamHeight = (int)resolution.y;
        Debug.Log("WebCamPlayer_  InitWebCam  webCamWidth:"+ webCamWidth+"  webCamHeight:"+ webCamHeight);

        if (needHandleData)
        {
            if (webCamWidth > 1000)
            {
                camResolutionScale = 4;
            }
            else
            {
                camResolutionScale = 2;
            }
            
            handleWidth = webCamWidth / camResolutionScale;//特作多线程处理的数据大小，
            handleHeight = webCamHeight /camResolutionScale;
            Debug.Log("webCamPlayer__  skeletonWidth:" + handleWidth + "  skeletonHeight:" + handleHeight);
            SkeletonTools.Ins.SetSkeletonSize(handleWidth, handleHeight);
            //开启其他逻辑处理线程
            shouldRun = true;
            handleThread = new Thread(ThreadHandleData);
            handleThread.Start();
        }
        else
        {
            handleWidth = webCamWidth;//特作多线程处理的数据大小，
            handleHeight = webCamHeight;
            Debug.Log("webCamPlayer__  skeletonWidth:" + handleWidth + "  skeletonHeight:" + handleHeight);
            SkeletonTools.Ins.SetSkeletonSize(handleWidth, handleHeight);
        }


        IMICustom.Ins.SkeletonWidth = handleWidth;
    }
    
    /// <summary>
    /// Counts calls and logs the count, then resets it once more than one second of Time.time has
    /// passed.
    /// </summary>
    void OnFrame()
    {
        showFps++;
        if (Time.time - curTime > 1)
        {
            curTime = Time.time;
            Debug.Log("GetCameraData  preview fps:"+showFps);
            showFps = 0;
        }
    }

    private int getDataFps = 0;
    private float _curTime; //用于检测
    /// <summary>
    /// Same one-second counting scheme as OnFrame, with its own counter and timestamp.
    /// </summary>
    void OnGetDataFrame()//用于获取数据后睇检测
    {
        getDataFps++;
        if (Time.time - _curTime > 1)
        {
            _curTime = Time.time;
            Debug.Log("GetCameraData  getData fps:"+getDataFps);
            getDataFps = 0;
        }
    }

    private void Update()
    {
        // Skeleton detection is skipped entirely under the new camera model or while global
        // skeleton calculation is switched off.
        if (GlobalGameConfig.Ins.IsNewCameraModel || !GlobalGameConfig.IsCalculateSkeleton)
        {
            return;
        }

        if (isUseUnityCam)
        {
            WebCamCalculateSkeleton();
        }
        else
        {
            NamCamCalculateSkeleton();
        }
    }
    /// <summary>
    /// When data handling is on, this is the downsampled size, not the camera's own resolution.
    /// </summary>
    public int SourceWidth => handleWidth;//本次开启摄像头以后，能获取到多少像素的画面，位感处理用的像素，本次开启后不会再变化
    public int SourceHeight => handleHeight;

    public int WebCamRotation => webCamRotation;//当前摄像头的旋转角度，如果为0，则处理摄像头画面不需要旋转

    /// <summary>
    /// shouldRun is cleared before Join, so the worker leaves its loop after the current pass,
    /// which can take up to its 2 s sleep. Only then are the locks disposed, so the worker never
    /// touches a disposed lock.
    /// </summary>
    void ReleaseThread()
    {
        hasNewData = false;
        shouldRun = false;//关闭逻辑线程开关
        if (handleThread != null)
            handleThread.Join();//关闭逻辑线程
        
        //销毁资源
        webCamDataRwl.Dispose();
        handleDataRwl.Dispose();
    }


    /// <summary>
    /// webCamDataRwl guards webCamData and handleDataRwl guards handleCamData.
    /// </summary>
    private ReaderWriterLockSlim webCamDataRwl = new ReaderWriterLockSlim();
    private ReaderWriterLockSlim handleDataRwl = new ReaderWriterLockSlim();
    /// <summary>
    /// Takes the handle write lock and then the camera read lock. The main thread never holds both
    /// at once, because it releases the camera write lock before taking the handle read lock, so
    /// the two threads cannot deadlock.
    /// </summary>
    void ThreadHandleData()
    {
        while (shouldRun)
        {
            // While skeleton calculation is off, the worker polls every 2 s without taking any
            // lock.
            if (!GlobalGameConfig.IsCalculateSkeleton)
            {
                Thread.Sleep(2000);
                continue;
            }
            
            handleDataRwl.EnterWriteLock();
            webCamDataRwl.EnterReadLock();
            if (webCamData != null && webCamData.Length > 0)
            {
                if (handleCamData == null || handleCamData.Length == 0)
                {
                    // Allocated once, at camera pixels divided by the scale squared. For example,
                    // 1280*720/4/4 = 57600, which equals 320×180.
                    handleCamData = new Color32[webCamWidth * webCamHeight/camResolutionScale/camResolutionScale];
                }

                // Nearest-neighbour downsample that keeps every scale-th pixel of every scale-th
                // row. With scale 2 and a 640-wide camera, handle pixel (x=3, y=1) comes from
                // source index 1*2*640 + 3*2 = 1286.
                for (int y = 0; y < handleHeight; y++)
                {
                    for (int x = 0; x < handleWidth; x++)
                    {
                        handleCamData[y * handleWidth + x] =
                            webCamData[y * camResolutionScale * webCamWidth + x * camResolutionScale];
                    }
                }

                hasNewData = true;
            }
            
            webCamDataRwl.ExitReadLock();
            handleDataRwl.ExitWriteLock();
            
            // The 1 ms sleep between passes stops the loop from holding the locks back-to-back and
            // starving the main thread.
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Main-thread path: copies the full frame into handleCamData (or uses the worker's downscaled
    /// copy when data handling is on) and packs it as RGBA bytes, 4 per pixel.
    /// </summary>
    private void WebCamCalculateSkeleton()
    {
        // webCamWidth is non-zero only after initialisation has read the real frame size.
        if (webCamWidth > 0)
        {
            if (needHandleData)
            {
                webCamDataRwl.EnterWriteLock();
            }
            webCamData = webCamTex.GetPixels32();
            if (needHandleData)
            {
                webCamDataRwl.ExitWriteLock();
                handleDataRwl.EnterReadLock();
            }
            // Buffers are sized once from the handle size. With handling off, handle size equals
            // the camera size, so the CopyTo below fits; for example, 640x480 gives 307200 pixels
            // and 1228800 bytes.
            if (handleBuff == null || handleBuff.Length==0)
            {
                byteLength = handleHeight * handleWidth * 4; //大约是 91万字节/frame
                handleCamData = new Color32[handleHeight * handleWidth]; //大约是 38万字节/frame
                handleBuff = new byte[byteLength];
            }
            if (!needHandleData)
            {
                webCamData.CopyTo(handleCamData, 0);
            }
            // The Color32 array is pinned so Marshal.Copy can read it as raw memory. Each Color32
            // is four bytes r, g, b, a, so the buffer comes out as RGBA.
            GCHandle Handle = GCHandle.Alloc(handleCamData, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(Handle.AddrOfPinnedObject(), handleBuff, 0, byteLength);
            }
            catch
            {
                Debug.LogError("WebCamPlayer__  copy data is wrong ");
            }
            finally
            {
                Handle.Free();
                // Freeing the pin and leaving the read lock sit in finally, so both happen even if
                // the copy throws.
                if (needHandleData)
                {
                    handleDataRwl.ExitReadLock();
                }
            }


            // Detection runs after the locks are released, on the main thread's own byte buffer.
            SkeletonTools.Ins.DetectSkeleton(handleBuff, handleWidth, handleHeight, webCamRotation);
        }
    }

    
    IntPtr bufferPtr;
    bool isGetData = false;
    void NamCamCalculateSkeleton()
    {
        if (webCamWidth > 0)
        {
            // On every frame PreviewBuffer overwrites handleWidth, handleHeight and byteLength
            // with the native buffer's values; when it returns false nothing is detected that
            // frame.
            isGetData = NatCam.PreviewBuffer(out bufferPtr,out handleWidth, out handleHeight, out byteLength);
            if (isGetData)
            {
                SkeletonTools.Ins.DetectSkeleton(bufferPtr, handleWidth, handleHeight, webCamRotation);
            }
        }
    }
    

    public void SetShowCameraTex(UITexture uiTex, TextureAspectMode aspectMode = TextureAspectMode.WidthCtrlHeight)//为本地预览UI绑定
    {
        

        // This only sets the horizontal flip and never clears it.
        if (NeedMirror)//左右翻转
        {
            uiTex.flip = UIBasicSprite.Flip.Horizontally;
        }

        if (isUseUnityCam)
        {
            WebCamSetTexture(uiTex, aspectMode);
        }
        else
        {
            NatCamSetTexture(uiTex, aspectMode);
        }
        
    }
    
    private void NatCamSetTexture(UITexture uiTex, TextureAspectMode aspectMode)
    {
        // Both binding paths return without binding unless the USB detector has found a camera.
        if (!USBCameraDetecter.Instance.IsDetectedCamera)
        {
            Debug.Log("未检测到相机");
            return;
        }

        if (NatCam.Camera == null)
        {
            Debug.Log("WebCamPlayer__  SetTexture_  NatCam.Camera == null ");
            return;
        }
        
        
        uiTex.mainTexture = NatCam.Preview;//预览绑定
        // HeightCtrlWidth keeps the height and derives the width, so height 480 with a 640x480
        // camera gives width 640; WidthCtrlHeight does the reverse. Any other mode leaves the size
        // unchanged.
        switch (aspectMode)
        {
            case TextureAspectMode.HeightCtrlWidth:
                uiTex.width = (int)((uiTex.height) * (float)webCamWidth / webCamHeight);
                break;
            case TextureAspectMode.WidthCtrlHeight:
                uiTex.height =(int)((uiTex.width) * (float)webCamHeight / webCamWidth);
                break;
        }
    }

    
    private void WebCamSetTexture(UITexture uiTex, TextureAspectMode aspectMode)//为本地预览UI绑定
    {
        if (!USBCameraDetecter.Instance.IsDetectedCamera)
        {
            Debug.Log("未检测到相机");
            return;
        }
        uiTex.mainTexture = webCamTex; //摄像头到UI
        // Each call creates a new material with the preview shader. _Rotation is the texture's
        // rotation converted from degrees to radians, and _Scale is -1 when the video is
        // vertically mirrored.
        uiTex.material = new Material(Shader.Find("Custom/CameraPreview"));
        uiTex.material.SetFloat("_Rotation", webCamTex.videoRotationAngle * Mathf.PI / 180);
        uiTex.material.SetFloat("_Scale", webCamTex.videoVerticallyMirrored ? -1 : 1);
        
        switch (aspectMode)
        {
            case TextureAspectMode.HeightCtrlWidth:
                // At 90 or 270 degrees the displayed width and height swap, so the ratio is
                // inverted. For example, height 400 with a 640x480 texture gives width 400*480/640
                // = 300.
                if (webCamTex.videoRotationAngle == 90 || webCamTex.videoRotationAngle == 270)
                {
                    uiTex.width = (int)((uiTex.height) * (float)webCamTex.height / webCamTex.width);
                }
                else
                {
                    uiTex.width = (int)((uiTex.height) * (float)webCamWidth / webCamHeight);
                }
                break;
            case TextureAspectMode.WidthCtrlHeight:
                if (webCamTex.videoRotationAngle == 90 || webCamTex.videoRotationAngle == 270)
                {
                    uiTex.height = (int)((uiTex.width) * (float)webCamTex.width / webCamTex.height);
                }
                else
                {
                    uiTex.height = (int)((uiTex.width) *(float)webCamHeight / webCamWidth);
                }
                
                break;
        }
    }
    

    /// <summary>
    /// Both GetSourceWidth and GetSourceHeight always return 0.
    /// </summary>
    public int GetSourceWidth => 0;//当前台式机到底要处理多少像素的画面，没有开启摄像头之前是0

    public int GetSourceHeight => 0;
    
    /// <summary>
    /// 根据当前需要的画质初始化相机
    /// </summary>
    /// <param name="quality">画质要求</param>
    public IEnumerator InitCamera(CameraQuality quality)
    {
        // Quality is handed to the detector before StartCamera runs.
        USBCameraDetecter.Instance.SetCameraQuality(quality);
        // Storing the coroutine in initCor lets StopCamera cancel it. This yield waits only for
        // StartCamera itself, not for UnityCamInit or NatCam's OnStart.
        yield return initCor = StartCoroutine(StartCamera());

    }

    private Coroutine initCor;
}
