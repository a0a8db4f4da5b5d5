using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;


public class USBCameraDetecter : MonoBehaviour
{
    public static USBCameraDetecter Instance;
   
    private List<CameraParam> CurCamList = new List<CameraParam>();//摄像头列表信息
  
    public CameraSize CurCamSize { get; private set; }//当前摄像头尺寸

    public int CurCamIndex { get; private set; }//当前摄像头索引

    public bool IsFrontCamera { get; private set; }//是否前置摄像头

    public bool IsGetCamera { get; private set; }//是否存在摄像头

    private CameraSize highCamSize;
    private CameraSize mediumCamSize;

    private CameraSize lowCamSize;

    private const int SuitableCamWidth = 400;
    private const int MaxCamWidth = 600;
    private const int MinCamWidth = 200;


    private bool isOpenUvc =true;
    private bool isCameraException;//摄像头模块是否异常
    private bool isInited;
    private bool isOpenNewCamera;


    private AndroidJavaObject cameraControllerObj = null;

    public bool IsGetCameraAccess { get; private set; } = false;//摄像头权限是否获取
    private List<Action> ConnectActList = new List<Action>();//连接状态列表

    public IEnumerator GetCameraAccess(bool openUvc=true)

    {
        Debug.Log("获取摄像机权限----------");
        isOpenUvc = openUvc;

        IsGetCameraAccess = true;
        CatchException();
#if UNITY_ANDROID
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
#endif
        if (!Application.HasUserAuthorization(UserAuthorization.WebCam))
            yield break;

#if UNITY_2017_1_OR_NEWER
        Debug.Log("获取摄像机权限UNITY_2017----------");
        var camDevices = WebCamTexture.devices;
        yield return null;
#endif
        StartCoroutine(Init());
    }

    #region UsbCamera

    private bool IsReceiveUsbCamResult;//是否获取到USB相机结果

    private AndroidJavaObject activityContext = null;
    private AndroidJavaObject usbCamHelper = null;

    private IEnumerator Init()
    {
        isInited = true;

        if (isCameraException)
            yield break;

        if (IsDetectedCamera)
        {
            if (GlobalGameConfig.Ins.IsBrasatorChannel)
            {
                Debug.Log("USBCamera_ is brasator channel");
            }
            else
            {
                if (!isOpenUvc)
                    yield return StartCoroutine(DetectUsbCamera());
                else
                    GlobalGameConfig.Ins.IsNewCameraModel = false;//是否开启新摄像头  原生接口
                if (GlobalGameConfig.Ins.IsNewCameraModel)
                {
                    Debug.Log("USBCamera_ new  Init usbCamera");
                    yield break;
                }
                Debug.Log("USBCamera_ old  Init usbCamera");
            }
        }
        else
        {
            Debug.Log("USBCamera__   Dont detect any camera devices");
        }
    }

    /// <summary>
    /// 使用新的相机模块
    /// </summary>
    private IEnumerator DetectUsbCamera()
    {
        using (var ass = new AndroidJavaClass("com.vallanix.camera.JXCameraController"))
        {
            cameraControllerObj = ass.CallStatic<AndroidJavaObject>("Instance", activityContext);   //原生接口
        }

        if (cameraControllerObj != null)
        {
            int usbCameraCount = cameraControllerObj.Call<int>("GetUsbCameraCount");
            Debug.Log("  usbCameraCount :" + usbCameraCount);
            if ("m7642tcl_m7642".Equals(AndroidUtils.GetInstance().GetDeviceAttr()))
            {
                GlobalGameConfig.Ins.IsNewCameraModel = false;
            }
            else if (usbCameraCount > 0)
            {
                isOpenNewCamera = true;
                IsReceiveUsbCamResult = false;
                cameraControllerObj.Call("OpenUsbCamera", new OnUsbCameraOpenResult());//打开新的USB相机
                while (!IsReceiveUsbCamResult)//等待接收到监听结果回调后
                    yield return null;
            }
            else
            {
                GlobalGameConfig.Ins.IsNewCameraModel = false;
            }
            yield return null;
        }
    }

    /// <summary>
    /// usbCamera打开result回调
    /// </summary>
    public class OnUsbCameraOpenResult : AndroidJavaProxy
    {
        public OnUsbCameraOpenResult() : base("com.vallanix.camera.JXCameraController$OnUsbCameraOpenResult")
        {
        }

        /// <summary>
        /// 打开result
        /// </summary>
        public void OnOpenResult(bool state)
        {
            Debug.Log("open usb result callback   state：" + state);
            GlobalGameConfig.Ins.IsNewCameraModel = state;//是否开启新摄像头  原生接口
            Instance.IsReceiveUsbCamResult = true;
        }
    }

    #region  IUsbCameraDetectListener

    private class OnUsbCameraStateChangeListener : AndroidJavaProxy
    {
        public OnUsbCameraStateChangeListener() : base(
            "com.vallanix.skeleton.USBCameraHelper$OnUsbCameraStateChangeListener")
        {
        }

        private void onAttached(int cameraNum)
        {
            lock (Instance.ConnectActList)
            {
                Instance.ConnectActList.Add(() =>
                    {
                        if (Instance.IsDetectedCamera)
                            Messenger.Broadcast(MessageId.Device_CameraConnectState.ToString(), true);
                    }
                   );
            }
        }

        void onGranted(bool granted)
        {

        }

        void onDetached(int cameraNum)
        {
            lock (Instance.ConnectActList)
            {
                Instance.ConnectActList.Add(() =>
                    {
                        if (!Instance.IsDetectedCamera)
                            Messenger.Broadcast(MessageId.Device_CameraConnectState.ToString(), false);
                    }
                   );
            }                            
        }

    }

    public class CrashListener : AndroidJavaProxy
    {
        public CrashListener() : base(
            "com.vallanix.UnityCrashHandler$CrashListener")
        {
        }

        private void onCameraPreviewCrash(string exceptionMsg)
        {
            lock (Instance.ConnectActList)
            {
                Instance.ConnectActList.Add(() =>
                {
                    if (exceptionMsg.Contains("Camera") || exceptionMsg.Contains("camera"))
                    {

                        MenuPopupBox.OpenItWithoutBack("初始化摄像头设备异常，请确认游玩方式\n（摄像头游玩需保证摄像头正常接入）\n选择完后会自动重启应用",
                            11,
                            () =>
                            {
                                Instance.RestartApp();
                            },() =>
                            {
                                PlayerPrefs.SetInt("DeviceChooseKey", 0);
                                PlayerPrefs.Save();
                                Instance.RestartApp();
                            } ,
                            "摄像头游玩","酷玩游玩",3200);



                    }
                    else
                    {
                        Debug.LogError("捕获到异常：" + exceptionMsg);
                    }
                });
            }


        }


    }


    #endregion
    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        RegisterUsbCameraListener();
    }


    private void RegisterUsbCameraListener()
    {
        Debug.Log("注册usb相机的监听----------");
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            activityContext = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        try
        {
            if(usbCamHelper == null)
            {
                using (var ass = new AndroidJavaClass("com.vallanix.skeleton.USBCameraHelper")) {
                    if (ass != null)
                    {
                        usbCamHelper = ass.CallStatic<AndroidJavaObject>("Instance");
                    }
                }

                if(usbCamHelper != null)
                {
                    usbCamHelper.Call("Start", activityContext, new OnUsbCameraStateChangeListener());
                }
            }
        }
        catch (AndroidJavaException)
        {
            Debug.Log("初始化摄像机模块异常");
            isCameraException = true;
        }

    }

    #endregion
    #region MonoBehaviour


    private void ExcuteConnectActUpdate()
    {
        lock (ConnectActList)
        {
            foreach (var connectAct in ConnectActList)
            {
                connectAct();
            }
            ConnectActList.Clear();
        }

    }

    private void Update()
    {
        ExcuteConnectActUpdate();
    }

    #endregion

/// <summary>
///结束相机
/// </summary>
public void Stop()
    {
        if (!isInited)
            return;

        if (isCameraException)
            return;

        if (usbCamHelper != null)
        {
            usbCamHelper.Call("Stop");
        }
        if (isOpenNewCamera && !DeviceBase.IsInstance)
        {
            cameraControllerObj?.Call("CloseCamera");
        }
    }

    #region  I摄像头 工具方法

    /// <summary>
    /// 是否检测到摄像头
    /// </summary>
    public bool IsDetectedCamera
    {
        get
        {
            if (GlobalGameConfig.Ins.IsNewCameraModel)//是否开启新摄像头  原生接口    
            {
                Debug.Log("使用新的相机模块");
                return true;
            }
            if (isCameraException)
            {
                Debug.Log("摄像机模块初始化异常");
                return false;
            }
            int camNum = 0;
            if(usbCamHelper != null)
            {
                camNum = usbCamHelper.Call<int>("GetCameraNum", activityContext);
            }
            Debug.Log("GetCameraCount   Android：" + camNum + "   Unity：" + WebCamTexture.devices.Length);
            camNum = Mathf.Min(camNum, WebCamTexture.devices.Length);
            return camNum > 0;
        }
    }

    public int GetUsbCameraNum()
    {
        if (isCameraException)
        {
            return 0;
        }
        if (usbCamHelper != null)
            return usbCamHelper.Call<int>("GetUsbCameraNum");
        return 0;
    }

    /// <summary>
    /// 设置摄像头质量
    /// </summary>
    public void SetCameraQuality(CameraQuality quality)
    {
        switch (quality)
        {
            case CameraQuality.Medium:
                CurCamSize = mediumCamSize;
                break;
            case CameraQuality.High:
                CurCamSize = highCamSize;
                break;
            case CameraQuality.Low:
            default:
                CurCamSize = lowCamSize;
                break;
        }
    }

    /// <summary>
    /// 获取最低端的摄像头
    /// </summary>
    private void SetLowestCam()
    {
        if (isCameraException)
            return;

        if (GlobalGameConfig.Ins.IsNewCameraModel)//是否开启新摄像头  原生接口
        {
            
            return;
        }

        CurCamList = GetCameraParams();
        WebCamDevice[] camDevices = WebCamTexture.devices;

        IsGetCamera = false;
        IsFrontCamera = false;

        Debug.Log("UsbCamera:   cameraListCount: "+ CurCamList.Count   + "  camDevices.Length:  " + camDevices.Length);

        if (CurCamList.Count <= 0 || camDevices.Length <= 0)
        {
            return;
        }

        Dictionary<int, WebCamDevice> mFrontCameras = new Dictionary<int, WebCamDevice>();
        Dictionary<int, WebCamDevice> mBackCameras = new Dictionary<int, WebCamDevice>();
        for (int i = 0; i <camDevices.Length; i++)
        {
            var camDevice = camDevices[i];
            if (camDevice.isFrontFacing)
            {
                mFrontCameras.Add(i,camDevice);
                Debug.Log("USBCamera   add  front: i:"+ i);
            }
            else
            {
                mBackCameras.Add(i, camDevice);
                Debug.Log("USBCamera   add  back: i:" + i);
            }
        }
        Debug.Log("USBCamera  CurCamList.count:" + CurCamList.Count + "   camDevices.count:" + camDevices.Length+ "  front:" + mFrontCameras.Count + "  back:" + mBackCameras.Count);
        foreach (var item in mFrontCameras)
        {
            if (item.Key >= CurCamList.Count)
            {
                Debug.Log("Unity获取相机索引："+item.Key+ "  前置：" + mFrontCameras.Count+ " 后置：" + mBackCameras.Count+ "  安卓获取相机总数：" + CurCamList.Count);
                continue;
            }
            else
            {
                foreach (CameraSize size in CurCamList[item.Key].sizes)
                {
                    if (size.width > MinCamWidth && size.width < MaxCamWidth)
                    {
                        IsGetCamera = true;
                        CurCamIndex = item.Key;
                        lowCamSize = size;
                        IsFrontCamera = true;
                        break;
                    }
                    else if(size.width > 0)
                    {
                        IsGetCamera = true;
                        if (lowCamSize == null)
                           lowCamSize = size;
                        else if(Mathf.Abs(size.width - SuitableCamWidth) < Mathf.Abs(lowCamSize.width - SuitableCamWidth))
                        {
                            CurCamIndex = item.Key;
                            lowCamSize = size;
                        }
                        IsFrontCamera = true;
                    }
                }
            }
        }
        if (!IsGetCamera)
        {
            foreach (var item in mBackCameras)
            {
                if (item.Key >= CurCamList.Count)
                {
                    Debug.Log("Unity获取相机索引：" + item.Key + "  前置：" + mFrontCameras.Count + " 后置：" + mBackCameras.Count + "  安卓获取相机总数：" + CurCamList.Count);
                    continue;
                }
                else
                {
                    foreach (CameraSize size in CurCamList[item.Key].sizes)
                    {
                        if (size.width > MinCamWidth && size.width < MaxCamWidth)
                        {
                            IsGetCamera = true;
                            CurCamIndex = item.Key;
                            lowCamSize = size;
                            break;
                        }
                        else if(size.width > 0)
                        {
                            IsGetCamera = true;
                            if (lowCamSize == null)
                                lowCamSize = size;
                            else if (Mathf.Abs(size.width - SuitableCamWidth) < Mathf.Abs(lowCamSize.width - SuitableCamWidth))
                            {
                                CurCamIndex = item.Key;
                                lowCamSize = size;
                            }
                        }
                    }
                }
            }
        }

        if (IsGetCamera)
        {
            List<CameraSize> sortSizes = new List<CameraSize>();
            foreach (CameraSize size in CurCamList[CurCamIndex].sizes)
            {
                if (size.width != 0 && size.width * 9 == size.height * 16)
                    sortSizes.Add(size);
            }
            bool isSetHighSize = false;
            bool isSetMediumSize = false;
            sortSizes.Sort();
            if (sortSizes.Count > 0)
            {
                foreach (CameraSize size in sortSizes)
                {
                    Debug.Log("SortCamSize:" + size.width + "*" + size.height);
                    if (size.width == 1920)
                    {
                        highCamSize = size;
                        isSetHighSize = true;
                    }
                    else if (size.width == 1280)
                    {
                        mediumCamSize = size;
                        isSetMediumSize = true;
                    }
                }
                if (!isSetHighSize)
                    highCamSize = sortSizes[sortSizes.Count - 1];
                if (!isSetMediumSize)
                    mediumCamSize = sortSizes[sortSizes.Count / 2];
            }
            else
            {
                highCamSize = lowCamSize;
                mediumCamSize = lowCamSize;
            }

        }
        if (!IsGetCamera)
        {
            Debug.Log("____UsbCameraDetecter: without camera _____");
        }

    }

    #endregion
    /// <summary>
    /// 获取摄像机参数
    /// </summary>
    /// <returns></returns>
    public List<CameraParam> GetCameraParams()
    {
        if (usbCamHelper != null)
        {
            string json = usbCamHelper.Call<string>("GetCameraParams", activityContext);
            Debug.Log("GetCameraParams " + json);
            List<CameraParam> cameraList = JsonMapper.ToObject<List<CameraParam>>(json);
            return cameraList;
        }
        else
        {
            return new List<CameraParam>();
        }
    }

    public class CameraSize : IComparable
    {
        public int width;
        public int height;

        public int CompareTo(object obj)
        {
            try
            {
                CameraSize l = obj as CameraSize;
                return width.CompareTo(l.width);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }

    public class CameraParam
    {
        public List<CameraSize> sizes = new List<CameraSize>();
    }

    public void CatchException()
    {
        if (GlobalGameConfig.Ins.CurSubChannel != SubChannel.vallanix_mobile  )
        {
            using (var ass = new AndroidJavaClass("com.vallanix.UnityCrashHandler"))
            {
                if (ass != null)
                {
                    var crashHandler = ass.CallStatic<AndroidJavaObject>("Instance");
                    if (crashHandler != null)
                    {
                        crashHandler.Call("setCrashListener", new CrashListener());
                    }
                }
            }
        }

    }

    public void RestartApp()
    {
        StartCoroutine(DelayRestart());
    }

    IEnumerator DelayRestart()
    {
        ApplicationQuit.RestartApp(1000);
        yield return new WaitForSeconds(0.5f);
        if (GlobalGameConfig.Ins != null)
        {
            GlobalGameConfig.Ins.QuitGame();
        }
        else
        {
            ApplicationQuit.QuitGame();
        }
    }
   
}
