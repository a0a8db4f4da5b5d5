using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using At.Networking;
using LitJson;
using Table.ConfigStruct;

/// <summary>
/// The game server's calls. Each Get_/Post_ only adds its request to MyUnityWebRequest's queue; the
/// caller brackets a batch with InitHttp and SendServer, and transport failures open the queue's
/// retry popup. Replies are {code, msg, data} with code 0 for success; data is read with LitJson
/// into the shape the callback takes. A reply without usable data calls back with null.
/// </summary>
public static class DanceNetwork
{
    #region 服务器地址
    // The game's own server. GlobalGameConfig.ServerMode picks one (MenuFirstScene.BtnStartGame).
    public static string PublicHttp = "https://api-server.example/";
    public static string PriviteHttp = "https://test.api-server.example/";
    public static string DebugHttp = "https://debug.api-server.example/";
    public static string httpApi = PublicHttp;

    /// <summary>
    /// Player id sent off Android (editor and PC runs); it must parse as an int.
    /// </summary>
    public static string tempId = "100001";

    /// <summary>
    /// HTTP status codes that callers treat as a failed reply.
    /// </summary>
    public static List<long> errorCodes = new List<long> { 0, 204, 301, 302, 304, 400, 401, 403, 404, 408, 500, 502, 503, 504 };
    #endregion

    #region USB专区
    /// <summary>
    /// Number of songs found on the USB stick, shown against the member's song capacity.
    /// </summary>
    public static int UsbDanceCount = 0;

    /// <summary>
    /// Cover names of the USB songs beyond the capacity, shown on the "more" tile.
    /// </summary>
    public static List<string> ExceededCoverList = new List<string>();
    #endregion

    #region 接口路径 (relative to httpApi)
    const string PATH_CAL_INFO = "dance/calorie/info";
    const string PATH_CAL_CHALLENGE_PLANS = "dance/calorie/challenge/plans";
    const string PATH_CAL_CHALLENGE_SET = "dance/calorie/challenge/set";
    const string PATH_CAL_SET_TYPE = "dance/calorie/challenge/setType";
    const string PATH_CAL_TASK_LIST = "dance/calorie/task/list";
    const string PATH_CAL_TASK_REWARD = "dance/calorie/task/reward";
    const string PATH_CAL_WEEK_LIST = "dance/calorie/week/list";
    const string PATH_CAL_UPDATE = "dance/calorie/update";

    const string PATH_MEDAL_LIST = "dance/medal/list";
    const string PATH_MEDAL_RED = "dance/medal/red";
    const string PATH_MEDAL_ADD = "dance/medal/add";
    const string PATH_MEDAL_UPDATE = "dance/medal/update";
    const string PATH_MEDAL_UPDATE_DOUBLE = "dance/medal/update/double";

    const string PATH_GLOBAL_STARS = "dance/global/stars";
    const string PATH_GLOBAL_CONFIGS = "dance/global/configs";
    const string PATH_DANCE_TYPE = "dance/type/list";
    const string PATH_MAIN_TAG_INFO = "dance/tag/main/info";
    const string PATH_TAG_DANCE_LIST = "dance/tag/material/list";
    const string PATH_CLASSIC_LIST = "dance/classic/list";
    const string PATH_CHILDREN_LIST = "dance/children/list";
    const string PATH_FAVORITES_LIST = "dance/userFav/list";
    const string PATH_DANCE_DETAIL = "dance/material/detail";
    const string PATH_DANCE_BY_NO = "dance/material/byNo";
    const string PATH_SCORE_SORT = "dance/score/sort";
    const string PATH_SCORE_SAVE = "dance/score/save";
    const string PATH_CONSTANT = "dance/constant/selectUniqueItem";

    const string PATH_AR_GLOBAL_CONFIGS = "dance/ar/global/configs";
    const string PATH_AR_LIST = "dance/ar/list";
    const string PATH_AR_DETAIL = "dance/ar/detail";

    const string PATH_VIP_RESULT = "imiuser/player/getMember";
    const string PATH_VIP_PAY_LIST = "pay/product/allMemberProduct";

    // dictType of the device whitelist in the constant table; itemLabel "mode" or a device model.
    const string DICT_DEVICE_WHITE_LIST = "device_white_list";
    #endregion

    #region 数据结构
    /// <summary>
    /// One entry of the server's constant table (dance/constant/selectUniqueItem).
    /// </summary>
    public class ConstInfo
    {
        public int Id;
        public int IsDefault;
        public int Priority;
        public int ItemType;
        public string ItemLabel;
        public string ItemValue;
        public string CreateTime;
        public string UpdateTime;
        public string Remark;
    }

    /// <summary>
    /// Body of pay/create_order, serialized by LitJson.
    /// </summary>
    public class CommodityPostJson
    {
        public string channelId;
        public CommodityExtraPostJson extra;
        public int mchId;
        public string productNo;
        public string termUnitParam;
        public string uuid;
        public int couponId;
    }

    /// <summary>
    /// Channel-specific extra order parameters; sent as an empty object.
    /// </summary>
    public class CommodityExtraPostJson
    {
    }
    #endregion

    /// <summary>
    /// Builds the USB area again once the loading page is done: the classic dances and the account's
    /// capacity are known only then, after a stick reported at start.
    /// </summary>
    public static void ReleaseStaticData()
    {
        UpdateUsbDances();
    }

    /// <summary>
    /// Fills the USB area (the classic library's UsbTagInfo page) from the videos on the mounted
    /// sticks: a video with the file name of one of a classic dance's videos (mv2k/Common/4k/6k/8k
    /// URL) is that dance played from the stick. UsbDanceCount counts them; beyond the account's
    /// materialNum the page ends in the more-dances tile and ExceededCoverList holds the rest's covers.
    /// </summary>
    public static void UpdateUsbDances()
    {
        var dancesByVideo = new Dictionary<string, DanceStaticConfig>();
        foreach (List<DanceStaticConfig> dances in GameManager.StaticDataMgr.DanceConfigs.Values)
        {
            foreach (DanceStaticConfig dance in dances)
            {
                foreach (string url in new string[] { dance.mv2kUrl, dance.mvCommonUrl, dance.mv4kUrl, dance.mv6kUrl, dance.mv8kUrl })
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        dancesByVideo[Path.GetFileName(url)] = dance;
                    }
                }
            }
        }

        var songs = new List<DanceStaticConfig>();
        UsbDanceCount = 0;
        ExceededCoverList.Clear();
        OnUsbFlashStateListener listener = ImiMediaView.Instance.UsbStateListener;
        foreach (string path in listener != null ? listener.MountedPaths : new string[0])
        {
            // A pulled stick can be gone before its unmount is reported.
            if (!Directory.Exists(path))
            {
                continue;
            }
            string[] files = Directory.GetFiles(path);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                DanceStaticConfig dance;
                if (!dancesByVideo.TryGetValue(Path.GetFileName(file), out dance))
                {
                    continue;
                }
                if (++UsbDanceCount > GameManager.Ins.AccountMgr.userData.materialNum)
                {
                    ExceededCoverList.Add(dance.Cover);
                    continue;
                }
                // A copy: the dance stays a streamed one on its other pages.
                DanceStaticConfig song = JsonMapper.ToObject<DanceStaticConfig>(JsonMapper.ToJson(dance));
                song.IsUsb = true;
                song.UsbVideoUrl = file;
                songs.Add(song);
            }
        }
        if (ExceededCoverList.Count > 0)
        {
            songs.Add(new DanceStaticConfig { IsMoreDanceBtn = true });
        }
        GameManager.StaticDataMgr.ClassicLibDict[GameManager.UsbTagInfo.recNo] = songs;
    }

    #region 卡路里
    public static void Get_SendCalInfo(Action<CalInfo> callBack)
    {
        Get(PATH_CAL_INFO, TokenHeaders(), data => callBack(ToShape<CalInfo>(data)));
    }

    public static void Get_SendChallengePlans(Action<CalEvent_ChallengePlans> callBack)
    {
        Get(PATH_CAL_CHALLENGE_PLANS, TokenHeaders(), data => callBack(ToShape<CalEvent_ChallengePlans>(data)));
    }

    public static void Get_SendChallengeSet(Action<CalEvent_ChallengeSet> callBack)
    {
        Get(PATH_CAL_CHALLENGE_SET, TokenHeaders(), data => callBack(ToShape<CalEvent_ChallengeSet>(data)));
    }

    /// <summary>
    /// The caller reads code and msg, so the whole reply is handed over.
    /// </summary>
    public static void Post_SendSetCalType(CalSet calSet, Action<Recv_CalSet> callBack)
    {
        MyUnityWebRequest.Instance.Post(httpApi + PATH_CAL_SET_TYPE, JsonMapper.ToJson(calSet), wr =>
        {
            callBack(string.IsNullOrEmpty(wr.text) ? null : JsonMapper.ToObject<Recv_CalSet>(wr.text));
        }, TokenHeaders());
    }

    public static void Post_SendCalorieTaskList(Action<CalEvent_SendCalorieTaskList> callBack)
    {
        Post(PATH_CAL_TASK_LIST, "{}", TokenHeaders(), data => callBack(ToShape<CalEvent_SendCalorieTaskList>(data)));
    }

    /// <summary>
    /// Claims the reward of one calorie task.
    /// </summary>
    public static void Post_SendGetCalJL(SendGetCalJL send, Action<RecvGetCalJLList> callBack)
    {
        Post(PATH_CAL_TASK_REWARD, JsonMapper.ToJson(send), TokenHeaders(), data => callBack(ToShape<RecvGetCalJLList>(data)));
    }

    public static void Get_SendCalWeekList(Action<Recv_CalWeekList> callBack)
    {
        Get(PATH_CAL_WEEK_LIST, TokenHeaders(), data => callBack(ToShape<Recv_CalWeekList>(data)));
    }

    /// <summary>
    /// Adds the calories burnt by one dance of time seconds in the given play model.
    /// </summary>
    public static void Post_SendCalories(int calories, int time, string model, Action<Recv_CalUpdateData> callBack)
    {
        JsonData body = new JsonData();
        body["calories"] = calories;
        body["time"] = time;
        body["model"] = model;
        Post(PATH_CAL_UPDATE, body.ToJson(), TokenHeaders(), data => callBack(ToShape<Recv_CalUpdateData>(data)));
    }
    #endregion

    #region 勋章
    public static void Post_SendMedalList(int pageIndex, int pageSize, Action<Recv_MedalListData> callBack)
    {
        Post(PATH_MEDAL_LIST, PageBody(pageIndex, pageSize).ToJson(), TokenHeaders(), data => callBack(ToShape<Recv_MedalListData>(data)));
    }

    public static void Post_SendMedalRed(Action<RecvMedalRed> callBack)
    {
        Post(PATH_MEDAL_RED, "{}", TokenHeaders(), data => callBack(ToShape<RecvMedalRed>(data)));
    }

    /// <summary>
    /// Asks which medals the last updates added.
    /// </summary>
    public static void Post_SendMedalAdd(Action<Recv_MedalAdd> callBack)
    {
        Post(PATH_MEDAL_ADD, "{}", TokenHeaders(), data => callBack(ToShape<Recv_MedalAdd>(data)));
    }

    public static void Post_SendUpdateMedal(EndDance endDance, Action<Recv_UpdateMedal> callBack)
    {
        Post(PATH_MEDAL_UPDATE, JsonMapper.ToJson(endDance), TokenHeaders(), data => callBack(ToShape<Recv_UpdateMedal>(data)));
    }

    public static void Post_SendUpdateMedalDouble(EndDanceDouble endDance, Action<Recv_UpdateMedal> callBack)
    {
        Post(PATH_MEDAL_UPDATE_DOUBLE, JsonMapper.ToJson(endDance), TokenHeaders(), data => callBack(ToShape<Recv_UpdateMedal>(data)));
    }
    #endregion

    #region 舞曲
    public static void Get_AskGlobalStars(Action<DanceGlobalStaticConfig> callBack)
    {
        Get(PATH_GLOBAL_STARS, TokenHeaders(), data => callBack(ToShape<DanceGlobalStaticConfig>(data)));
    }

    public static void Get_AskGlobalConfigs(Action<DanceGlobalStaticConfig> callBack)
    {
        Get(PATH_GLOBAL_CONFIGS, TokenHeaders(), data => callBack(ToShape<DanceGlobalStaticConfig>(data)));
    }

    /// <summary>
    /// Dance types of the classic library.
    /// </summary>
    public static void Get_AskDanceType(Action<DanceTypeConfigList> callBack)
    {
        Get(PATH_DANCE_TYPE, TokenHeaders(), data => callBack(ReadTypes(data)));
    }

    /// <summary>
    /// Dance types of one play mode, e.g. "ar".
    /// </summary>
    public static void Get_AskDanceTypeWithMode(string mode, Action<DanceTypeConfigList> callBack)
    {
        Get(PATH_DANCE_TYPE + "?mode=" + Escape(mode), TokenHeaders(), data => callBack(ReadTypes(data)));
    }

    /// <summary>
    /// Sub tags of main tag 01 ("推荐"); null when it has none.
    /// </summary>
    public static void Get_MainTagInfo01(Action<List<SubTagInfo>> callBack)
    {
        Get(PATH_MAIN_TAG_INFO + "?mainTagNo=01", TokenHeaders(), data => callBack(ReadSubTags(data)));
    }

    /// <summary>
    /// Sub tags of main tag 03 ("标签"); null when it has none.
    /// </summary>
    public static void Get_MainTagInfo03(Action<List<SubTagInfo>> callBack)
    {
        Get(PATH_MAIN_TAG_INFO + "?mainTagNo=03", TokenHeaders(), data => callBack(ReadSubTags(data)));
    }

    public static void Post_AskDanceLibBySubTagId(string mainTag, int subTagId, int pageIndex, int pageSize, Action<DanceStaticConfigList, DancePageData> callBack)
    {
        JsonData body = PageBody(pageIndex, pageSize);
        body["mainTag"] = mainTag;
        body["subTagId"] = subTagId;
        Post(PATH_TAG_DANCE_LIST, body.ToJson(), TokenHeaders(), data => ReadPage("DanceStaticConfig", data, callBack));
    }

    public static void Post_AskClassicDanceList(int typeId, int pageIndex, int pageSize, Action<DanceStaticConfigList, DancePageData> callBack)
    {
        JsonData body = PageBody(pageIndex, pageSize);
        body["typeId"] = typeId;
        Post(PATH_CLASSIC_LIST, body.ToJson(), TokenHeaders(), data => ReadPage("DanceStaticConfig", data, callBack));
    }

    public static void Post_AskChildrenDanceList(int typeId, int pageIndex, int pageSize, Action<DanceStaticConfigList, DancePageData> callBack)
    {
        JsonData body = PageBody(pageIndex, pageSize);
        body["typeId"] = typeId;
        Post(PATH_CHILDREN_LIST, body.ToJson(), TokenHeaders(), data => ReadPage("DanceStaticConfig", data, callBack));
    }

    /// <summary>
    /// The player's favourites of one play model ("classic" or "children").
    /// </summary>
    public static void Post_AskFavoritesList(string playModel, int pageIndex, int pageSize, Action<DanceStaticConfigList, DancePageData> callBack)
    {
        JsonData body = PageBody(pageIndex, pageSize);
        body["playModel"] = playModel;
        Post(PATH_FAVORITES_LIST, body.ToJson(), TokenHeaders(), data => ReadPage("DanceStaticConfig", data, callBack));
    }

    /// <summary>
    /// The scoring details of one dance, with its body data and event data per player area.
    /// </summary>
    public static void Get_AskDanceDetail(string materialId, Action<DanceStaticConfig, string[], string[]> callBack)
    {
        Get(PATH_DANCE_DETAIL + "?materialId=" + Escape(materialId), TokenHeaders(), data =>
        {
            if (data == null)
            {
                callBack(null, null, null);
                return;
            }
            callBack(ToShape<DanceStaticConfig>(data),
                data.ContainsKey("bodyData") ? ToShape<string[]>(data["bodyData"]) : null,
                data.ContainsKey("eventData") ? ToShape<string[]>(data["eventData"]) : null);
        });
    }

    /// <summary>
    /// Looks a dance up by its material number (the shortcut entrance); null when not found. Guests
    /// ask without a token.
    /// </summary>
    public static void Get_AskDanceInfoByMaterialNo(string materialNo, Action<DanceStaticConfig> callBack, bool withoutToken = true)
    {
        Get(PATH_DANCE_BY_NO + "?materialNo=" + Escape(materialNo), withoutToken ? null : TokenHeaders(), data => callBack(ToShape<DanceStaticConfig>(data)));
    }

    /// <summary>
    /// The player's ranking on one dance (same request as WebRequest.Post_AskRankInfo). A dance
    /// nobody has a score on yet comes back as an empty ranking of that material.
    /// </summary>
    public static void Post_AskRankingById(int materialId, Action<DanceRankingInfo> callBack)
    {
        JsonData body = new JsonData();
        body["playerId"] = int.Parse(PlayerId());
        body["materialId"] = materialId;
        body["sortType"] = "maxScore";
        body["n"] = 1;
        Post(PATH_SCORE_SORT, body.ToJson(), TokenHeaders(), data =>
        {
            DanceRankingInfo info = new DanceRankingInfo();
            info.materialId = materialId.ToString();
            info.leadList.Clear();
            if (data != null && data.IsObject && data.Count > 0)
            {
                info.materialId = Text(data, "materialId") ?? info.materialId;
                int.TryParse(Text(data, "rank"), out info.rank);
                int.TryParse(Text(data, "score"), out info.score);
                int.TryParse(Text(data, "preScore"), out info.preScore);
                float.TryParse(Text(data, "exceededPlayersPercent"), out info.exceededPlayersPercent);
                int.TryParse(Text(data, "totalPlayers"), out info.totalPlayers);
                if (data.ContainsKey("leadList") && data["leadList"] != null && data["leadList"].IsArray)
                {
                    for (int i = 0; i < data["leadList"].Count; i++)
                    {
                        JsonData player = data["leadList"][i];
                        info.leadList.Add(new PrePlayerInfo(Text(player, "nickname"), Text(player, "icon"), Text(player, "maxScore")));
                    }
                }
            }
            callBack(info);
        });
    }

    /// <summary>
    /// Saves the best score of one dance in a library ("classic" or "children"); onSaved, if any,
    /// runs when the server has answered.
    /// </summary>
    public static void Post_SaveHighestScore(int materialId, string danceLib, Action onSaved, int maxScore)
    {
        JsonData body = new JsonData();
        body["materialId"] = materialId;
        body["playModel"] = danceLib;
        body["maxScore"] = maxScore;
        Post(PATH_SCORE_SAVE, body.ToJson(), TokenHeaders(), data =>
        {
            if (onSaved != null)
            {
                onSaved();
            }
        });
    }
    #endregion

    #region 常量配置
    public static void Get_ConstInfo(string dictType, string itemLabel, Action<ConstInfo> callBack)
    {
        Get(ConstPath(dictType, itemLabel), TokenHeaders(), data => callBack(ReadConstInfo(data)));
    }

    /// <summary>
    /// Same lookup before login: no token or player headers.
    /// </summary>
    public static void Get_ConstInfoWithoutToken(string dictType, string itemLabel, Action<ConstInfo> callBack)
    {
        Get(ConstPath(dictType, itemLabel), null, data => callBack(ReadConstInfo(data)));
    }

    /// <summary>
    /// The device whitelist entry: "mode" gives the whitelist mode ("1", "0" or "-1"), a device model
    /// gives that device's DeviceSupport JSON.
    /// </summary>
    public static void Get_DeviceWhiteList(string deviceAttr, Action<ConstInfo> callBack)
    {
        Get(ConstPath(DICT_DEVICE_WHITE_LIST, deviceAttr), null, data => callBack(ReadConstInfo(data)));
    }
    #endregion

    #region AR舞台
    /// <summary>
    /// The AR global config is stored in GameStaticDataMgr before callBack (may be null) runs.
    /// </summary>
    public static void Get_AskARGlobalConfigs(Action<RhythmGlobalConfig> callBack)
    {
        Get(PATH_AR_GLOBAL_CONFIGS, TokenHeaders(), data =>
        {
            RhythmGlobalConfig config = ToShape<RhythmGlobalConfig>(data);
            if (config != null)
            {
                GameStaticDataMgr.SetRhythmGlobalConfig(config);
            }
            if (callBack != null)
            {
                callBack(config);
            }
        });
    }

    public static void Post_AskARDancePageList(int typeId, int pageIndex, int pageSize, Action<RhythmDanceConfigList, DancePageData> callBack)
    {
        JsonData body = PageBody(pageIndex, pageSize);
        body["typeId"] = typeId;
        Post(PATH_AR_LIST, body.ToJson(), TokenHeaders(), data => ReadPage("RhythmDanceConfig", data, callBack));
    }

    /// <summary>
    /// One AR dance with its four difficulty charts (Diff1..Diff4, RhythmLogicData JSON).
    /// </summary>
    public static void Get_AskARDanceDetail(string materialId, Action<RhythmDanceConfig, RhythmDataDIFF> callBack)
    {
        Get(PATH_AR_DETAIL + "?materialId=" + Escape(materialId), TokenHeaders(), data =>
        {
            callBack(ToShape<RhythmDanceConfig>(data), ToShape<RhythmDataDIFF>(data));
        });
    }
    #endregion

    #region 会员
    /// <summary>
    /// The membership state, read as WebRequest.Recv_GetVipPayResult reads it; null without data.
    /// </summary>
    public static void Get_SendGetVipPayResult(Action<Recv_GetVipPayResult> callBack)
    {
        Get(PATH_VIP_RESULT, TokenHeaders(), data =>
        {
            if (data == null || !data.IsObject)
            {
                callBack(null);
                return;
            }
            Recv_GetVipPayResult result = new Recv_GetVipPayResult();
            result.status = Text(data, "status");
            result.level = Text(data, "level");
            // "2024-01-31 23:59:59" keeps only the date.
            result.endTime = Text(data, "endTime") ?? string.Empty;
            if (result.endTime.IndexOf(" ") > 0)
            {
                result.endTime = result.endTime.Substring(0, result.endTime.IndexOf(" "));
            }
            int.TryParse(Text(data, "leftDays"), out result.leftDays);
            int.TryParse(Text(data, "materialNum"), out result.materialNum);
            callBack(result);
        });
    }

    /// <summary>
    /// The membership products, read as WebRequest.Recv_CommodityList reads them.
    /// </summary>
    public static void Get_SendGetVipPayList(Action<Recv_VipPayList> callBack)
    {
        Get(PATH_VIP_PAY_LIST, TokenHeaders(), data =>
        {
            if (data == null || !data.ContainsKey("list") || !data["list"].IsArray)
            {
                callBack(null);
                return;
            }
            Recv_VipPayList payList = new Recv_VipPayList();
            JsonData list = data["list"];
            for (int i = 0; i < list.Count; i++)
            {
                JsonData item = list[i];
                Recv_VipPayData pay = new Recv_VipPayData();
                pay.productNo = Text(item, "productNo");
                pay.productName = Text(item, "productName");
                pay.productDes = Text(item, "productDesc");
                pay.productPrice = Text(item, "productPrice");
                // Without a promotion the promotion price is the list price.
                pay.promotionPrice = pay.productPrice;
                pay.daysRemaining = 0;
                pay.isPrice = false;
                if (item.ContainsKey("promotion") && item["promotion"] != null)
                {
                    JsonData promotion = item["promotion"];
                    pay.isPrice = true;
                    pay.promotionPrice = Text(promotion, "promotionPrice") ?? pay.promotionPrice;
                    int.TryParse(Text(promotion, "daysRemaining"), out pay.daysRemaining);
                    pay.promotionName = Text(promotion, "promotionName");
                    pay.promotionDes = Text(promotion, "promotionDesc");
                }
                if (item.ContainsKey("coupon") && item["coupon"] != null)
                {
                    JsonData coupon = item["coupon"];
                    CommodityCouponInfo couponInfo = new CommodityCouponInfo();
                    int.TryParse(Text(coupon, "couponId"), out couponInfo.couponId);
                    int.TryParse(Text(coupon, "leftDay"), out couponInfo.leftDay);
                    couponInfo.couponName = Text(coupon, "couponName");
                    couponInfo.couponTypeName = Text(coupon, "couponTypeName");
                    couponInfo.intensity = Text(coupon, "intensity");
                    couponInfo.startTime = Text(coupon, "startTime");
                    couponInfo.endTime = Text(coupon, "endTime");
                    pay.couponInfo = couponInfo;
                }
                if (item.ContainsKey("realPrice"))
                {
                    pay.realPrice = Text(item, "realPrice");
                }
                payList.VipPayDatas.Add(pay);
            }
            payList.Count = payList.VipPayDatas.Count;
            callBack(payList);
        });
    }
    #endregion

    #region 请求与解析
    static void Get(string path, List<HandlerList> headers, Action<JsonData> onData)
    {
        MyUnityWebRequest.Instance.Get(httpApi + path, wr => onData(ReadData(wr)), headers);
    }

    static void Post(string path, string bodyJson, List<HandlerList> headers, Action<JsonData> onData)
    {
        MyUnityWebRequest.Instance.Post(httpApi + path, bodyJson, wr => onData(ReadData(wr)), headers);
    }

    /// <summary>
    /// Account headers, as WebRequest sends them. The queue fills the access tokens at send time.
    /// </summary>
    static List<HandlerList> TokenHeaders()
    {
        string playerId = PlayerId();
        return new List<HandlerList>
        {
            new HandlerList("access-token", NetworkClass.token_access ?? string.Empty),
            new HandlerList("accesstoken", NetworkClass.token_access ?? string.Empty),
            new HandlerList("refresh-token", NetworkClass.token_refresh ?? string.Empty),
            new HandlerList("refreshtoken", NetworkClass.token_refresh ?? string.Empty),
            new HandlerList("player-id", playerId),
            new HandlerList("playerid", playerId)
        };
    }

    /// <summary>
    /// The logged-in account's id on Android, tempId elsewhere or before an account exists.
    /// </summary>
    static string PlayerId()
    {
        if (Application.platform == RuntimePlatform.Android && GameManager.Ins != null
            && GameManager.Ins.AccountMgr != null && GameManager.Ins.AccountMgr.userData != null)
        {
            return GameManager.Ins.AccountMgr.userData.id.ToString();
        }
        return tempId;
    }

    static JsonData PageBody(int pageIndex, int pageSize)
    {
        JsonData body = new JsonData();
        body["page"] = new JsonData();
        body["page"]["pageIndex"] = pageIndex;
        body["page"]["pageSize"] = pageSize;
        return body;
    }

    static string ConstPath(string dictType, string itemLabel)
    {
        return PATH_CONSTANT + "?dictType=" + Escape(dictType) + "&itemLabel=" + Escape(itemLabel);
    }

    static string Escape(string value)
    {
        return UnityWebRequest.EscapeURL(value ?? string.Empty);
    }

    /// <summary>
    /// The data of a {code, msg, data} reply; null when the reply is empty, its code is not 0 or it
    /// carries no data.
    /// </summary>
    static JsonData ReadData(UnityWebRequestNew wr)
    {
        if (string.IsNullOrEmpty(wr.text))
        {
            Debug.LogError("url:" + wr.url + " empty reply");
            return null;
        }
        JsonData reply = JsonMapper.ToObject(wr.text);
        if (!reply.IsObject)
        {
            return null;
        }
        if (reply.ContainsKey("code") && reply["code"] != null && reply["code"].ToString() != "0")
        {
            Debug.LogError("url:" + wr.url + " code:" + reply["code"] + " msg:" + Text(reply, "msg"));
            return null;
        }
        return reply.ContainsKey("data") ? reply["data"] : null;
    }

    static T ToShape<T>(JsonData data)
    {
        return data == null ? default(T) : JsonMapper.ToObject<T>(data.ToJson());
    }

    /// <summary>
    /// The text of a member, or null when it is missing or null.
    /// </summary>
    static string Text(JsonData node, string key)
    {
        if (node == null || !node.IsObject || !node.ContainsKey(key) || node[key] == null)
        {
            return null;
        }
        return node[key].ToString();
    }

    /// <summary>
    /// A page reply {list, count, pageSize, pageIndex, pages, firstPage, lastPage}: the list goes into
    /// the list class's listField, the rest into DancePageData.
    /// </summary>
    static void ReadPage<TList>(string listField, JsonData data, Action<TList, DancePageData> callBack) where TList : class
    {
        if (data == null || !data.IsObject || !data.ContainsKey("list") || data["list"] == null)
        {
            callBack(null, null);
            return;
        }
        JsonData wrap = new JsonData();
        wrap[listField] = data["list"];
        DancePageData page = new DancePageData();
        int.TryParse(Text(data, "count"), out page.count);
        int.TryParse(Text(data, "pageSize"), out page.pageSize);
        int.TryParse(Text(data, "pageIndex"), out page.pageIndex);
        int.TryParse(Text(data, "pages"), out page.pages);
        bool.TryParse(Text(data, "firstPage"), out page.firstPage);
        bool.TryParse(Text(data, "lastPage"), out page.lastPage);
        callBack(JsonMapper.ToObject<TList>(wrap.ToJson()), page);
    }

    static DanceTypeConfigList ReadTypes(JsonData data)
    {
        if (data == null || !data.IsArray)
        {
            return null;
        }
        DanceTypeConfigList types = new DanceTypeConfigList();
        types.DanceTypeConfig = ToShape<List<DanceTypeConfig>>(data);
        return types;
    }

    static List<SubTagInfo> ReadSubTags(JsonData data)
    {
        if (data == null || !data.IsArray || data.Count == 0)
        {
            return null;
        }
        List<SubTagInfo> tags = new List<SubTagInfo>();
        for (int i = 0; i < data.Count; i++)
        {
            tags.Add(new SubTagInfo(Text(data[i], "id"), Text(data[i], "recNo"), Text(data[i], "recName")));
        }
        return tags;
    }

    /// <summary>
    /// Reads a constant entry field by field, as MenuTodayChallenges._Recv_VipTitleTip does.
    /// </summary>
    static ConstInfo ReadConstInfo(JsonData data)
    {
        if (data == null || !data.IsObject)
        {
            return null;
        }
        ConstInfo info = new ConstInfo();
        int.TryParse(Text(data, "id"), out info.Id);
        int.TryParse(Text(data, "isDefault"), out info.IsDefault);
        int.TryParse(Text(data, "priority"), out info.Priority);
        int.TryParse(Text(data, "itemType"), out info.ItemType);
        info.ItemLabel = Text(data, "itemLabel");
        info.ItemValue = Text(data, "itemValue");
        info.CreateTime = Text(data, "createTime");
        info.UpdateTime = Text(data, "updateTime");
        info.Remark = Text(data, "remark");
        return info;
    }
    #endregion
}
