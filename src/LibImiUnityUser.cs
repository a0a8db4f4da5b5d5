/*
 * Bridges Unity to Android Java helper objects for user login and payment, through the Unity
 * Android Java interop classes. The component registers itself as a scene-wide singleton in Awake.
 * Login, Logout and Pay first resolve the current activity and the matching Java helper, then
 * cache both in fields. The activity is shared by the login and pay paths. OnDestroy asks each
 * helper that was created to release itself. Nested serializable classes hold login results and
 * per-app, per-day and totalled movement statistics.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class LibImiUnityUser : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake by the first component; any later component throws instead of replacing
    /// it.
    /// </summary>
    public static LibImiUnityUser Instance { get; private set; }

    /// <summary>
    /// Java login helper, null until the first Login or Logout obtains it, and nulled again after
    /// Release in OnDestroy.
    /// </summary>
    AndroidJavaObject imiUnityUser;

    /// <summary>
    /// Current Unity activity, filled by whichever check method runs first and then reused by both
    /// login and pay calls.
    /// </summary>
    AndroidJavaObject activityContext;

    AndroidJavaObject imiUnityStatisticHelper;

    /// <summary>
    /// Java pay helper, created only by Pay, so StopPay before any Pay call does nothing.
    /// </summary>
    AndroidJavaObject imiUnityPay;

    /// <summary>
    /// 发起登录请求
    /// </summary>
    /// <param name="loginUrl">登录请求使用的域名与appid</param>
    /// <param name="channelID">当前渠道 由互动传入</param>
    /// <param name="clientId">应用加密clientid 由互动传入</param>
    /// <param name="clientSecret">应用加密clientSecret 由互动传入</param>
    /// <param name="imiLoginInfoCallBack">登录结果的回调</param>
    /// 
    public void Login(string loginUrl, string channelID, string clientId, string clientSecret, AndroidJavaProxy imiLoginInfoCallBack)
    {
        // If the helper cannot be obtained, the request is dropped and the callback is never
        // invoked.
        if (checkImiUnityUserNotNull())
        {
            imiUnityUser.Call("loginOnce", activityContext, loginUrl, channelID, clientId, clientSecret, imiLoginInfoCallBack);
        }
    }

    /// <summary>
    /// Unlike Pay, this never creates the pay helper; it only acts on one that already exists.
    /// </summary>
    public void StopPay()
    {
        if(imiUnityPay != null)
        {
            imiUnityPay.Call("closePayWeb");
        }
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    public void Logout()
    {
        // Logout also creates the helper if nothing created it yet.
        if (checkImiUnityUserNotNull())
        {
            imiUnityUser.Call("logout");
        }
    }


    /// <summary>
    /// Lazily resolves the activity and login helper, fetching each only while its field is null so
    /// later calls skip the interop lookups.
    /// </summary>
    bool checkImiUnityUserNotNull()
    {
        if (activityContext == null)
        {
            // The using block disposes only the class handle; the activity object it returned
            // stays held in the field.
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        if (imiUnityUser == null)
        {
            using (AndroidJavaClass imiUnityUser_ = new AndroidJavaClass("com.vallanix.user.JXUnityUserLoginHelper"))
            {
                // Calls the Java class's static Instance method and caches the result for every
                // later login or logout.
                imiUnityUser = imiUnityUser_.CallStatic<AndroidJavaObject>("Instance");
            }
        }

        // The result reflects only the helper; activityContext is not checked here.
        return imiUnityUser != null;
    }

    /// <summary>
    /// 发起支付请求
    /// </summary>
    /// <param name="payUrl">支付请求使用的域名与appid</param>
    /// <param name="channelID">当前渠道 由互动传入</param>
    /// <param name="playerId">玩家手机号</param>
    /// <param name="productNo">商品编号 由互动在创建商品时提供</param>
    /// <param name="mchId">门店ID</param>
    /// <param name="payResultCallback">支付结果的回调</param>
    /// 
    public void Pay(string payUrl, string channelID, string playerId, string productNo, string mchId, AndroidJavaProxy payResultCallback)
    {
        // Same guard pattern as Login: the call is skipped when the pay helper is null.
        if (checkJXUnityPayHelperNotNull())
        {
            imiUnityPay.Call("payOnce", activityContext, payUrl, channelID, playerId, productNo, mchId, payResultCallback);
        }
    }


    /// <summary>
    /// Mirrors checkImiUnityUserNotNull for the pay helper and shares the same cached
    /// activityContext.
    /// </summary>
    bool checkJXUnityPayHelperNotNull()
    {
        if (activityContext == null)
        {
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                activityContext = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        if (imiUnityPay == null)
        {
            using (AndroidJavaClass imiUnityPay_ = new AndroidJavaClass("com.vallanix.user.JXUnityPayHelper"))
            {
                imiUnityPay = imiUnityPay_.CallStatic<AndroidJavaObject>("Instance");
            }
        }
            
        return imiUnityPay != null;
    }

    /// <summary>
    /// 统计类获取Daily数据
    /// </summary>
    /// <param name="types">指定数据类别</param>
    public void ConfigStatisticTypes(int[] types)
    {
    }


    public void StartStatistic(string pkgName)
    {
    }


    public void UpdateStatistic(float[] skeletonPoints, int[] trackingStates)
    {
    }


    public StatisticData GetStatistic()
    {
        return null;
    }


    public StatisticData StopStatistic()
    {
        return null;
    }


    StatisticData FromJavaObj(AndroidJavaObject StatisticDataJava)
    {
        return null;
    }


    public StatisticDataList RequestDailyStatistic(int days)
    {
        return null;
    }

    bool checkStatisticHelperNotNull()
    {
        return imiUnityStatisticHelper != null;
    }

  


    private void Awake()
    {
        // A second component in the scene fails here, and Instance keeps pointing at the first
        // one.
        if (Instance != null && Instance != this)
        {
            throw new System.Exception(string.Format("{0} singleton already instanced", this.GetType()));
        }
        else
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each helper that was created gets a Java Release call and is then nulled, so a later check
    /// method would fetch it again.
    /// </summary>
    void OnDestroy()
    {
        // Release java obj
        if (imiUnityUser != null)
        {
            imiUnityUser.Call("Release");
            imiUnityUser = null;
        }

        if (imiUnityStatisticHelper != null)
        {
            imiUnityStatisticHelper.Call("Release");
            imiUnityStatisticHelper = null;
        }

        if (imiUnityPay != null)
        {
            imiUnityPay.Call("Release");
            imiUnityPay = null;
        }

        Debug.Log("Release From Unity");
    }

    /// <summary>
    /// Login result container; the constructor sets only the success flag and message, so both
    /// tokens stay null unless assigned separately.
    /// </summary>
    public class ImiLoginInfo
    {
        public ImiLoginInfo(bool loginSuccess, string msg) { this.loginSuccess = loginSuccess; this.msg = msg; }
        public bool loginSuccess;
        public string msg;
        public string accessToken;
        public string refreshToken;
    }


    /// <summary>
    /// Serializable per-app statistics record, mixing movement distances, movement counts, energy
    /// and time fields.
    /// </summary>
    [Serializable]
    public class StatisticData{
        public int appId;
        public string appName;
        public int bodyMoveDistance;
        public int count;
        public int jumpTimes;
        public int lfeetMoveDistance;
        public int lhandMoveDistance;
        public int lhandMoveTimes;
        public int minutes;
        public string pkg;
        public int rfeetMoveDistance;
        public int rhandMoveDistance;
        public int rhandMoveTimes;
        public float sportEnergy;
        public int sportSeconds;
        public string today;
    }


    /// <summary>
    /// Serializable one-day entry, keyed by its day and weekday strings.
    /// </summary>
    [Serializable]
    public class DailyStatisticData{
        public int rhandMoveTimes;
        public int bodyMoveDistance;
        public int sportEnergy;
        public int rhandMoveDistance;
        public int lfeetMoveDistance;
        public int rfeetMoveDistance;
        public string weekday;
        public int lhandMoveTimes;
        public int lhandMoveDistance;
        public string day;
        public int jumpTimes;
    }

    /// <summary>
    /// Serializable summary that pairs the overall totals and rank values with the per-day entries
    /// in dailyEnergy.
    /// </summary>
    [Serializable]
    public class StatisticDataList
    {
        public int faceScoreRank;
        public string energyRankPercent;
        public int totalSportEnergy;
        public int totalLhandMoveDistance;
        public int totalRhandMoveDistance;
        public int totalLhandMoveTimes;
        public int totalRhandMoveTimes;
        public int totalLfeetMoveDistance;
        public int totalRfeetMoveDistance;
        public int totalBodyMoveDistance;
        public int totalJumpTimes;
        public List<DailyStatisticData> dailyEnergy;
    }

}
