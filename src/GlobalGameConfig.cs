/*
 * Acts as the app-wide startup controller and settings holder, kept alive across scenes and
 * reached through the Ins singleton. Awake applies the channel presets, then, once the user
 * protocol has been accepted, runs a chain of steps: GetHttpsFile picks the URL scheme, GetConfig
 * loads the remote or bundled config, ParseConfig fills remoteConfig, and CheckUpdateSwitch either
 * shows an update prompt or calls StartInit. StartInit runs AfterProtocol, which waits for
 * permission answers and then launches the camera, analytics, entry parameters and location
 * lookup. Native Java callbacks, which may arrive off the main thread, queue actions in
 * callBackActList, and Update drains that list each frame. The static HttpHeader is shared by
 * every URL built here, so the scheme chosen early affects all later requests.
 */
using My_Umeng;
using System.Text;
using LitJson;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using System;
using System.Net.Sockets;
using UnityEngine.UI;
using System.Globalization;

/// <summary>
/// 游戏全局配置
/// </summary>
public class GlobalGameConfig : MonoBehaviour
{
    /// <summary>
    /// While this key exists, GiveMember keeps posting the stored day count; __GivenMember deletes
    /// the key only after a post gets a non-error reply.
    /// </summary>
    public const string GiveMemberDaysKey = "GiveMemberDaysKey";
    public const string CouponInfoKey = "CouponInfoKey";

    /// <summary>
    /// Shown by ReadUserProtocol only when PlayerPrefs has no "HasReadProtocolKey"; the startup
    /// chain waits on its close callback.
    /// </summary>
    [SerializeField]
    LaunchUserProtocol userProtocol;

    /// <summary>
    /// Opened by AfterProtocol when the config marks the server stopped, and by
    /// _CheckServerBulletin when the bulletin file holds -1.
    /// </summary>
    [SerializeField]
    ServerBulletin bulletin;

    /// <summary>
    /// Set once the bulletin file has been fetched with status 200; CheckServerBulletin keeps
    /// retrying until it is true.
    /// </summary>
    bool isGetServerBulletin;

    /// <summary>
    /// The getXxxResult flags mean "an answer has arrived", while storageResult and cameraResult
    /// hold the granted state; AfterProtocol polls the first pair before it reads the second.
    /// </summary>
    bool getStoragePermissionResult;
    bool getCameraPermissionResult;
    bool storageResult;
    bool cameraResult;
    public bool CameraPermission { get { return cameraResult; } }
    public bool StoragePermission { get { return storageResult; } }
    /// <summary>
    /// Records the last type passed to GetPermission, so that OnStorageResult and DelayShowRestart
    /// can tell which request an answer belongs to.
    /// </summary>
    PermissionType curPermission;
    int blackListCount;
    int curListIndex;
    bool needCloseUvc;
    /// <summary>
    /// Cast to int and passed as-is to the native GetPermission call, so the numeric values must
    /// stay as the native side expects them.
    /// </summary>
    public enum PermissionType
    {
        All = 0,
        Camera = 1,
        Storage = 3
    }
    /// <summary>
    /// On the vallanix_mobile sub-channel there is no native request: both permissions are marked
    /// answered and granted at once. Any other channel asks the Android activity and gets its
    /// answers later through OnPermissionResultCallBack.
    /// </summary>
    public void GetPermission(PermissionType type)
    {
        curPermission = type;
        if (Ins.CurSubChannel != SubChannel.vallanix_mobile)
        {
            // The answer comes back asynchronously, so callers must not read CameraPermission or
            // StoragePermission until the matching getXxxResult flag is set.
            unityActivity.Call("GetPermission", (int)type, new OnPermissionResultCallBack());
        }
        else
        {
            Ins.storageResult = true;
            Ins.getStoragePermissionResult = true;
            Ins.cameraResult = true;
            Ins.getCameraPermissionResult = true;
        }
    }
    /// <summary>
    /// Proxy for a native callback interface; the native side calls OnStorageResult and
    /// OnCameraResult by name. These calls can come from a non-Unity thread, so any work that
    /// touches Unity goes through callBackActList rather than running here.
    /// </summary>
    public class OnPermissionResultCallBack : AndroidJavaProxy
    {
        public OnPermissionResultCallBack() : base("com.vallanix.media.JXUnityActivity$OnPermissionResultCallBack") { }

        /// <summary>
        /// Stores the answer on the singleton. Only when the pending request was Storage-only does
        /// it queue ShowRestart, so a combined All request at startup never triggers the restart
        /// prompt.
        /// </summary>
        void OnStorageResult(bool state)
        {
            Ins.storageResult = state;
            Ins.getStoragePermissionResult = true;
            switch (Ins.curPermission)
            {
                case PermissionType.All:
                    break;
                case PermissionType.Camera:
                    break;
                case PermissionType.Storage:
                    // The lock pairs with the one in ExcuteCallBack, because Update drains this
                    // list on the main thread while this callback may be on another thread.
                    lock (Ins.callBackActList)
                    {
                        Ins.callBackActList.Add(Ins.ShowRestart);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only records the result; it queues nothing, so a camera answer never leads to a restart
        /// prompt.
        /// </summary>
        void OnCameraResult(bool state)
        {
            Ins.cameraResult = state;
            Ins.getCameraPermissionResult = true;
        }

    }
    /// <summary>
    /// Second half of startup, reached through StartInit once the update check has passed. It asks
    /// for all permissions and yields each frame until both answers have arrived, so on a device
    /// whose native side never answers this waits forever. It then either opens the stop-server
    /// bulletin or launches the media view, analytics, camera, entry parameters and location
    /// lookup.
    /// </summary>
    IEnumerator AfterProtocol()
    {
        //请求权限
        GetPermission(PermissionType.All);
        while (!getStoragePermissionResult || !getCameraPermissionResult)
        {
            yield return null;
        }
        Debug.Log("Permission_camera:"+ cameraResult + " storage:"+ storageResult);

        // A stopped server ends startup here, and FinishInit is never set on this path.
        if (remoteConfig.isStopServer)
        {
            bulletin.OpenIt();
            yield break;
        }
        else
        {
            // An exception from any launch step skips the remaining steps (for example, a failing
            // InitUpdateLog means GetEntranceInfo is never called). It is only logged.
            try
            {
                ImiMediaView.Instance.Launch();
                InitUpdateLog();
                // A device listed in the camera blacklist is forced to device choice 0 and never
                // initialises the camera. Otherwise the camera starts when no choice has been
                // stored yet, or when the stored choice is anything other than 0.
                if (remoteConfig.isCameraBlackList)
                {
                    Ins.IsOnlyKuwan = true;
                    PlayerPrefs.SetInt("DeviceChooseKey", 0);
                    PlayerPrefs.Save();
                }
                else if (PlayerPrefs.HasKey("DeviceChooseKey"))
                {
                    if (PlayerPrefs.GetInt("DeviceChooseKey") != 0)
                    {
                        InitCamera();
                    }
                }
                else
                {
                    InitCamera();
                }
                GetEntranceInfo();
                // Runs as a separate coroutine, so location data may still be loading after
                // FinishInit becomes true.
                StartCoroutine(GetLocationData());
            }
            catch(Exception e)
            {
                Debug.Log("__InitUpdateLog or GetEntranceInfo is wrong!!!   "+e.ToString());
                yield break;
            }
            finally
            {
                // Set in finally, so FinishInit becomes true even when a launch step threw and the
                // catch ended the coroutine.
                FinishInit = true;
            }
            yield break;
        }
    }

    /// <summary>
    /// Retries _CheckServerBulletin with no delay between attempts until one request returns status
    /// 200. Network and HTTP failures leave isGetServerBulletin false, so the loop keeps going.
    /// </summary>
    IEnumerator CheckServerBulletin(Action finishAct)
    {
        while (!isGetServerBulletin)
        {
            yield return StartCoroutine(_CheckServerBulletin(finishAct));
        }
    }

    IEnumerator _CheckServerBulletin(Action finishAct)
    {
        // The random number (1 to 999, since the int overload of Random.Range excludes its upper
        // bound) changes the query string on each request.
        using (UnityWebRequest request = UnityWebRequest.Get(HttpHeader + "://static-files.example/constantURL/keepdance/serverBulletin/controller.txt?" + UnityEngine.Random.Range(1,1000)))
        {
            yield return request.SendWebRequest();
            // Returning here without setting the flag is what makes the outer loop retry.
            if (request.isNetworkError)
            {
                Debug.Log(" _CheckServerBulletin    request.isNetworkError");
                yield break;
            }
            if (request.isHttpError || request.responseCode != 200)
            {
                Debug.Log(" _CheckServerBulletin    request.isHttpError || request.responseCode != 200");
                yield break;
            }
            isGetServerBulletin = true;
            int controllerNum = 0;
            // TryParse leaves 0 on a body that does not parse, and 0 takes the finishAct branch,
            // not the bulletin branch.
            Int32.TryParse(request.downloadHandler.text, out controllerNum);
            // Only an exact -1 opens the bulletin and withholds finishAct; any other number, for
            // example 0 or 5, calls finishAct.
            if (controllerNum == -1)
            {
                bulletin.OpenIt();
                yield break;
            }
            else
            {
                if (finishAct!=null)
                {
                    finishAct();
                }
                yield break;
            }
        }
    }

    #region UVC
    /// <summary>
    /// Invoked from ExcuteCallBack on the main thread, so it is able to start a coroutine.
    /// </summary>
    private void ShowRestart()
    {
        StartCoroutine(DelayShowRestart());
    }
    /// <summary>
    /// Waits two frames before opening the popup, then shows a restart notice chosen by
    /// curPermission. Its confirm action quits the app, because the permission only takes effect
    /// after a restart.
    /// </summary>
    IEnumerator DelayShowRestart()
    {
        yield return null;
        yield return null;
        string label = string.Empty;
        switch (curPermission)
        {
            // For All the label stays empty; only the Storage path in OnStorageResult queues this
            // method.
            case PermissionType.All:
                break;
            case PermissionType.Camera:
                label = "相机权限获取成功，您需要【重启应用】才能正常使用";
                break;
            case PermissionType.Storage:
                label = "存储权限获取成功，您需要【重启应用】才能正常使用";
                break;
        }
        MenuPopupBox.OpenItBackClose(label,11,               
               () =>
               {
                   Debug.Log("Get Storage Restart app");
                   Ins.QuitGame();
               },
               null, "确定", "取消", 3090, false);
    }

    /// <summary>
    /// Called from AfterProtocol when the camera is not blacklisted and the stored device choice
    /// allows it.
    /// </summary>
    void InitCamera()
    {
        Debug.Log("InitCamera----------");
        SetUvcConfig(false);
    }

    /// <summary>
    /// The parameter is overwritten, so GetCameraAccess always receives false whatever the caller
    /// passes. Access is requested only while USBCameraDetecter reports no access yet.
    /// </summary>
    void SetUvcConfig(bool state)
    {
        state = false;
        if (!USBCameraDetecter.Instance.IsGetCameraAccess)
        {
            StartCoroutine(USBCameraDetecter.Instance.GetCameraAccess(state));
        }
    }
    #endregion UVC

    #region 服务器时间
    /// <summary>
    /// Reads the server's Date response header, converts it to local time and compares it with the
    /// device clock. If the two are less than 24 hours apart, HttpHeader becomes "https"; otherwise
    /// it becomes "http". A request error leaves HttpHeader unchanged.
    /// </summary>
    IEnumerator IServerTime(string url)
    {
        Debug.Log("获取服务器时间");
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (!(request.isHttpError || request.isNetworkError))
            {
                // The lookup uses the exact key "DATE"; if the header dictionary stores the key
                // with different casing, s1 stays null and the method ends without changing
                // HttpHeader.
                Dictionary<string, string> d = request.GetResponseHeaders();
                string str = "DATE";
                string s1 = null;
                if (d != null && d.ContainsKey(str))
                {
                    d.TryGetValue(str, out s1);
                }
                if (s1 == null)
                {
                    Debug.Log("获取服务器时间失败 DATE is null");
                    yield break;
                }
                // GMT2Local returns DateTime.MinValue on a bad header, which gives a very large
                // hour difference and so selects "http".
                DateTime bjtime = GMT2Local(s1);//服务器当前的北京时间
                // Example: a server time of 10:00 and a local time of 13:30 give |3.5| hours,
                // which truncates to 3, so the result is "https".
                int hour = GetSubHours(bjtime, DateTime.Now);
                Debug.Log(url + " 的 北京时间：" + bjtime + "  本地时间： " + DateTime.Now + "  相差" + hour + "小时");
                if (hour < 24)
                {
                    HttpHeader = "https";
                }
                else
                {
                    HttpHeader = "http";
                }
            }
        }
    }
    /// <summary>
    ///  将 GMT 格式时间转化为本地时间
    /// </summary>
    /// <param name="gmt">GMT 格式的时间字符串</param>
    /// <returns></returns>
    public DateTime GMT2Local(string gmt)
    {
        // DateTime.MinValue is what the caller gets when the string does not parse, because the
        // catch below swallows every exception.
        DateTime dt = DateTime.MinValue;
        try
        {
            string pattern = string.Empty;
            // An offset form such as "... 08:12:31 +0800 GMT" has "GMT" removed and is parsed with
            // the zzz offset pattern.
            if (gmt.IndexOf("+0") != -1)
            {
                gmt = gmt.Replace("GMT", string.Empty);
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss zzz";
            }
            // This runs after the "+0" branch; since that branch already removed "GMT", this
            // pattern only applies to strings that have no "+0" and end in a literal GMT.
            if (gmt.ToUpper().IndexOf("GMT") != -1)
            {
                pattern = "ddd, dd MMM yyyy HH':'mm':'ss 'GMT'";
            }
            if (pattern != string.Empty)
            {
                // InvariantCulture matches English day and month names regardless of device
                // locale; AdjustToUniversal yields UTC, which is then converted to device local
                // time.
                dt = DateTime.ParseExact(gmt, pattern, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal);
                dt = dt.ToLocalTime();
            }
            else
            {
                // Strings that match neither form fall back to culture-dependent
                // Convert.ToDateTime, and its result is not converted to local time.
                dt = Convert.ToDateTime(gmt);
            }
        }
        catch
        {

        }
        return dt;
    }
    /// <summary>
    /// 计算时间差
    /// </summary>
    /// <param name="startTimer"></param>
    /// <param name="endTimer"></param>
    /// <returns></returns>
    public int GetSubHours(DateTime startTimer, DateTime endTimer)
    {
        //开始时间
        TimeSpan startTime = new TimeSpan(startTimer.Ticks);
        //结束时间
        TimeSpan endTime = new TimeSpan(endTimer.Ticks);
        //时间差
        TimeSpan sub = endTime.Subtract(startTime).Duration();
        // Duration makes the difference absolute, and the cast truncates toward zero, so 23.9
        // hours counts as 23 and order of arguments does not matter.
        return (int)sub.TotalHours;
    }
    #endregion

    #region 单例	

    /// <summary>
    /// Set in Awake by the first instance, or lazily by the Ins getter, which can run before Awake
    /// (ChannelConfig already uses Ins).
    /// </summary>
    static GlobalGameConfig ins = null;

    public static GlobalGameConfig Ins
    {
        get
        {

            // FindObjectOfType is only done while no instance is cached; if no GlobalGameConfig is
            // in the scene, Ins returns null and callers such as the Java callbacks would fail.
            if (ins == null)
            {

                ins = FindObjectOfType<GlobalGameConfig>();
            }
            return ins;
        }
    }
    #endregion

    #region 测试相关                
    /// <summary>
    /// True only while the running version is older than oldestVersion; CancelUpdate then quits
    /// instead of continuing startup.
    /// </summary>
    public bool HaveToUpdate { get; set; }
    /// <summary>
    /// Targeted upgrade. It applies only when updatePlayerList is non-empty and the config's
    /// updateNum is greater than the number stored under LocalUpdateNumKey (0 when absent). The
    /// stored player id is tested first, then DeviceAttr. On a match the prompt offers only update
    /// or quit.
    /// </summary>
    void CheckUpdateTarget()
    {
        //指定升级
        if (!string.IsNullOrEmpty(remoteConfig.updatePlayerList))
        {
            int localUpdateNum = 0;
            localUpdateNum = PlayerPrefs.GetInt(LocalUpdateNumKey, 0);
            if (remoteConfig.updateNum > localUpdateNum)
            {
                curApkUrl = HttpHeader + "://static-files.example/constantURL/keepdance/latest/updateConfig/keepdance.apk";
                if (PlayerPrefs.HasKey("PlayerIdKey"))
                {
                    // Contains is a substring test on the raw list text, so player id 12 also
                    // matches a list holding "123".
                    targetUpdateApk = remoteConfig.updatePlayerList.Contains(PlayerPrefs.GetInt("PlayerIdKey").ToString());
                    if (targetUpdateApk)
                    {
                        updateTip.OpenUpdateTip("您好，已有新版本可以升级，建议您升级到最新版本~", StartUpdateApk, QuitGame, "更新", "退出", 1);
                    }
                }
                // Reached only when the player-id check did not match or no player id was stored;
                // an empty DeviceAttr skips this test.
                if (!targetUpdateApk && !string.IsNullOrEmpty(DeviceAttr))
                {
                    targetUpdateApk = remoteConfig.updatePlayerList.Contains(DeviceAttr);
                    if (targetUpdateApk)
                    {
                        updateTip.OpenUpdateTip("您好，已有新版本可以升级，建议您升级到最新版本~", StartUpdateApk, QuitGame, "更新", "退出", 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares dot-separated versions part by part and returns -1, 0 or 1. Missing parts count as
    /// "0", and a part that is not numeric on either side falls back to ordinal string comparison.
    /// Example: "1.2.10" against "1.2.9" compares 1=1, 2=2, then 10&gt;9 and returns 1; "1.2"
    /// against "1.2.0" pads to "0" and returns 0.
    /// </summary>
    private static int CompareVersion(string a, string b)
    {
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int k = 0; k < Math.Max(pa.Length, pb.Length); k++)
        {
            string sa = k < pa.Length ? pa[k] : "0";
            string sb = k < pb.Length ? pb[k] : "0";
            int na, nb;
            // Both parts must parse for a numeric compare; "1.2a" against "1.2" compares "2a" with
            // "2" as text.
            int c = (int.TryParse(sa, out na) && int.TryParse(sb, out nb)) ? na.CompareTo(nb) : string.Compare(sa, sb);
            if (c != 0)
            {
                return Math.Sign(c);
            }
        }
        return 0;
    }

    /// <summary>
    /// Called from ParseConfig's finally block, so it runs after every parse attempt. Each path
    /// ends in one of three things: a prompt whose buttons lead to StartUpdateApk, QuitGame or
    /// SkipVersion; a direct StartInit; or, for a targeted update, only that prompt. This is the
    /// only place where startup continues from the config step.
    /// </summary>
    void CheckUpdateSwitch()
    {
        CheckUpdateTarget();
        // A targeted update has already shown its prompt, so StartInit is not called here; startup
        // continues only through the prompt's buttons.
        if (targetUpdateApk)
        {
            return;
        }
        // The channel-wide check only applies when updateChannel contains this build's UmengName,
        // which is also a substring test.
        if (!string.IsNullOrEmpty(remoteConfig.updateChannel) && remoteConfig.updateChannel.Contains(UmengName))
        {
            if (!string.IsNullOrEmpty(remoteConfig.oldestVersion) && !string.IsNullOrEmpty(remoteConfig.lastestVersion))
            {
                // Example: app "2.0.1" with oldestVersion "2.1.0" gives -1, which forces the
                // update; "2.1.0" against the same value gives 0, which does not.
                int existVersion = CompareVersion(Application.version, remoteConfig.oldestVersion);
                // The APK path is built from UmengName, so each channel downloads its own package.
                curApkUrl = String.Format(HttpHeader + "://static-files.example/constantURL/keepdance/latest/{0}Channel/keepdance_{0}.apk", UmengName);

                //当前版本已停止维护   强制升级
                if (existVersion == -1)
                {
                    HaveToUpdate = true;
                    updateTip.OpenUpdateTip("当前版本已停止维护，请您更新到最新版本，谢谢~", StartUpdateApk, QuitGame, "更新", "退出", 1);
                }
                else
                {
                    // Not forced: newer than or equal to oldestVersion, so the user may skip or
                    // cancel.
                    HaveToUpdate = false;
                    //有最新版本
                    if (CompareVersion(Application.version, remoteConfig.lastestVersion) == -1)
                    {
                        if (PlayerPrefs.HasKey(SkipVersionKey))
                        {
                            // The prompt reappears only when the skipped version stored earlier
                            // differs from the current lastestVersion; skipping "2.3.0" silences
                            // prompts until the config names a newer one.
                            if (!PlayerPrefs.GetString(SkipVersionKey).Equals(remoteConfig.lastestVersion))
                            {
                                updateTip.OpenUpdateTip("已有新版本可以升级，建议您升级到最新版本~", StartUpdateApk, SkipVersion, "更新", "跳过该版本", 1);
                            }
                            else
                            {
                                StartInit();
                            }
                        }
                        else
                        {
                            updateTip.OpenUpdateTip("已有新版本可以升级，建议您升级到最新版本~", StartUpdateApk, SkipVersion, "更新", "跳过该版本", 1);
                        }
                    }
                    else
                    {
                        StartInit();
                    }
                }
            }
            else
            {
                StartInit();
            }
        }
        else
        {
            StartInit();
        }
    }

    public bool IsUpdatingApk { get; set; }
    /// <summary>
    /// Starts the download coroutine and shows the progress UI; curApkUrl must already have been
    /// set by one of the update checks.
    /// </summary>
    void StartUpdateApk()
    {
        IsUpdatingApk = true;
        StartCoroutine(DownloadApk(curApkUrl));
        ShowDownloadProgress();
    }

    void ShowDownloadProgress()
    {
        updateProgress.ShowProgress();
    }

    /// <summary>
    /// Disposes any in-flight download. A forced update (HaveToUpdate) quits the app; otherwise
    /// startup resumes through StartInit.
    /// </summary>
    public void CancelUpdate()
    {
        if (HaveToUpdate)
        {
            if (downloadApkRequest != null)
            {
                downloadApkRequest.Dispose();
                downloadApkRequest = null;
            }
            QuitGame();
        }
        else
        {
            if (downloadApkRequest != null)
            {
                downloadApkRequest.Dispose();
                downloadApkRequest = null;
            }
            StartInit();
        }
    }

    /// <summary>
    /// Downloads the whole APK into memory, writes it under persistentDataPath with the channel
    /// name in the file name, then hands the path to a native installer class. On failure the
    /// progress panel shows a message and startup does not resume by itself.
    /// </summary>
    IEnumerator DownloadApk(string apkUrl)
    {
        // Kept in a public field rather than a using block so CancelUpdate can dispose it
        // mid-download.
        downloadApkRequest = UnityWebRequest.Get(apkUrl);                 
        yield return downloadApkRequest.SendWebRequest();
        // After CancelUpdate has disposed the request and set this field to null, reading it here
        // would throw once the yield returns.
        if (downloadApkRequest.isHttpError || downloadApkRequest.isNetworkError)
        {            
            Debug.LogError("UpdateAPK_   Download apk file fail!");
            updateProgress.SetTitleLabel("应用下载失败，请退出应用后重试，谢谢~");
        }
        else
        {
            // 拿到文件内容
            // 像正常下载文件一样保存到本地(一般放工程外面的目录)
            string tempApkPath = Application.persistentDataPath + "/keepdance_" + UmengName + ".apk";        
            try
            {
                GameManager.WriteFileToDisk(tempApkPath, downloadApkRequest.downloadHandler.data);
                using (AndroidJavaObject obj = new AndroidJavaObject("com.vallanix.androidtools.ReInstallApk"))
                {
                    // The native call needs the current activity, which Awake stored in
                    // unityActivity.
                    obj.Call("InstallApk", unityActivity, tempApkPath);
                }
            }catch (Exception ex)
            {
                updateProgress.SetTitleLabel("apk文件写入失败，请退出应用后重试，谢谢~");
                Debug.LogError("apk文件写入失败");
                Debug.LogException(ex);
            }
          
        }
    }

    /// <summary>
    /// Remembers lastestVersion as skipped so CheckUpdateSwitch does not prompt for it again, then
    /// continues startup.
    /// </summary>
    void SkipVersion()
    {
        PlayerPrefs.SetString(SkipVersionKey, remoteConfig.lastestVersion);
        PlayerPrefs.Save();
        StartInit();
    }

    /// <summary>
    /// Single entry into the post-config phase; every non-blocking branch of the update logic ends
    /// here.
    /// </summary>
    void StartInit()
    {
        Debug.Log("StartInit----------");
        StartCoroutine(AfterProtocol());
    }

    #endregion

    #region APK更新

    /// <summary>
    /// Set by CheckUpdateTarget and read by CheckUpdateSwitch to stop the channel-wide check after
    /// a targeted prompt.
    /// </summary>
    bool targetUpdateApk;
    const string LocalUpdateNumKey = "LocalUpdateNumKey";
    /// <summary>
    /// Public so other code can reach the running download; null when no download has started or
    /// after cancellation.
    /// </summary>
    public UnityWebRequest downloadApkRequest = null;
    string curApkUrl;
    const string SkipVersionKey = "SkipVersionKey";
    /// <summary>
    /// 远端配置表
    /// </summary>
    public RemoteConfig remoteConfig;

    [SerializeField]
    MenuUpdateApk updateTip;

    [SerializeField]
    MenuUpdateProgress updateProgress;

    #endregion APK更新

    #region 入口 参数获取自驱动

    /// <summary>
    /// Native communication controller, obtained in GetEntranceInfo and kept so its Start listener
    /// stays registered.
    /// </summary>
    AndroidJavaObject imiCommCtrl;
    /// <summary>
    /// Cached native camera controller, created lazily by SetIxridexCameraState.
    /// </summary>
    AndroidJavaObject ixridexCameraObj;
    [NonSerialized]
    public string EntranceMaterialNo;
    [NonSerialized]
    public EntranceType CurEntranceType;

    /// <summary>
    /// Shape of the JSON that the native side sends with the launch or open request; LitJson fills
    /// the fields by name. Mode and functionId are string codes, and the value meanings in the
    /// inline comments are only those comments' account.
    /// </summary>
    public class OpenParams
    {
        public string mode;    // "0"遥控控制     "1"二维码控制
        public string functionId; // "0"家庭互动       "1"舞蹈点播  "2"课程  "3"重试   "4"AR
        public string danceId; //舞蹈ID
    }

    /// <summary>
    /// Native listener for open requests that arrive while the app is running; it updates the same
    /// entrance fields that GetEntranceInfo fills at launch.
    /// </summary>
    public class OnReceiverListener : AndroidJavaProxy
    {
        public OnReceiverListener() : base("com.vallanix.media.JXCommunicationController$OnReceiverListener") { }

        #region Params
        /// <summary>
        /// An empty object "{}" means no parameters and changes nothing. On gartatia only danceId
        /// is used, and a non-empty id selects Dance. Elsewhere functionId "1" selects Dance with
        /// that id, and functionId "0" maps mode "0", "1" and "2" to MainMenu, Children and
        /// Classic, with any other mode giving None.
        /// </summary>
        void OnOpenParams(string json)
        {
            if (!json.Equals("{}"))
            {
                OpenParams op = JsonMapper.ToObject<OpenParams>(json);
                // A non-null op with a null functionId would still throw at the Equals call below.
                if (op == null)
                {                    
                    return;
                }
                if (Ins.PlatformMode == PlatformType.gartatia)
                {
                    Ins.EntranceMaterialNo = op.danceId;
                    if (!string.IsNullOrEmpty(Ins.EntranceMaterialNo))
                    {
                        Ins.CurEntranceType = EntranceType.Dance;
                    }
                    return;
                }
                // Other functionId values, for example "3", leave the current entrance state
                // untouched.
                if (op.functionId.Equals("1"))
                {
                    Ins.CurEntranceType = EntranceType.Dance;
                    Ins.EntranceMaterialNo = op.danceId;
                }else if (op.functionId.Equals("0"))
                {
                    switch (op.mode)
                    {
                        case "0":
                            Ins.CurEntranceType = EntranceType.MainMenu;
                            break;
                        case "1":
                            Ins.CurEntranceType = EntranceType.Children;
                            break;
                        case "2":
                            Ins.CurEntranceType = EntranceType.Classic;
                            break;
                        default:
                            Ins.CurEntranceType = EntranceType.None;
                            break;
                    }
                }              
            }
        }
        #endregion
    }

    #endregion 入口

    #region 渠道号配置

    /// <summary>
    /// 渠道(友盟等)的名字  如果为空 则为当前平台名
    /// </summary>
    [Header("渠道(友盟等)的名字  如果为空 则为当前平台名")]
    [SerializeField]
    string umengName = null;

    [Header("非主渠道的 子渠道")]
    public SubChannel CurSubChannel;

    [Header("是否打开联系客服")]
    public bool IsOpenServicer;

    [Header("是否显示核心玩法的logo")]
    public bool IsShowInGameLogo;

    [Header("是否是华为渠道")]
    public bool IsHuaWeiChannel = false;

    [Header("是否是合作方渠道")]
    public bool IsBrasatorChannel = false;

    [Header("是否打开usb监测")]
    public bool IsOpenUsbDetect;

    [Header("是否是debug模式")]
    public bool IsDebug;

    [Header("是否是使用debug的热更资源地址")]
    public bool IsDebugUpdateAddress;

    string deviceAttr;

    string deviceInfo1;

    /// <summary>
    /// Fetched from native code on first use and cached; an empty result is fetched again on the
    /// next read. Used in the blacklists, update lists and analytics profile.
    /// </summary>
    public string DeviceAttr
    {
        get
        {
            if (string.IsNullOrEmpty(deviceAttr) || deviceAttr.Equals(string.Empty))
            {
                deviceAttr = AndroidUtils.GetInstance().GetDeviceAttr();
            }
            return deviceAttr;
        }
    }
    
    /// <summary>
    /// Same lazy caching as DeviceAttr, using native device info index 1.
    /// </summary>
    public string DeviceInfo1
    {
        get
        {
            if (string.IsNullOrEmpty(deviceInfo1) || deviceInfo1.Equals(string.Empty))
            {
                deviceInfo1 = AndroidUtils.GetInstance().GetDeviceInfo(1);
            }
            return deviceInfo1;
        }
    }

    /// <summary>
    /// An inspector value, or one set by a channel preset such as zentevik's "FP" or a
    /// sub-channel's enum name, wins; when it is empty, the platform enum name is used. It names
    /// channel APK files and is matched against updateChannel and uvcBlackList.
    /// </summary>
    public string UmengName
    {
        get
        {
            if (umengName == null || string.IsNullOrEmpty(umengName) || umengName.Equals(string.Empty))
            {

                return PlatformMode.ToString();
            }
            else
            {
                return umengName;
            }
        }
    }

    #endregion 渠道号配置

    #region 入口需要的配置

    /// <summary>
    /// Read in ReadUserProtocol from the presence of "HasReadProtocolKey"; InitUpdateLog only
    /// starts analytics when it is true.
    /// </summary>
    [NonSerialized]
    public bool HasReadProtocol;

    [NonSerialized]
    public float SignInStartTime;

    [Header("是否打开AR模式")]
    public bool IsOpenArMode;

    [Header("非四大渠道的渠道，仅热更地址用")]
    public string OtherChannel = null;

    #endregion 入口需要的配置

    #region 版本配置

    [NonSerialized]
    public bool IsOpenQualityConfig = false;
    [NonSerialized]
    public bool IsOpenSpeedConfig = false;

    [NonSerialized]
    public bool Switch_QualityConfig;
    [NonSerialized]
    public bool Switch_SpeedConfig;

    [NonSerialized]
    public bool Switch_Ad;

    [NonSerialized]
    public bool IsSwitchVallanixPay;

    [NonSerialized]
    public bool IsFetchRemoteData;

    [NonSerialized]
    public bool FinishInit;

    #endregion 版本配置

    #region 姿态估计相关配置

    public static bool IsCalculateSkeleton;

    /// <summary>
    /// 演示模式
    /// The launch scene's Inspector value (serialized, so the scene can turn guest play on).
    /// </summary>
    public bool IsOpenGuest = false;

    /// <summary>
    /// 人体识别功能
    /// </summary>
    [NonSerialized]
    public bool IsShowSkeleton = false;

    /// <summary>
    /// 摄像头管理
    /// </summary>
    [NonSerialized]
    public bool IsNewCameraModel;

    [NonSerialized]
    public CameraQuality CurCameraQuality;
    #endregion 姿态估计相关配置

    #region USB相机 和 NET相机
    [NonSerialized]
    public bool IsUseUnityCam = false;
    [NonSerialized]
    public bool IsOpenCamera_Weltenia = false;
    public static bool IsNatCam = true;
    [System.NonSerialized]
    public bool IsOpenDeviceChoose = true;
    #endregion

    #region 优惠券
    /// <summary>
    /// 是否是在使用优惠券
    /// </summary>
    [NonSerialized]
    public bool IsUsingCoupon;

    /// <summary>
    /// 优惠券使用成功
    /// </summary>
    [NonSerialized]
    public bool IsUsedCoupon;
    #endregion

    #region 渠道包月相关
    /// <summary>
    /// 玩游戏吧  不限制摄像头
    /// </summary>
    [NonSerialized]
    public bool IsOnlyKuwan = false;

    /// <summary>
    /// 渠道的包月ID
    /// </summary>
    [NonSerialized]
    public string[] PelneLinProductIdArray;
    #endregion 

    #region AVPro相关

    /// <summary>
    /// PlayerPrefs key read in ChannelConfig; when absent, UseAVProVideo keeps whatever the channel
    /// presets set.
    /// </summary>
    public const string UseAvProKey = "UseAvProKey";
    [NonSerialized]
    public bool UseAVProVideo = false;
    [NonSerialized]
    public bool IsOnlinePlay = false;

    [NonSerialized]
    public bool UseUnityVideoPlayerWhenPreview = false;

    [NonSerialized]
    public bool IsWXAppLogin;
    #endregion AVPro相关

    #region 平台相关

    [NonSerialized]
    public bool IsOpenEntrance = true;

    [NonSerialized]
    public bool IsOpenNovicePoster = true;

    [NonSerialized]
    public bool IsUpdateLog = true;

    /// <summary>
    /// These inspector values are defaults; SetMainChannelConfig and SetSubChannelConfig overwrite
    /// several of them in Awake.
    /// </summary>
    [Header("当前服务器")]
    public ServerModeEnum ServerMode = ServerModeEnum.SERVER_DEBUG;
    [Header("当前平台")]
    public PlatformType PlatformMode = PlatformType.vallanix;
    [Header("是否退至后台杀进程")]
    public bool IsOpenActivityStopListener = true;
    [Header("切换设备时是否自动重启应用")]
    public bool IsAutoRestartAPP = true;
    [Header("摄像头用户读取摄像头分辨率，0为按以前的规则读取")]
    public Vector2Int CameraTexSize = Vector2Int.zero;
    #endregion 

    #region Native调用相关
    /// <summary>
    /// The current Android activity, read once in Awake, used for permission requests, APK install
    /// and camera control.
    /// </summary>
    AndroidJavaObject unityActivity;
    #endregion Native调用相关


    #region 锁付费
    [NonSerialized]
    public bool IsLockVIP = true;
    #endregion 锁付费    

    #region 帮助二维码
    /// <summary>
    /// Field initializers run when the component is created and read HttpHeader at that moment, so
    /// these addresses keep the scheme in effect then and do not follow later changes made by
    /// GetHttpsFile or IServerTime.
    /// </summary>
    [NonSerialized]
    public string HelpQrCodeAddress = HttpHeader + "://static-files.example/constantURL/keepdance/common/Qr_FAQ.png";
    #endregion 

    #region APP二维码 广告海报
    [NonSerialized]
    public string AppQrCodeAddress = HttpHeader + "://static-files.example/constantURL/keepdance/common/Qr_MobileApp.png";

    [NonSerialized]
    public string AdPosterAddress = HttpHeader + "://static-files.example/constantURL/keepdance/ad_resources/Ad_vallanix.png";
    [NonSerialized]
    public string ServicerQrCodeAddress = HttpHeader + "://static-files.example/constantURL/keepdance/common/Qr_Servicer.jpg";
    #endregion 帮助二维码

    [NonSerialized]
    public bool AppNameSuffix_Tv = true;

    [NonSerialized]
    public float DelayGetRankTime = 2;

    #region 地址 & 服务器加密相关

    /// <summary>
    /// Static and shared by every URL built in this class; starts as "https" and is reassigned by
    /// GetHttpsFile before the config request.
    /// </summary>
    public static string HttpHeader = "https";
    #endregion 服务器加密


    #region 服务器域名统一管理

    /// <summary>
    /// Public IP text, filled by GetIpAddr and inserted into the location query.
    /// </summary>
    string ipv4Addr=string.Empty;
    /// <summary>
    /// Each lookup stage keeps an attempt count and a success flag; GetLocationData uses both to
    /// cap retries.
    /// </summary>
    int getLocationDataTimes = 0;
    bool isGetLocationData = false;
    int getBaiduAKsTimes =0;
    bool isGetBaiduAKs=false;
    int getIpAddrTimes = 0;
    bool isGetIpAddrTimes = false;
    /// <summary>
    /// 当前省份
    /// </summary>
    [NonSerialized]
    public string CurProvince = "unknown";
    /// <summary>
    /// 当前城市
    /// </summary>
    [NonSerialized]
    public string CurCity = "unknown";
    string[] baiduAKs;

    /// <summary>
    /// Returns a host and path without a scheme; the debug inspector flag switches it to the beta
    /// resource set.
    /// </summary>
    public static string UpdateAddress
    {
        get {
            if (Ins.IsDebugUpdateAddress)
            {
                return "static-files.example/constantURL/KeepDanceResources/Dance_beta_online";
            }
            else
            {
                return "static-files.example/constantURL/KeepDanceResources/Dance_common_online";
            }
        }
    }

    /// <summary>
    /// A non-empty OtherChannel replaces the platform name in the release-version file, and the
    /// path is grouped by Application.version.
    /// </summary>
    public string ChannelReleaseAddress
    {
        get {
            if (OtherChannel != null && !string.IsNullOrEmpty(OtherChannel))
            {
                return HttpHeader+"://static-files.example/constantURL/KeepDanceResources/" + Application.version + "/ReleaseVersion_"+OtherChannel+".txt";
            }
            return HttpHeader+"://static-files.example/constantURL/KeepDanceResources/" + Application.version + "/ReleaseVersion_"+PlatformMode.ToString()+".txt";
        }
    }

    public static string LocalAssetPath
    {
        get { return Application.temporaryCachePath + AppConst.BundlePath; }
    }

    /// <summary>
    /// Three stages, each retried in turn: the public IP (up to 3 tries), the key list (up to 3
    /// tries), then one location request per key in order until one succeeds. If no keys arrive,
    /// CurProvince and CurCity stay "unknown".
    /// </summary>
    IEnumerator GetLocationData()
    {
        // An IP lookup that fails all three tries is not fatal; the location request is then sent
        // with an empty ip parameter.
        while(!isGetIpAddrTimes && getIpAddrTimes<3)
        {
            yield return StartCoroutine(GetIpAddr());
        }
        while(!isGetBaiduAKs && getBaiduAKsTimes < 3)
        {
            yield return StartCoroutine(GetBaiduAKs());
        }
       
        if(baiduAKs!=null && baiduAKs.Length>0)
        {
            // Example: with keys "a,b,c", the first call uses "a"; after an error the counter is
            // 1, so the next call uses "b", and after three failures the loop stops.
            while (!isGetLocationData && getLocationDataTimes < baiduAKs.Length)
            {
                yield return StartCoroutine(_GetLocationData());
            }
        }
        else
        {
            Debug.Log("location:  getData failed");
        }
        
    }

    /// <summary>
    /// Reads a comma-separated key list; each attempt increases the counter whether it succeeded or
    /// not, so GetLocationData stops after three tries.
    /// </summary>
    IEnumerator GetBaiduAKs()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(HttpHeader + "://static-files.example/constantURL/keepdance/common/baiduAKs.txt?" + UnityEngine.Random.Range(1, 1000)))
        {
            yield return request.SendWebRequest();
            if (!request.isHttpError && !request.isNetworkError && request.downloadHandler != null && request.downloadHandler.text != null)
            {
                // Splitting keeps empty entries, so a trailing comma adds an empty key that is
                // still tried in turn.
                baiduAKs = request.downloadHandler.text.Split(new char[]{','});
                isGetBaiduAKs = true;
            }
            getBaiduAKsTimes++;
            if(getBaiduAKsTimes>=3)
            {
                Debug.Log("location:  getAKs failed");
            }
        }
    }

    /// <summary>
    /// Fetches the caller's public IPv4 address as text and removes newline, space, tab and
    /// carriage-return characters so it can go straight into a query string.
    /// </summary>
    IEnumerator GetIpAddr()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(HttpHeader+"://ipv4.icanhazip.com/?" + UnityEngine.Random.Range(1, 1000)))
        {
            yield return request.SendWebRequest();
            if (!request.isHttpError && !request.isNetworkError && request.downloadHandler != null && request.downloadHandler.text != null)
            {
                ipv4Addr = request.downloadHandler.text.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\r", string.Empty);
                isGetIpAddrTimes = true;
            }
            getIpAddrTimes++;
            if(getIpAddrTimes>=3)
            {
                 Debug.Log("location:  getIpAddrTimes  failed");
            }
        }
    }

    /// <summary>
    /// One location attempt using the key at index getLocationDataTimes. The counter is increased
    /// before any check, so a failed attempt moves the next call to the next key.
    /// </summary>
    IEnumerator _GetLocationData()
    {
        using (UnityWebRequest request = UnityWebRequest.Get("http://api.map.baidu.com/location/ip?ip="+ipv4Addr+"&coor=bd09ll&ak=" + baiduAKs[getLocationDataTimes]))
        {
            yield return request.SendWebRequest();
            getLocationDataTimes++;
            if (request.isHttpError || request.isNetworkError)
            {               
                yield break;
            }
            if (request.downloadHandler == null)
            {
                yield break;
            }                              

            // Marked as done before the body is parsed, so a reply without the expected fields
            // ends the search and leaves the "unknown" defaults.
            isGetLocationData = true;

            string str = request.downloadHandler.text;
            JsonData returnjson = JsonMapper.ToObject(str);
            // Each level is checked with IDictionary.Contains before it is indexed, because
            // LitJson throws when a JsonData object is indexed with an absent key.
            if(((IDictionary)returnjson).Contains("content") && returnjson["content"]!=null)
            {
                JsonData contentJson= returnjson["content"];
                if (((IDictionary)contentJson).Contains("address_detail") && contentJson["address_detail"]!=null)
                {
                    JsonData content_address_detailJson = contentJson["address_detail"];
                    if (((IDictionary)content_address_detailJson).Contains("province") && content_address_detailJson["province"] != null)
                    {
                        CurProvince = content_address_detailJson["province"].ToString();
                    }
                    if (((IDictionary)content_address_detailJson).Contains("city") && content_address_detailJson["city"] != null)
                    {
                        CurCity = content_address_detailJson["city"].ToString();
                    }
                }
            }
            
        }
    }
    #endregion 服务器域名统一管理

    #region 游戏赠送会员天数监听

    /// <summary>
    /// Serialized by LitJson to an object with a single day field as the request body.
    /// </summary>
    struct GiveMemberInfo
    {
        public int day;

        public GiveMemberInfo(int day)
        {
            this.day = day;
        }
    }


    /// <summary>
    /// Starts posting only when a pending day count is stored; there is no other guard, so calling
    /// this again while a post is pending starts a second loop.
    /// </summary>
    public void GiveMember()
    {
        if (PlayerPrefs.HasKey(GiveMemberDaysKey))
        {
            StartCoroutine(_GiveMember());
        }
    }

    /// <summary>
    /// Retries __GivenMember with no delay until one request returns without a network or HTTP
    /// error.
    /// </summary>
    IEnumerator _GiveMember()
    {
        while (!isGiven)
        {
            yield return StartCoroutine(__GivenMember());
        }
    }


    bool isGiven;
    /// <summary>
    /// Posts the stored day count with the session tokens and device headers. Only a reply without
    /// a network or HTTP error marks the gift as sent and removes the stored key; an error reply
    /// leaves both unchanged for the next try.
    /// </summary>
    IEnumerator __GivenMember()
    {
        // GetInt returns 0 if the key vanished between GiveMember and this call.
        int day = PlayerPrefs.GetInt(GiveMemberDaysKey);
        string data = JsonMapper.ToJson(new GiveMemberInfo(day));
        Debug.Log("give  _day: " + day);
        byte[] postData = Encoding.UTF8.GetBytes(data);
        using (UnityWebRequest webRequest = new UnityWebRequest(HttpHeader + "://api-server.example/oauth/member/giftMember", "POST"))
        {
            webRequest.uploadHandler = new UploadHandlerRaw(postData);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/json");
            webRequest.SetRequestHeader("Accept", "application/json");
            webRequest.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            webRequest.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("access-token", NetworkClass.token_access);
            webRequest.SetRequestHeader("refresh-token", NetworkClass.token_refresh);

            // On Android the logged-in account id is sent; on every other platform a temporary id
            // from DanceNetwork is used.
            if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                webRequest.SetRequestHeader("player-id", GameManager.Ins.AccountMgr.userData.id.ToString());
            }
            else
            {
                //临时ID
                webRequest.SetRequestHeader("player-id", DanceNetwork.tempId);
            }
            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                yield break;
            }
            if (webRequest.downloadHandler != null)
            {
                Debug.Log(" __GivenMember:  " + webRequest.downloadHandler.text);
            }
            else
            {
                Debug.Log(" __GivenMember:  webRequest.downloadHandler is null");
            }
            // A reply body is not inspected, so any non-error status counts as success.
            isGiven = true;
            PlayerPrefs.DeleteKey(GiveMemberDaysKey);
            PlayerPrefs.Save();
        }
    }

    #endregion 游戏赠送会员天数监听

    #region 配置初始化

    /// <summary>
    /// Calls afterReadAct at once when the protocol was accepted on an earlier launch; otherwise it
    /// opens the protocol panel and defers the call to the panel's callback, which holds up the
    /// whole startup chain.
    /// </summary>
    private void ReadUserProtocol(Action afterReadAct)
    {
        HasReadProtocol = PlayerPrefs.HasKey("HasReadProtocolKey");

        if (HasReadProtocol)
        {
            afterReadAct();
        }
        else
        {
            userProtocol.OpenIt(() =>
            {
                afterReadAct();
            });
        }

    }


    /// <summary>
    /// Stores the user's device choice (read by AfterProtocol on the next launch, where 0 skips
    /// camera start) and quits one frame later, so the choice applies after a restart.
    /// </summary>
    public void SetDeviceType(DeviceType type)
    {
        PlayerPrefs.SetInt("DeviceChooseKey", (int)type);
        PlayerPrefs.Save();
        StartCoroutine(DelayQuit());
    }
    IEnumerator DelayQuit()
    {
        yield return null;
        QuitGame();
    }

    /// <summary>
    /// Order matters: ChannelConfig must run before the startup chain, because PlatformMode and
    /// UmengName feed the URL, config and update decisions. The singleton is only set when no
    /// instance is cached, and DontDestroyOnLoad keeps this object across scene loads.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // UnityPlayer.currentActivity exists only in Android builds; the class wrapper is disposed
        // at once while the activity reference is kept.
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            unityActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // This runs before ins is assigned; its use of Ins goes through FindObjectOfType.
        ChannelConfig();
        ClearOldData();
        // 限制帧数
        Application.targetFrameRate = 60;
        //添加DontDestroyOnLoad

        if (ins == null)
        {
            ins = this;
        }
        DontDestroyOnLoad(this.gameObject);
        // The chain continues with GetHttpsFile → GetConfig → ParseConfig → CheckUpdateSwitch →
        // StartInit.
        ReadUserProtocol(() =>
        {
           // 获取文件
            StartCoroutine(GetHttpsFile());
        });

    }

    void Update()
    {
        ExcuteCallBack();
    }

    /// <summary>
    /// Runs queued native callbacks on the main thread, then empties the list, all under the same
    /// lock the producers use. An action that throws leaves the rest of the list for the next
    /// frame, including the one that threw.
    /// </summary>
    void ExcuteCallBack()
    {
        lock (callBackActList)
        {
            foreach (var act in callBackActList)
            {
                act();
            }
            callBackActList.Clear();
        }
    }

    /// <summary>
    /// Shared between native callback threads and the main thread; always lock it when adding.
    /// </summary>
    public List<Action> callBackActList = new List<Action>();
    int i = 3;
    /// <summary>
    /// Downloads a JSON file over a fixed https address and sets HttpHeader from it. "https"
    /// applies when httpsChannel contains the platform name, unless httpUserAttr also contains
    /// DeviceAttr, which gives "http". No file, a parse error, or a platform not in httpsChannel
    /// all give "http". A file without httpsChannel leaves the default. Always ends by starting
    /// GetConfig.
    /// </summary>
    IEnumerator GetHttpsFile()
    {
        bool isGetFile = false;
        float startTime = Time.time;
        string headerJs = null;

        using (UnityWebRequest request = UnityWebRequest.Get("https://static-files.example/constantURL/keepdance/config/netChannelHeader.json"))
        {
            yield return request.SendWebRequest();

            // A non-200 status is treated as failure even when Unity reports no HTTP error.
            if (request.isHttpError || request.isNetworkError || request.responseCode != 200)
            {
                isGetFile = false;
            }
            else if (request.downloadHandler != null)
            {
                headerJs = request.downloadHandler.text;
                isGetFile = true;
            }
        }

        // 7秒超时
        while (!isGetFile && Time.time - startTime < 7)
        {
            // When the fetch failed, this waits in 1-second steps until 7 seconds have passed
            // since the start before falling back to "http". isGetFile cannot change inside the
            // loop.
            yield return new WaitForSeconds(1);
        }

        if (isGetFile)
        {
            try
            {
                JsonData Json = JsonMapper.ToObject(headerJs);
                if (Json != null)
                {
                    if (((IDictionary)Json).Contains("httpsChannel"))
                    {
                        // Substring test on the raw JSON text of the field, so a platform name
                        // that is part of a longer listed name also matches.
                        if (Json["httpsChannel"] != null && Json["httpsChannel"].ToString().Contains(PlatformMode.ToString()))
                        {
                            HttpHeader = "https";
                            if (((IDictionary)Json).Contains("httpUserAttr"))
                            {                                
                                // Per-device override: a listed device attribute forces "http"
                                // even on an https channel.
                                if (Json["httpUserAttr"] != null && Json["httpUserAttr"].ToString().Contains(DeviceAttr))
                                {
                                    HttpHeader = "http";
                                }
                                else
                                {
                                    HttpHeader = "https";
                                }
                            }
                        }
                        else
                        {
                            HttpHeader = "http";
                        }
                    }
                    Debug.Log("netHeader解析完毕");
                }
            }
            catch (Exception)
            {
                HttpHeader = "http";
                Debug.LogError("netHeader解析异常");
            }
        }
        else
        {
            HttpHeader = "http";
            Debug.Log("未获取到netHeader文件");
        }
        // GetConfig reads the static HttpHeader, so it must start only after the scheme is
        // decided.
        StartCoroutine(GetConfig());
    }

    /// <summary>
    /// Fetches the remote config. Any failure, non-200 status or missing body falls back to the
    /// bundled copy through GetLocalConfig; both paths end in ParseConfig.
    /// </summary>
    IEnumerator GetConfig()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(HttpHeader + "://static-files.example/constantURL/keepdance/config/config.json"))
        {
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError || request.responseCode != 200)
            {
                GetLocalConfig();
            }
            else
            {
                if (request.downloadHandler != null)
                {
                    //远程配置读取成功，读取云端配置
                    Debug.Log("读取线上配置");
                    ParseConfig(request.downloadHandler.text);
                }
                else
                {
                    GetLocalConfig();
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh RemoteConfig from JSON, reading each key only when it is present and not
    /// null, so absent keys keep RemoteConfig's defaults. On an exception it logs the error and
    /// parses the bundled config instead. CheckUpdateSwitch in finally runs whether parsing
    /// succeeded or threw.
    /// </summary>
    void ParseConfig(string configStr)
    {
        try
        {
            // Replaced before parsing, so values from an earlier parse never carry over.
            remoteConfig = new RemoteConfig();
            JsonData Json = JsonMapper.ToObject(configStr);
            if (Json != null)
            {
                #region 升级配置

                if (((IDictionary)Json).Contains("updatePlayerList") && Json["updatePlayerList"] != null)
                {
                    remoteConfig.updatePlayerList = Json["updatePlayerList"].ToString();
                }

                if(((IDictionary)Json).Contains("welteniaWhiteList") && Json["welteniaWhiteList"] != null)
                {
                    remoteConfig.welteniaWhiteList = Json["welteniaWhiteList"].ToString();
                }
                if (((IDictionary)Json).Contains("updateNum") && Json["updateNum"] != null)
                {
                    // TryParse writes 0 into the field when the text is not a number.
                    Int32.TryParse(Json["updateNum"].ToString(), out remoteConfig.updateNum);
                }
                if (((IDictionary)Json).Contains("updateChannel") && Json["updateChannel"] != null)
                {
                    remoteConfig.updateChannel = Json["updateChannel"].ToString();
                }
                if (((IDictionary)Json).Contains("oldestVersion") && Json["oldestVersion"] != null)
                {
                    remoteConfig.oldestVersion = Json["oldestVersion"].ToString();
                }
                if (((IDictionary)Json).Contains("lastestVersion") && Json["lastestVersion"] != null)
                {
                    remoteConfig.lastestVersion = Json["lastestVersion"].ToString();
                }
                #endregion

                #region 摄像头 & UVC

                //摄像头
                if (((IDictionary)Json).Contains("cameraBlackList") && Json["cameraBlackList"] != null)
                {
                    // True when DeviceAttr appears anywhere in the blacklist text; AfterProtocol
                    // then skips camera start.
                    remoteConfig.isCameraBlackList = Json["cameraBlackList"].ToString().Contains(DeviceAttr);
                }

                //UVC
                if (((IDictionary)Json).Contains("uvcBlackList") && Json["uvcBlackList"] != null)
                {
                    // Entries are matched as "none_<attr>" for every channel or
                    // "<UmengName>_<attr>" for one channel, both as substrings.
                    remoteConfig.isUvcBlackList = Json["uvcBlackList"].ToString().Contains("none_" + DeviceAttr) || Json["uvcBlackList"].ToString().Contains(UmengName + "_" + DeviceAttr);
                }
                #endregion
                //是否开启Log
                if (((IDictionary)Json).Contains("isCloseLogOutput") && Json["isCloseLogOutput"] != null)
                {
                    // Only the exact text "1" turns log output off; the value is pushed to the log
                    // handler at once.
                    remoteConfig.isCloseLogOutput = Json["isCloseLogOutput"].ToString().Equals("1");
                    LogOutputHandler.IsCloseLogOutput = remoteConfig.isCloseLogOutput;
                }
                //停服及赠送会员
                if (((IDictionary)Json).Contains("isStopServer"))
                {
                    // Only the exact text "-1" marks the server stopped, which makes AfterProtocol
                    // open the bulletin.
                    if (Json["isStopServer"] != null)
                    {
                        remoteConfig.isStopServer = Json["isStopServer"].ToString().Equals("-1");
                    }

                    // giveVipday is only read when an isStopServer key exists in the JSON.
                    if (((IDictionary)Json).Contains("giveVipday") && Json["giveVipday"] != null)
                    {
                        Int32.TryParse(Json["giveVipday"].ToString(), out remoteConfig.giveVipday);
                    }
                }

                //包月产品相关
                if (PlatformMode == PlatformType.pelnelin && ((IDictionary)Json).Contains("pelneLinProductList") && Json["pelneLinProductList"] != null)
                {
                    string productIds = Json["pelneLinProductList"].ToString();
                    // Only the pelnelin platform reads this list; the comma-separated text becomes
                    // the product id array.
                    PelneLinProductIdArray = productIds.Split(',');
                }

                Debug.Log("配置解析完毕");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("读取配置文件失败 "+ex.ToString());
            // This recursive parse has its own finally, so CheckUpdateSwitch also runs from there.
            GetLocalConfig();
            return;
        }
        finally
        {
            CheckUpdateSwitch();
        }
    }


    void GetLocalConfig()
    {
        // The bundled config is a TextAsset under Resources at "LuaTable/config".
        string content = Resources.Load<TextAsset>("LuaTable/config").text;
        if (content != null)
        {
            Debug.Log("读取本地配置");
            ParseConfig(content);
            return;
        }
        else
        {
            //本地配置读取失败
            Debug.LogError("本地配置表读取失败");
        }
    }

    /// <summary>
    /// 删除老版画质预设，早期版本之存储了画质预设并没有使用
    /// 为了集中管理，放到这里
    /// </summary>
    void ClearOldData()
    {
        // One-time cleanup guarded by a marker key: the old quality preset is deleted on the first
        // launch that runs this, and the marker stops it running again.
        if (!PlayerPrefs.HasKey("DeleteOldQualityKey"))
        {
            PlayerPrefs.DeleteKey("QualityConfigClassic_");
            PlayerPrefs.SetInt("DeleteOldQualityKey", 1);
            PlayerPrefs.Save();
        }
    }

    void InitUpdateLog()
    {
        // Analytics start only when logging is enabled (IsDebug turns it off in ChannelConfig),
        // the protocol has been accepted, and the analytics instance does not exist yet, so repeat
        // calls do nothing.
        if (IsUpdateLog && HasReadProtocol && !HuaweiAnalytics.IsInstance)
        {
            HuaweiAnalytics.Ins.InitSDK();
            if (PlayerPrefs.HasKey("PlayerIdKey"))
            {
                HuaweiAnalytics.Ins.SetUserId(PlayerPrefs.GetInt("PlayerIdKey").ToString());
            }
            MyUmeng.Instance.SetUserProfiles("userChannel", Ins.UmengName);
            MyUmeng.Instance.SetUserProfiles("userDeviceAttr", Ins.DeviceAttr);
            MyUmeng.Instance.SetUserProfiles("userDeviceModel", SystemInfo.deviceModel);
            MyUmeng.Instance.SetUserProfiles("userAppVersion", Application.version);

            Debug.Log(string.Format("userChannel:{0} userDeviceAttr:{1} userDeviceModel:{2} userAppVersion:{3}", Ins.UmengName, Ins.DeviceAttr, SystemInfo.deviceModel, Application.version));
        }
    }


    /// <summary>
    /// Reads the launch parameters once at startup on Android and registers OnReceiverListener for
    /// later ones. Gartatia uses only danceId. Other platforms map mode "1" to Dance with the dance
    /// id, and mode "0" to a menu entrance chosen by functionId. Returns at once when
    /// IsOpenEntrance is false.
    /// </summary>
    void GetEntranceInfo()
    {
        if (!IsOpenEntrance)
        {
            return;
        }
        if (PlatformMode == PlatformType.gartatia)
        {
            // Off Android the native controller is not used, so entrance fields keep their
            // defaults.
            if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                using (AndroidJavaClass javaClass = new AndroidJavaClass("com.vallanix.media.JXCommunicationController"))
                {
                    if (javaClass != null)
                    {
                        imiCommCtrl = javaClass.CallStatic<AndroidJavaObject>("Instance");
                        imiCommCtrl.Call("Start", new OnReceiverListener());
                        // The native side returns "{}" when there are no launch parameters.
                        string openJson = imiCommCtrl.Call<string>("GetOpenParams");
                        if (!openJson.Equals("{}"))
                        {
                            OpenParams op = JsonMapper.ToObject<OpenParams>(openJson);
                            if (op != null)
                            {
                                EntranceMaterialNo = op.danceId;
                                if (!string.IsNullOrEmpty(EntranceMaterialNo))
                                {
                                    CurEntranceType = EntranceType.Dance;
                                }                                
                                Debug.Log("获取入口MaterialNo: " + EntranceMaterialNo);
                            }
                        }
                    }
                }
            }
            // Gartatia never reaches the general mapping below.
            return;
        }
        if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass javaClass = new AndroidJavaClass("com.vallanix.media.JXCommunicationController"))
            {
                if (javaClass != null)
                {
                    imiCommCtrl = javaClass.CallStatic<AndroidJavaObject>("Instance");
                    imiCommCtrl.Call("Start", new OnReceiverListener());
                    string openJson = imiCommCtrl.Call<string>("GetOpenParams");

                    if (!openJson.Equals("{}"))
                    {
                        OpenParams op = JsonMapper.ToObject<OpenParams>(openJson);
                        if (op != null)
                        {
                            // This launch path reads mode first and functionId second, with codes
                            // "0", "1" and "2" in functionId mapping to MainMenu, Children and
                            // Classic.
                            if (op.mode.Equals("1"))
                            {
                                CurEntranceType = EntranceType.Dance;
                                EntranceMaterialNo = op.danceId;
                            }
                            else if (op.mode.Equals("0"))
                            {
                                switch (op.functionId)
                                {
                                    case "0":
                                        CurEntranceType = EntranceType.MainMenu;
                                        break;
                                    case "1":
                                        CurEntranceType = EntranceType.Children;
                                        break;
                                    case "2":
                                        CurEntranceType = EntranceType.Classic;
                                        break;
                                    default:
                                        CurEntranceType = EntranceType.None;
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the main-channel preset, then the sub-channel preset, then the stored video-player
    /// choice. The sub-channel step can overwrite PlatformMode, because most sub-channels call
    /// SetMainChannelConfig with their own parent platform.
    /// </summary>
    void ChannelConfig()
    {
        // For evdatro, jallanor, weltenia, sfgj, huawei, teltafen, bratelix, zentevik and jimi,
        // this resets CurSubChannel to None, so the sub-channel step that follows does nothing.
        SetMainChannelConfig(PlatformMode);     //主渠道设置
        SetSubChannelConfig(CurSubChannel);     //子渠道设置 

        Debug.LogError("StartInit----------" + PlatformMode+"  ,  "+CurSubChannel);
        // With no stored key, UseAVProVideo keeps the value from the channel presets.
        if (PlayerPrefs.HasKey(UseAvProKey))
        {
            int state = PlayerPrefs.GetInt(UseAvProKey, 0);
            Debug.LogError("StartInit----------" + state);
            //此子渠道固定使用AVPro
            if(Ins.CurSubChannel == SubChannel.vallanix_mobile)
            {
                // The vallanix_mobile sub-channel forces AVPro on whenever the key exists,
                // whatever value was stored.
                state = 1;
            }
            UseAVProVideo = state.Equals(1);
        }
        // Debug builds turn analytics off after the presets, overriding every IsUpdateLog = true
        // set above.
        if(IsDebug)
        {
            IsUpdateLog = false;
        }
    }

    //设置主渠道参数，四大主渠道可能有不同的特定配置
    void SetMainChannelConfig(PlatformType type)
    {
        // Each case only overwrites the flags it names; other fields keep their inspector or
        // earlier values. Platforms with no case, such as yun_mo_bai, change nothing here except
        // PlatformMode.
        switch (type)
        {
            case PlatformType.alitv:
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            case PlatformType.evdatro:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            case PlatformType.vallanix:
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            case PlatformType.gartatia:
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                UseAVProVideo = false;
                break;
            case PlatformType.jallanor:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = false;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                IsUseUnityCam = true;
                break;
            case PlatformType.weltenia:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                break;
            case PlatformType.sfgj:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                break;
            case PlatformType.huawei:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                IsOpenServicer = true;
                IsOpenDeviceChoose = false;
                break;
            case PlatformType.teltafen:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = false;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                break;
            case PlatformType.bratelix:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                break;
            case PlatformType.sa:
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                UseAVProVideo = true;
                break;
            case PlatformType.selneza:
                IsAutoRestartAPP = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                IsOpenActivityStopListener = true;
                break;
            case PlatformType.zentevik:
                CurSubChannel = SubChannel.None;
                // zentevik is the only main channel that sets a fixed UmengName.
                umengName = "FP";
                IsAutoRestartAPP = true;
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            case PlatformType.jimi:
                CurSubChannel = SubChannel.None;
                IsAutoRestartAPP = true;
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            case PlatformType.pelnelin:
                IsAutoRestartAPP = true;
                IsOpenActivityStopListener = true;
                IsLockVIP = false;
                IsUpdateLog = true;
                break;
            default:
                break;
        }
        // Written last, so a sub-channel calling this method changes the active platform; for
        // example, sub-channel sony ends with PlatformMode gartatia.
        PlatformMode = type;
    }

    //设置子渠道参数
    void SetSubChannelConfig(SubChannel subChannel)
    {
        // Each sub-channel first applies its parent platform's preset, then sets UmengName to the
        // sub-channel's own enum name and adds its own overrides.
        switch (subChannel)
        {
            case SubChannel.None:
                break;
            case SubChannel.ValdeNor:
                // Calling the parent preset here does not reset CurSubChannel for vallanix,
                // selneza, alitv or sa, so the sub-channel name set on the next line is kept.
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                // The value 640x480 replaces the rule-based camera texture size for this
                // sub-channel.
                CameraTexSize = new Vector2Int(640, 480);
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                break;
            case SubChannel.Sharp:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsAutoRestartAPP = false;
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                break;
            case SubChannel.ixridex:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                // Pauses the native kids-mode camera while the app starts.
                SetIxridexCameraState(false);
                UseAVProVideo = true;
                break;
            case SubChannel.huawei:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = true;
                IsOpenDeviceChoose = false;
                break;
            case SubChannel.wukong:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                break;
            case SubChannel.sony:
                SetMainChannelConfig(PlatformType.gartatia);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                AppNameSuffix_Tv = false;
                break;
            case SubChannel.gartatia_wf:
                SetMainChannelConfig(PlatformType.gartatia);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                AppNameSuffix_Tv = false;
                break;
            case SubChannel.gartatia_evtevan:
                SetMainChannelConfig(PlatformType.gartatia);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                AppNameSuffix_Tv = false;
                break;
            case SubChannel.torretix:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                break;
            case SubChannel.privivia:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                break;
            case SubChannel.privivia_update:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                break;
            case SubChannel.gartatia_dsj:
                SetMainChannelConfig(PlatformType.gartatia);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                AppNameSuffix_Tv = false;
                break;
            case SubChannel.gartatia_pptv:
                SetMainChannelConfig(PlatformType.gartatia);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                AppNameSuffix_Tv = false;
                break;
            case SubChannel.ixridex_huan:
                SetMainChannelConfig(PlatformType.selneza);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                SetIxridexCameraState(false);
                break;
            case SubChannel.selneza_damai:
                SetMainChannelConfig(PlatformType.selneza);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                break;
            case SubChannel.ixridex_ali:
                SetMainChannelConfig(PlatformType.alitv);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                SetIxridexCameraState(false);
                break;
            case SubChannel.hj:
                SetMainChannelConfig(PlatformType.sa);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                SetIxridexCameraState(false);
                break;
            case SubChannel.YDOTT:
                // yun_mo_bai has no main-channel case, so only PlatformMode changes in that call.
                SetMainChannelConfig(PlatformType.yun_mo_bai);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                UnityEngine.Debug.LogError("YDOTT============");
                UseAVProVideo = false;
                IsOnlinePlay = true;
                IsOpenDeviceChoose = false;
                UseUnityVideoPlayerWhenPreview = true;
                break;
            case SubChannel.vallanix_YDAI:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = true;
                IsUpdateLog = true;
                IsOpenServicer = false;
                UseAVProVideo = false;
                UnityEngine.Debug.LogError("vallanix_YDAI============");
                IsOnlinePlay = true;
                IsOpenDeviceChoose = false;
                break;
            // This sub-channel also bypasses native permission requests in GetPermission and
            // always uses AVPro when the stored key exists (see ChannelConfig).
            case SubChannel.vallanix_mobile:
                SetMainChannelConfig(PlatformType.vallanix);
                umengName = CurSubChannel.ToString();
                IsOpenActivityStopListener = false;
                IsUpdateLog = true;
                IsOpenServicer = false;
                UseAVProVideo = false;
                UnityEngine.Debug.LogError("vallanix_mobile============");
                IsOnlinePlay = true;
                IsOpenDeviceChoose = false;
                IsWXAppLogin = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Gets the native camera controller once and caches it, then calls restart for true or pause
    /// for false, passing the activity. Java exceptions are logged and not rethrown, so channel
    /// setup continues on devices without this class.
    /// </summary>
    public void SetIxridexCameraState(bool state)
    {
        try
        {
            if (ixridexCameraObj == null)
            {
                using (AndroidJavaClass javaClass = new AndroidJavaClass("com.vallanix.androidtools.IxridexCameraController"))
                {
                    ixridexCameraObj = javaClass.GetStatic<AndroidJavaObject>("Instance");
                }
            }
            if (ixridexCameraObj != null)
            {
                ixridexCameraObj.Call(state ? "RestartCameraKidsmode" : "PauseCameraKidsmode", unityActivity);
            }
        }
        catch (AndroidJavaException ex)
        {
            Debug.LogException(ex);
        }
    }

    /// <summary>
    /// Both quit methods only forward to ApplicationQuit; QuitGame is the one used by the update,
    /// restart and device-choice flows here.
    /// </summary>
    public void QuitGame()
    {
        ApplicationQuit.QuitGame();
    }

    public void QuitGame_Android()
    {
        Debug.Log("QuitGame_Android");
        ApplicationQuit.QuitGame_Android();        
    }

    #endregion 配置初始化

    public bool IsValdeNorChannel
    {
        get { return CurSubChannel == SubChannel.ValdeNor; }
    }

    public bool IsSharpChannel
    {
        get { return CurSubChannel == SubChannel.Sharp; }
    }
    /// <summary>
    /// Note the name: this returns true for PlatformMode weltenia.
    /// </summary>
    public bool IsFenriliaChannel
    {
        get { return PlatformMode == PlatformType.weltenia; }
    }
    public bool IsXiaoDuChannel
    {
        get { return CurSubChannel == SubChannel.XiaoDu; }
    }
    public bool IsSkyworthChannel
    {
        get { return PlatformMode == PlatformType.chuangwei; }
    }
}
