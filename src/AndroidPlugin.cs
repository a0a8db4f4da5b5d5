/*
 * Wraps a Java permission-requester helper for a Unity Android app. It lists connected sensors and
 * cameras, requests USB permission for one of them, and, when created or reconfigured with a
 * MonoBehaviour, copies a fixed set of config files from streaming assets into the app's private
 * files directory. Access goes through a lazily created static instance. The Java helper and
 * current activity are fetched lazily by checkHelperNotNull before each helper call. Permission
 * results arrive on a Java proxy, which copies the granted device's details into the instance's
 * tmp fields and then invokes the delegate stored by the most recent request, so GetHjDeviceList
 * or GetHjCameraList must run before the matching permission request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidPlugin
{
    /// <summary>
    /// Package name of the running app, set by DeployConfiguration and used to build the private
    /// files directory path.
    /// </summary>
    public string appId;
    public string assetsPath;

    private AndroidJavaObject activityContext;
    /// <summary>
    /// Java helper object, null until checkHelperNotNull creates it; after that it is reused for
    /// every call.
    /// </summary>
    private AndroidJavaObject helper;

    /// <summary>
    /// Cached results of GetHjDeviceList; GetDevicePerssion sends the Java side the position of the
    /// chosen entry in this list.
    /// </summary>
    private List<HjDeviceAttribute> deviceList;
    private List<HjCameraAttribute> cameraList;
    /// <summary>
    /// One proxy instance is created on first request and shared by all device and camera
    /// permission requests.
    /// </summary>
    private PermissionCallback permissionCallback;
    /// <summary>
    /// GetHjDeviceList fills only vid and pid; the fd and usbfs name of a granted device land in
    /// the tmpDevice fields instead.
    /// </summary>
    public class HjDeviceAttribute //! hj device attribute list
    {
        public int vid;
        public int pid;
        public int deviceFd;
        public string deviceFs;
    }

    public class HjCameraAttribute //! hj camera attribute list
    {
        public int cameraVid;
        public int cameraPid;
        public int cameraFd;
        public int cameraBusnum;
        public int cameraDevnum;
        public string cameraFs;
    }

    /// <summary>
    /// Details of the last device granted permission, written by the proxy just before
    /// permissionGet runs.
    /// </summary>
    public int tmpDeviceVid;
    public int tmpDevicePid;
    public int tmpDeviceFd;
    public string tmpDeviceFs;

    /// <summary>
    /// Details of the last camera granted permission, written the same way by
    /// onCameraPermissionGranted.
    /// </summary>
    public int tmpCameraVid;
    public int tmpCameraPid;
    public int tmpCameraFd;
    public int tmpCameraBusnum;
    public int tmpCameraDevnum;
    public string tmpCameraFs;
    
    public delegate void OnPermissionGet();
    public delegate void OnPermissionDenied();
    public delegate void OnConfigFilesReady();

    /// <summary>
    /// These hold the callbacks from the latest permission request; each new request replaces them,
    /// so only its caller is notified.
    /// </summary>
    private OnPermissionGet permissionGet;
    private OnPermissionDenied permissionDenied;
    private OnConfigFilesReady configFilesReady;

    /// <summary>
    /// Private so that only GetInstance builds it; with a null MonoBehaviour no config deployment
    /// starts.
    /// </summary>
    private AndroidPlugin(MonoBehaviour mono, OnConfigFilesReady readyCallback)
    {
        pushConfig(mono, readyCallback);
    }

    /// <summary>
    /// AndroidJavaProxy dispatches Java interface calls by method name, so these method names and
    /// parameter lists must match the Java callback interface. Each method works through the static
    /// instance and does nothing once Release has cleared it.
    /// </summary>
    class PermissionCallback : AndroidJavaProxy
    {
        public PermissionCallback() : base("com.welvovio.imipm.PermissionRequester$Callback") { }
        
        /// <summary>
        /// Device grant: the Java side passes fd first, then the usbfs name, vid and pid.
        /// </summary>
        void onPermissionGranted(int _fd, string _usbfsname, int _vid, int _pid)
        {
            if (instance == null)
                return;
            instance.tmpDeviceVid = _vid;
            instance.tmpDevicePid = _pid;
            instance.tmpDeviceFd = _fd;
            instance.tmpDeviceFs = _usbfsname;
            instance.permissionGet.Invoke();
        }
        /// <summary>
        /// Camera grant uses a different argument order from the device grant (vid first) and also
        /// carries bus and device numbers; both grants invoke the same permissionGet delegate.
        /// </summary>
        void onCameraPermissionGranted(int _camera_vid, int _camera_pid, int _camera_fd, int _busnum,int _devnum,string _usbfsname)
        {
            if (instance == null)
                return;
            instance.tmpCameraVid = _camera_vid;
            instance.tmpCameraPid = _camera_pid;
            instance.tmpCameraFd = _camera_fd;
            instance.tmpCameraBusnum = _busnum;
            instance.tmpCameraDevnum = _devnum;
            instance.tmpCameraFs = _usbfsname;
            instance.permissionGet.Invoke();
        }
        void onPermissionDenied()
        {
            if (instance == null)
                return;
            instance.permissionDenied.Invoke();
        }
    }

    /// <summary>
    /// Each call refills the cached list with the connected sensors. Returns null when the Java
    /// helper cannot be created.
    /// </summary>
    public List<HjDeviceAttribute> GetHjDeviceList()
    {
        if (checkHelperNotNull())
        {
             // The helper reports a count; each entry is then fetched by index from 0 to count
             // minus one.
             int deviceNum = helper.Call<int>("getConnectedSensorNum");
             if (deviceList == null)
             {
                 deviceList = new List<HjDeviceAttribute>();
             }
             // Clearing keeps stale entries out; the same list object is returned each time, so
             // references from earlier calls see the new contents.
             deviceList.Clear();
            for (var i = 0; i < deviceNum; ++i)
            {
                String dev = helper.Call<string>("getConnectedSensorAttr", i);
                Debug.Log("GetHjDeviceList : " + dev);
                // Entries are '#'-separated with vid then pid, e.g. "1234#5678" gives vid 1234 and
                // pid 5678; any further fields are ignored.
                string[] strs = dev.Split('#');
                HjDeviceAttribute attr = new HjDeviceAttribute();
                attr.vid = int.Parse(strs[0]);
                attr.pid = int.Parse(strs[1]);
                deviceList.Add(attr);
            }
            return deviceList;
        }
        return null;
    }

    /// <summary>
    /// Refills the cached list as GetHjDeviceList does. Only vid and pid are parsed from each
    /// entry.
    /// </summary>
    public List<HjCameraAttribute> GetHjCameraList()
    {
        if (checkHelperNotNull())
        {
             // Same count-then-index protocol as the sensor list, using the camera methods of the
             // helper.
             int deviceNum = helper.Call<int>("getConnectedCameraNum");
             if (cameraList == null)
             {
                 cameraList = new List<HjCameraAttribute>();
             }
             cameraList.Clear();
            for (var i = 0; i < deviceNum; ++i)
            {
                String dev = helper.Call<string>("getConnectedCameraAttr", i);
                string[] strs = dev.Split('#');
                HjCameraAttribute attr = new HjCameraAttribute();
                attr.cameraVid = int.Parse(strs[0]);
                attr.cameraPid = int.Parse(strs[1]);
                cameraList.Add(attr);
            }
            return cameraList;
        }
        return null;
    }
    
    public void GetDevicePerssion(HjDeviceAttribute attr, OnPermissionGet permissionGetCallback, OnPermissionDenied permissionDeniedCallback)
    {
        if (permissionCallback == null)
        {
            permissionCallback = new PermissionCallback();
        }
        // Stored before the Java call so that a result arriving from the proxy reaches these
        // delegates.
        permissionGet = permissionGetCallback;
        permissionDenied = permissionDeniedCallback;
        if (checkHelperNotNull())
        {
            // attr must be an entry of deviceList from GetHjDeviceList; IndexOf matches by
            // reference, and an unknown attr yields -1.
            helper.Call("requestPermission",permissionCallback,deviceList.IndexOf(attr));
        }
    }
    
    public void GetCameraPerssion(HjCameraAttribute attr, OnPermissionGet permissionGetCallback, OnPermissionDenied permissionDeniedCallback)
    {
        if (permissionCallback == null)
        {
            permissionCallback = new PermissionCallback();
        }
        permissionGet = permissionGetCallback;
        permissionDenied = permissionDeniedCallback;
        if (checkHelperNotNull())
        {
            // Same lookup against cameraList, so GetHjCameraList must have run and attr must be
            // one of its entries.
            helper.Call("requestCameraPermission",permissionCallback,cameraList.IndexOf(attr));
        }
    }
    
    /// <summary>
    /// Shuts down the Java helper and clears the static instance, so the proxy ignores later
    /// callbacks and the next GetInstance builds a new plugin.
    /// </summary>
    public void Release()
    {
        if (helper != null)
        {
            helper.Call("shutdown");
        }
        instance = null;
    }

    /// <summary>
    /// Lazily caches the current Unity activity, then asks the Java class for a helper bound to it;
    /// returns whether a helper is available.
    /// </summary>
    private bool checkHelperNotNull()
    {
        //! 获取应用程序主界面activity
        if (activityContext == null)
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        if (helper == null)
        {
            using (var imiUtil = new AndroidJavaClass("com.welvovio.imipm.PermissionRequester"))
            {
                if (imiUtil != null)
                {
                    helper = imiUtil.CallStatic<AndroidJavaObject>("newInstance",activityContext);
                }
            }
        }
        return helper != null;
    }

    enum DeployConfigurationState
    {
        DEPLOY_ERROR,
        DEPLOYING, 
        DEPLOY_SUCCESS
    }

    /// <summary>
    /// Files copied from streaming assets into the private files directory, one per coroutine step,
    /// in this order.
    /// </summary>
    private string[] filesNamesToCopy = new string[] {
                
        "FeatureExtraction.ini",
        "GlobalDefaults.ini",
        "h.dat",
        "imi.ini",
        "imi.ini.release",
        "licenses.xml",
        "modules.xml",
        "Nite.ini",
        "s.dat",
        "SamplesConfig.xml",
        "UserCalibration.bin",
        "normal.txt",
        "svmDFT.xml",
        "lenshading.bin"
    };

    DeployConfigurationState dcState = DeployConfigurationState.DEPLOYING;
    private readonly System.Threading.AutoResetEvent event0 = new System.Threading.AutoResetEvent(false);
    private readonly System.Threading.AutoResetEvent event1 = new System.Threading.AutoResetEvent(false);
    /// <summary>
    /// Guards singleton creation in both GetInstance overloads.
    /// </summary>
    private static object _lock = new object();    
    
    /// <summary>
    /// The coroutine runs on the given MonoBehaviour, so it stops if that component is destroyed;
    /// the callback is stored first so DeployConfiguration can invoke it.
    /// </summary>
    private void pushConfig(MonoBehaviour mono, OnConfigFilesReady readyCallback)
    {
        if (mono != null)
        {
            configFilesReady = readyCallback;
            mono.StartCoroutine(DeployConfiguration());
        }
    }

    /// <summary>
    /// Coroutine: reads the package name, recreates the private files directory, copies each listed
    /// file across frames, then invokes configFilesReady.
    /// </summary>
    System.Collections.IEnumerator DeployConfiguration()
    {
        dcState = DeployConfigurationState.DEPLOYING;

        String filePath = String.Empty;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject context = jo.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    appId = context.Call<String>("getPackageName");
                }
            }
        }
        assetsPath = Application.streamingAssetsPath;

        if (appId == null || assetsPath == null)
        {
            dcState = DeployConfigurationState.DEPLOY_ERROR;
            yield return null;
        }

        // For a package "com.example.app" this gives "/data/data/com.example.app/files/".
        string dirPath = "/data/data/" + appId + "/files/";

        // The existing directory is removed recursively, so every deployment starts empty and
        // leftover files are discarded.
        if (System.IO.Directory.Exists(dirPath))
        {
            System.IO.Directory.Delete(dirPath, true);
        }

        if (!System.IO.Directory.Exists(dirPath))
        {
            System.IO.Directory.CreateDirectory(dirPath);
        }

        if (!System.IO.Directory.Exists(dirPath))
        {
            dcState = DeployConfigurationState.DEPLOY_ERROR;
            yield return null;
        }

        //copy files to dirPath
        foreach (var fileName in filesNamesToCopy)
        {
            // Streaming assets on Android sit inside the APK, so each file is read through WWW
            // rather than System.IO.
            filePath = System.IO.Path.Combine(assetsPath, fileName);
            String toPath = dirPath + fileName;
            WWW www = new WWW(filePath);
            // Yielding the WWW suspends the coroutine until the load finishes, possibly across
            // several frames.
            yield return www;
            System.IO.File.WriteAllBytes(toPath, www.bytes);
            if (!System.IO.File.Exists(toPath))
            {
                dcState = DeployConfigurationState.DEPLOY_ERROR;
                break;
            }
        }
        dcState = DeployConfigurationState.DEPLOY_SUCCESS;

        // Invoked at the end of the coroutine, on the Unity main thread.
        if (configFilesReady != null)
        {
            configFilesReady();
        }
        yield return null;
    }

    private static AndroidPlugin instance = null;
    
    /// <summary>
    /// Returns the current instance without creating one; null before the first GetInstance or
    /// after Release.
    /// </summary>
    public static AndroidPlugin Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Double-checked locking; this overload never starts config deployment.
    /// </summary>
    public static AndroidPlugin GetInstance()
    {
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new AndroidPlugin(null, null);
                }
            }
        }
        return instance;
    }

    /// <summary>
    /// If an instance already exists, pushConfig reruns the deployment with the new MonoBehaviour
    /// and callback.
    /// </summary>
    public static AndroidPlugin GetInstance(MonoBehaviour mono, OnConfigFilesReady readyCallback)
    {
        if (instance == null)
        {
            lock (_lock)
            {
                if (instance == null)
                {
                    instance = new AndroidPlugin(mono, readyCallback);
                }
            }
        }
        else
        {
            instance.pushConfig(mono, readyCallback);
        }
        return instance;
    }
}
