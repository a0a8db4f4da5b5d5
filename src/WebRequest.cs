/*
 * Sends the game's HTTP calls through a single MonoBehaviour that is created on first use and kept
 * across scene loads. Each public method builds a URL from DanceNetwork.httpApi plus a path, packs
 * a query string, form or LitJson body, and starts one of four coroutine helpers. Three of these
 * helpers attach the channel, device id, access and refresh tokens (each in both a hyphenated and
 * a plain header spelling) and a player id picked by platform. On success they store any renewed
 * access token in NetworkClass and PlayerPrefs before calling the success callback; on failure
 * they log the problem and call the failure callback. Some handlers parse the JSON reply here,
 * either into VIP state on the account's userData or into a product list passed to a caller's
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;
using LitJson;

public class WebRequest : MonoBehaviour
{
    static WebRequest ins = null;
    /// <summary>
    /// Creates the "[WebRequest]" GameObject on first access. AddComponent runs Awake at once, so
    /// the object is already kept across scenes when Ins returns. Awake does not set ins, so a
    /// WebRequest placed in a scene by hand is not the one Ins returns. Call this from the main
    /// thread, because it creates Unity objects.
    /// </summary>
    public static WebRequest Ins
    {
        get
        {
            if (ins == null)
            {
                GameObject netObj = new GameObject("[WebRequest]");
                ins = netObj.AddComponent<WebRequest>();
            }
            return ins;
        }
    }
    /// <summary>
    /// Holds only the latest Get_CommodityList callback. A second call made before the first reply
    /// arrives replaces it, so both replies go to the newer callback.
    /// </summary>
    private Action<Recv_VipPayList> mRecvVipPayList;
    static Action<UnityWebRequest> _cacheTokenGetCallBack = null;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }


    class PostRankJson
    {
        public int playerId;
        public int materialId;
        public string sortType;
        public int n;
    }
    /// <summary>
    /// Asks for a score ranking sorted by "maxScore" with n = 1 for one material. On Android the
    /// player id comes from the account; elsewhere DanceNetwork.tempId is parsed with int.Parse,
    /// which throws if it is not numeric. No failure callback is passed, so a failed request is
    /// only logged.
    /// </summary>
    public void Post_AskRankInfo(int materialId, Action<UnityWebRequest> sucCallBack)
    {
        PostRankJson prj = new PostRankJson();
        prj.n = 1;
        prj.materialId = materialId;
        if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
        {
            prj.playerId = GameManager.Ins.AccountMgr.userData.id;
        }
        else
        {
            prj.playerId = int.Parse(DanceNetwork.tempId);
        }

        prj.sortType = "maxScore";
        string postJson = JsonMapper.ToJson(prj);
        StartCoroutine(Post_Json(DanceNetwork.httpApi + "dance/score/sort", postJson, sucCallBack));
    }

    //收藏
    public void Post_SetFavorite(int netId,bool state)
    {
        WWWForm form = new WWWForm();
        form.AddField("action", state?1:0);
        form.AddField("favType", "material");
        form.AddField("materialId", netId);
        StartCoroutine(Post_Form(DanceNetwork.httpApi+ "dance/userFav/favOrUnfav",form, null));
    }

    /// <summary>
    /// 获取常量信息
    /// </summary>
    /// <param name="dictType"></param>
    /// <param name="itemLabel"></param>
    /// <param name="sucCallBack"></param>
    public void Get_ConstInfo(string dictType,string itemLabel, Action<UnityWebRequest> sucCallBack, int reconnectTimes = 3)
    {
        if (--reconnectTimes < 0)
        {
            sucCallBack(null);
            return;
        }
        string url = DanceNetwork.httpApi + "dance/constant/selectUniqueItem?dictType=" + dictType + "&itemLabel=" + itemLabel;
        // Uses the helper without token, device or player headers, and this reply never renews the
        // stored access token.
        StartCoroutine(Get_NoToken(url, sucCallBack, (wr)=> {
            Get_ConstInfo(dictType, itemLabel, sucCallBack, reconnectTimes);
        }));
    }

    public void Get_GetVipInfo()
    {
        StartCoroutine(Get(DanceNetwork.httpApi + "imiuser/player/getMember", Recv_GetVipPayResult));
    }

    /// <summary>
    /// Quietly drops replies whose code is listed in DanceNetwork.errorCodes; Get calls this only
    /// for requests it counts as successful. Apart from that code check, the reply is only
    /// forwarded to VipResultTrack, and nothing is written to the user data.
    /// </summary>
    private void Recv_GetVipPayResult(UnityWebRequest wr)
    {
        if(DanceNetwork.errorCodes.Contains(wr.responseCode))
        {
            return;
        }
        if (wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
            Debug.LogError("获取vip支付结果Error __ text=null !!!");
        else
        {
            JsonData jd = JsonMapper.ToObject(wr.downloadHandler.text);
            if (jd["data"] == null) return;
            Recv_GetVipPayResult result = new Recv_GetVipPayResult();
            result.status = jd["data"]["status"].ToString();
            result.level = jd["data"]["level"].ToString();
            result.endTime = string.Empty;
            if (jd["data"]["endTime"] != null)
            {
                result.endTime = jd["data"]["endTime"].ToString();

                // Keeps the text before the first space, so "<day> <time>" becomes "<day>". An
                // endTime with no space makes IndexOf return -1, and Substring then throws.
                result.endTime = result.endTime.Substring(0, result.endTime.IndexOf(" "));
            }
            result.leftDays = Convert.ToInt32(jd["data"]["leftDays"].ToString());
            result.materialNum = Convert.ToInt32(jd["data"]["materialNum"].ToString());

            // When no VipResultTrack instance exists, the parsed result is thrown away.
            if (VipResultTrack.Ins != null)
            {
                VipResultTrack.Ins.GetVipPayResultToItemDance(result);
            }
        }
    }

    public void Get_UpdateVipInfo()
    {
        StartCoroutine(Get(DanceNetwork.httpApi + "imiuser/player/getMember", Recv_UpdateVipInfo));
    }

    /// <summary>
    /// Same reply as Recv_GetVipPayResult, but its fields are written into the current account's
    /// userData instead of being forwarded.
    /// </summary>
    private void Recv_UpdateVipInfo(UnityWebRequest wr)
    {
        if (DanceNetwork.errorCodes.Contains(wr.responseCode))
        {
            return;
        }
        if (wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
            Debug.LogError("获取vip支付结果Error __ text=null !!!");
        else
        {

            JsonData jd = JsonMapper.ToObject(wr.downloadHandler.text);
            if (jd["data"] == null) return;
            // The status test picks between vip 1 / Level_1 and vip 0 / Level_0; no other status
            // value is kept.
            if (jd["data"]["status"].Equals("1"))
            {
                GameManager.Ins.AccountMgr.userData.vip = 1;
                GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_1;
            }
            else
            {
                GameManager.Ins.AccountMgr.userData.vip = 0;
                GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_0;
            }

            // TryParse writes straight into the user fields. A value that is not a number sets the
            // field to 0 instead of keeping its old value.
            int.TryParse(jd["data"]["leftDays"].ToString(), out GameManager.Ins.AccountMgr.userData.VipleftDays);
            int.TryParse(jd["data"]["materialNum"].ToString(), out GameManager.Ins.AccountMgr.userData.materialNum);

            string endtime = string.Empty;
            if (jd["data"]["endTime"] != null)
            {
                endtime = jd["data"]["endTime"].ToString();

                endtime = endtime.Substring(0, endtime.IndexOf(" "));

                // hadBeenVip only ever turns true here and is never reset to false, so a lapsed
                // member still counts as having been VIP.
                GameManager.Ins.AccountMgr.userData.hadBeenVip = true;
            }
            // Empty string when the reply has no endTime, which replaces any earlier end date.
            GameManager.Ins.AccountMgr.userData.VipendTime = endtime;
        }
    }

    /// <summary>
    /// 商品列表
    /// </summary>
    public void Get_CommodityList(Action<Recv_VipPayList> VipPayList, string channel)
    {
        mRecvVipPayList = VipPayList;
        StartCoroutine(Get(DanceNetwork.httpApi + "pay/product/allMemberProduct", Recv_CommodityList, (wr) =>
        {
            ItemCommonTip.ShowTip("获取商品列表失败，请退出此页面后重试", 1f);
        }, channel));
    }

    /// <summary>
    /// Runs only for response code 200; other codes end with no callback at all. The loop trusts
    /// data.count, so data.list must hold at least that many entries or the indexing throws.
    /// </summary>
    private void Recv_CommodityList(UnityWebRequest wr)
    {
        if (wr.downloadHandler == null || wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
            Debug.LogError("获取vip支付列表Error __ text=null !!!");
        else
        {
            if (wr.responseCode == 200)
            {
                JsonData jd = JsonMapper.ToObject(wr.downloadHandler.text);
                if (jd["data"] == null) return;
                Recv_VipPayList vipCommondityList = new Recv_VipPayList();
                vipCommondityList.Count = Convert.ToInt32(jd["data"]["count"].ToString());
                for (int i = 0; i < vipCommondityList.Count; i++)
                {
                    Recv_VipPayData csr = new Recv_VipPayData();
                    csr.productNo = jd["data"]["list"][i]["productNo"].ToString();
                    csr.productName = jd["data"]["list"][i]["productName"].ToString();
                    csr.productDes = jd["data"]["list"][i]["productDesc"].ToString();
                    csr.productPrice = jd["data"]["list"][i]["productPrice"].ToString();
                    // Defaults: with no promotion, promotionPrice equals productPrice,
                    // daysRemaining is 0 and isPrice is false. A promotion object sets isPrice to
                    // true even when none of its inner fields are present.
                    csr.promotionPrice = csr.productPrice;
                    csr.daysRemaining = 0;
                    csr.isPrice = false;
                    if (jd["data"]["list"][i]["promotion"]!=null)
                    {
                        csr.isPrice = true;
                        if (jd["data"]["list"][i]["promotion"]["promotionPrice"] != null)
                        {
                            csr.promotionPrice = jd["data"]["list"][i]["promotion"]["promotionPrice"].ToString();
                        }

                        if (jd["data"]["list"][i]["promotion"]["daysRemaining"] != null)
                        {
                            csr.daysRemaining = int.Parse(jd["data"]["list"][i]["promotion"]["daysRemaining"].ToString());
                        }

                        if(jd["data"]["list"][i]["promotion"]["promotionName"] != null)
                        {
                            csr.promotionName = jd["data"]["list"][i]["promotion"]["promotionName"].ToString();
                        }

                        if (jd["data"]["list"][i]["promotion"]["promotionDesc"] != null)
                        {
                            csr.promotionDes = jd["data"]["list"][i]["promotion"]["promotionDesc"].ToString();
                        }
                    }

                    // ContainsKey is checked first because indexing a missing key on a LitJson
                    // object throws. The two ids parse to 0 when their text is not a number.
                    if (jd["data"]["list"][i].ContainsKey("coupon") && jd["data"]["list"][i]["coupon"]!=null)//包含优惠券信息
                    {
                        CommodityCouponInfo couponInfo = new CommodityCouponInfo();
                        int.TryParse(jd["data"]["list"][i]["coupon"]["couponId"].ToString(), out couponInfo.couponId);
                        int.TryParse(jd["data"]["list"][i]["coupon"]["leftDay"].ToString(), out couponInfo.leftDay);
                        couponInfo.couponName = jd["data"]["list"][i]["coupon"]["couponName"].ToString();
                        couponInfo.couponTypeName = jd["data"]["list"][i]["coupon"]["couponTypeName"].ToString();
                        couponInfo.intensity = jd["data"]["list"][i]["coupon"]["intensity"].ToString();
                        couponInfo.startTime = jd["data"]["list"][i]["coupon"]["startTime"].ToString();
                        couponInfo.endTime = jd["data"]["list"][i]["coupon"]["endTime"].ToString();

                        csr.couponInfo = couponInfo;
                    }

                    // realPrice is filled only when the key exists, so callers see its default
                    // value otherwise.
                    if (jd["data"]["list"][i].ContainsKey("realPrice"))
                    {
                        csr.realPrice = jd["data"]["list"][i]["realPrice"].ToString();
                    }
                    vipCommondityList.VipPayDatas.Add(csr);
                }
                mRecvVipPayList?.Invoke(vipCommondityList);
            }
        }
    }

    /// <summary>
    /// LitJson serializes this struct by its field names, giving a JSON object with playerId and
    /// couponId.
    /// </summary>
    public struct GetCouponInfo
    {
        public int playerId;
        public int couponId;
        public GetCouponInfo(int playerId,int couponId)
        {
            this.playerId = playerId;
            this.couponId = couponId;
        }
    }

    /// <summary>
    /// 领取优惠券
    /// </summary>
    public void Post_GetCoupon(int couponId, Action<UnityWebRequest> sucCallBack)
    {
        // Always takes the account's player id, even off Android, unlike Post_AskRankInfo.
        GetCouponInfo info = new GetCouponInfo(GameManager.Ins.AccountMgr.userData.id, couponId);
        string postJson = JsonMapper.ToJson(info);
        StartCoroutine(Post_Json(DanceNetwork.httpApi + "pay/coupon/userReceiveCoupon", postJson, sucCallBack));
    }

    /// <summary>
    /// Builds an order request with a fixed channel id and merchant id. termUnitParam is added only
    /// for the damai sub-channel, and uuid is a new GUID in "N" form (32 hex digits, no hyphens),
    /// so each call creates a separate order. A couponId of -1 means no coupon, and the field then
    /// keeps its default.
    /// </summary>
    public void GetHuanwangPayQr(string productNo, int couponId, Action<UnityWebRequest> sucCallBack)
    {
        string postJson = null;
        DanceNetwork.CommodityPostJson cpj = new DanceNetwork.CommodityPostJson();
        cpj.channelId = "HUANWANG";
        cpj.extra = new DanceNetwork.CommodityExtraPostJson();
        cpj.mchId = 10000000;
        cpj.productNo = productNo;
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.huanwang_damai)
        {
            cpj.termUnitParam = "damai";
        }
        cpj.uuid = Guid.NewGuid().ToString("N");
        if (couponId != -1)
            cpj.couponId = couponId;
        postJson = JsonMapper.ToJson(cpj);
        StartCoroutine(Post_Json(DanceNetwork.httpApi + "pay/create_order", postJson, sucCallBack));
    }
    
    /// <summary>
    /// Sends the profile as JSON and ignores the reply, so failures are only logged.
    /// </summary>
    public void Post_SendUserProfile(PayManager.UserProfile profile)
    {
        StartCoroutine(Post_Json(DanceNetwork.httpApi+ "/pay/thirdAuth/saveLianTongAuth", JsonMapper.ToJson(profile), null));
    }

    /// <summary>
    /// GET with the full header set. appChannel uses the caller's channel when given, otherwise
    /// GlobalGameConfig's PlatformMode.
    /// </summary>
    IEnumerator Get(string url, Action<UnityWebRequest> sucCallBack, Action<UnityWebRequest> failCallBack = null,string channel = null)
    {

        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            webRequest.SetRequestHeader("Accept", "application/json");
            webRequest.SetRequestHeader("appChannel", channel == null? GlobalGameConfig.Ins.PlatformMode.ToString():channel);
            webRequest.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("access-token", NetworkClass.token_access);
            webRequest.SetRequestHeader("refresh-token", NetworkClass.token_refresh);
            webRequest.SetRequestHeader("devicesn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("accesstoken", NetworkClass.token_access);
            webRequest.SetRequestHeader("refreshtoken", NetworkClass.token_refresh);
            // On Android the real account id is sent; on every other platform, the editor
            // included, DanceNetwork.tempId is sent instead.
            if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                webRequest.SetRequestHeader("player-id", GameManager.Ins.AccountMgr.userData.id.ToString());
                webRequest.SetRequestHeader("playerid", GameManager.Ins.AccountMgr.userData.id.ToString());
            }
            else
            {
                webRequest.SetRequestHeader("player-id", DanceNetwork.tempId);
                webRequest.SetRequestHeader("playerid", DanceNetwork.tempId);
            }
            yield return webRequest.SendWebRequest();
            // Both HTTP error codes and network failures go to failCallBack; only HTTP errors log
            // the response body.
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (webRequest.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError code:" + webRequest.responseCode + " body:" + webRequest.downloadHandler.text);
                }
                else
                {
                    Debug.LogError("url:" + url + " isNetworkError code:" + webRequest.responseCode);

                }
                if (failCallBack != null) failCallBack(webRequest);
            }
            else
            {
                // The "accesstoken" header is read first, with "access-token" as a fallback. A
                // non-empty value replaces NetworkClass.token_access and is saved under the
                // "tokenAccess" key. The refresh token is never updated from responses.
                string accessToken = webRequest.GetResponseHeader("accesstoken");
                if (accessToken != null && accessToken !=string.Empty)
                {
                    NetworkClass.token_access = accessToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
                else {
                    accessToken = webRequest.GetResponseHeader("access-token");
                    if (accessToken != null && accessToken != string.Empty)
                    {
                        NetworkClass.token_access = accessToken;
                        PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                        PlayerPrefs.Save();
                    }
                }
                // The callback runs inside the using block, so the request is disposed when it
                // returns. Callbacks must read the data they need right away and must not keep the
                // UnityWebRequest.
                if (sucCallBack != null) sucCallBack(webRequest);
            }
        }
    }

    /// <summary>
    /// Sends only the content, accept and appChannel headers, and never touches the stored tokens,
    /// which suits calls made before login.
    /// </summary>
    IEnumerator Get_NoToken(string url, Action<UnityWebRequest> sucCallBack, Action<UnityWebRequest> failCallBack = null)
    {
        
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            webRequest.SetRequestHeader("Accept", "application/json");
            webRequest.SetRequestHeader("appChannel", GlobalGameConfig.Ins.PlatformMode.ToString());
            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (webRequest.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError code:" + webRequest.responseCode + " body:" + webRequest.downloadHandler.text);
                }
                else
                {
                    Debug.LogError("url:" + url + " isNetworkError code:" + webRequest.responseCode);

                }
                if (failCallBack != null) failCallBack(webRequest);
            }
            else
            {
                if (sucCallBack != null) sucCallBack(webRequest);
            }
        }
    }

    /// <summary>
    /// Unlike Get, appChannel here comes from GameManager.Ins.PlatformData. The form body is
    /// urlencoded, matching the Content-Type header.
    /// </summary>
    IEnumerator Post_Form(string url,WWWForm form, Action<UnityWebRequest> sucCallBack, Action<UnityWebRequest> failCallBack=null)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Post(url, form))
        {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            webRequest.SetRequestHeader("Accept", "application/json");
            webRequest.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            webRequest.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("access-token", NetworkClass.token_access);
            webRequest.SetRequestHeader("refresh-token", NetworkClass.token_refresh);
            webRequest.SetRequestHeader("devicesn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("accesstoken", NetworkClass.token_access);
            webRequest.SetRequestHeader("refreshtoken", NetworkClass.token_refresh);
            if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                webRequest.SetRequestHeader("player-id", GameManager.Ins.AccountMgr.userData.id.ToString());
                webRequest.SetRequestHeader("playerid", GameManager.Ins.AccountMgr.userData.id.ToString());
            }
            else
            {
                webRequest.SetRequestHeader("player-id", DanceNetwork.tempId);
                webRequest.SetRequestHeader("playerid", DanceNetwork.tempId);
            }
            yield return webRequest.SendWebRequest();

            Debug.Log("  "+form.ToString());


            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (webRequest.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError code:" + webRequest.responseCode + " body:" + webRequest.downloadHandler.text);
                }
                else
                {
                    Debug.LogError("url:" + url + " isNetworkError code:" + webRequest.responseCode);

                }
                if (failCallBack != null) failCallBack(webRequest);
            }
            else
            {
                // Same token renewal as Get: the plain header name is tried first, then the
                // hyphenated one, and the value is persisted before the success callback.
                string accessToken = webRequest.GetResponseHeader("accesstoken");
                if (accessToken != null && accessToken != string.Empty)
                {
                    NetworkClass.token_access = accessToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
                else
                {
                    accessToken = webRequest.GetResponseHeader("access-token");
                    if (accessToken != null && accessToken != string.Empty)
                    {
                        NetworkClass.token_access = accessToken;
                        PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                        PlayerPrefs.Save();
                    }
                }
                if (sucCallBack != null) sucCallBack(webRequest);
            }
        }
    }

    /// <summary>
    /// The JSON string is sent as raw UTF-8 bytes with a JSON Content-Type. appChannel comes from
    /// PlatformData, as in Post_Form.
    /// </summary>
    IEnumerator Post_Json(string url, string srcJson, Action<UnityWebRequest> sucCallBack, Action<UnityWebRequest> failCallBack = null)
    {
        byte[] postData = Encoding.UTF8.GetBytes(srcJson);
        using (UnityWebRequest webRequest = new UnityWebRequest(url, "POST"))
        {
            webRequest.uploadHandler = new UploadHandlerRaw(postData);
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/json;charset=UTF-8");
            webRequest.SetRequestHeader("Accept", "application/json");
            webRequest.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            webRequest.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("access-token", NetworkClass.token_access);
            webRequest.SetRequestHeader("refresh-token", NetworkClass.token_refresh);
            webRequest.SetRequestHeader("devicesn", GameManager.Ins.DeviceId);
            webRequest.SetRequestHeader("accesstoken", NetworkClass.token_access);
            webRequest.SetRequestHeader("refreshtoken", NetworkClass.token_refresh);
            if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
            {
                webRequest.SetRequestHeader("player-id", GameManager.Ins.AccountMgr.userData.id.ToString());
                webRequest.SetRequestHeader("playerid", GameManager.Ins.AccountMgr.userData.id.ToString());
            }
            else
            {
                webRequest.SetRequestHeader("playerid", DanceNetwork.tempId);
                webRequest.SetRequestHeader("player-id", DanceNetwork.tempId);
            }
            yield return webRequest.SendWebRequest();

            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                if (webRequest.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError code:" + webRequest.responseCode + " body:" + webRequest.downloadHandler.text);
                }
                else
                {
                    Debug.LogError("url:" + url + " isNetworkError code:" + webRequest.responseCode);

                }
                if (failCallBack != null) failCallBack(webRequest);
            }
            else
            {
                // Same token renewal as the other token-bearing helpers, done before the success
                // callback sees the reply.
                string accessToken = webRequest.GetResponseHeader("accesstoken");
                if (accessToken != null && accessToken != string.Empty)
                {
                    NetworkClass.token_access = accessToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
                else
                {
                    accessToken = webRequest.GetResponseHeader("access-token");
                    if (accessToken != null && accessToken != string.Empty)
                    {
                        NetworkClass.token_access = accessToken;
                        PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                        PlayerPrefs.Save();
                    }
                }
                if (sucCallBack != null) sucCallBack(webRequest);
            }
        }
    }
}
