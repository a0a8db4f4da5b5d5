/*
 * Runs a loading screen that fetches the account's calorie, medal, challenge, tag, dance-library,
 * AR, switch and device data through a long chain of server requests, then opens the next page.
 * Each reply handler stores its data in the GameManager managers and starts the next batch:
 * InitHttp with a label, one or more queued DanceNetwork calls, then SendServer. Coroutines walk
 * type and tag lists one request at a time, waiting on a busy flag that the matching reply handler
 * clears. Stages raise BarMaxValue and set completion flags, and Update moves the progress bar
 * toward that ceiling. Once every flag is set and the bar reaches 1, Update routes to the page
 * chosen by the entrance type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using At.Networking;
using System;
using UnityEngine.Networking;
using My_Umeng;
using LitJson;

/// <summary>
/// Init resets the completion flags, so opening this screen again repeats the whole chain, starting
/// from the calorie request.
/// </summary>
public class MenuTodayChallenges : BaseUI
{
    /// <summary>
    /// 内容列表进度条
    /// </summary>
    public UIProgressBar m_TexBarValue;

    /// <summary>
    /// Set when the medal list reply arrives. It is one of the flags Update needs before the bar
    /// may run to 1.
    /// </summary>
    [HideInInspector]
    public bool isRecv_MedalList = false;

    /// <summary>
    /// Set by SendCalWeekList, the handler that moves the challenge batch on. In play mode 0, Init
    /// sets it at once.
    /// </summary>
    [HideInInspector]
    public bool isSendFuc = false;

    /// <summary>
    /// Completion flags for the global config, classic dance types, classic per-type lists, AR
    /// types and AR lists. Update reads the first three but not the two rhythm flags.
    /// </summary>
    [HideInInspector]
    public bool b_GlobalConfigs = false, b_DanceTypes = false, b_DanceConfigs = false, b_RhythmTypes = false, b_RhythmConfigs = false;

    /// <summary>
    /// Guards EnterNextPage so it runs once, because Update keeps running after the bar passes 1.
    /// </summary>
    bool isEnteringNextPage = false;
    /// <summary>
    /// The ceiling the bar moves toward. Stages raise it step by step (0.2, 0.3, 0.4, 0.6, 0.8,
    /// 0.9, 0.95), and Update sets it to 1 only when every completion flag is true.
    /// </summary>
    float BarMaxValue = 0.3f;
    /// <summary>
    /// Added once per frame while the bar is at or under the ceiling. At 0.006 the bar needs 50
    /// frames to reach 0.3 and about 167 frames to go from 0 to 1.
    /// </summary>
    float m_BarSpeed = 0.006f;
    /// <summary>
    /// Key of the classic or AR type whose list request is in flight. The shared reply handler uses
    /// it to pick which dictionary entry to fill.
    /// </summary>
    string excuteDPLType = string.Empty, excuteARType = string.Empty;
    /// <summary>
    /// Busy flags: after sending a per-type request, a coroutine sets one and yields every frame
    /// until the reply handler clears it. isGottenChildrenData marks the children list reply.
    /// </summary>
    bool excuteDPLAsk,
        isGottenChildrenData = false,
        excuteARAsk;

    /// <summary>
    /// recNo of the sub tag whose library request is in flight. Both tag coroutines share it with
    /// isGetingData.
    /// </summary>
    string subTag = string.Empty;
    /// <summary>
    /// Set once the third tag group is handled, either because the server returned no tags or
    /// because every tag's library was fetched.
    /// </summary>
    bool b_MainTag03 = false;
    /// <summary>
    /// typeId of the "type_children" entry, recorded while DancePageListCoroutine walks the classic
    /// types. The children list request uses it later, so that walk must finish first.
    /// </summary>
    int childrenTypeId = 0;

    /// <summary>
    /// isGetingData is the busy flag for the tag coroutines. b_RankingInfo is set when
    /// GetRankingInfo starts the chain of constant lookups.
    /// </summary>
    bool isGetingData = false, b_RankingInfo = false;

    /// <summary>
    /// Set by the VIP tip reply, the device list mode reply and the whitelist step. Update waits
    /// for all three.
    /// </summary>
    bool isGetVipTitleTip = false, isGetDeviceListMode = false, isGetDeviceWhiteList = false;

    /// <summary>
    /// Hides the tips this screen shows, sets the entrance type back to None, and releases
    /// DanceNetwork's static data before the base close.
    /// </summary>
    public override void Close()
    {
        MenuLogUpload.Ins.ShowTip(false);
        Debug.Log("GetDanceInfo  Loading ------>Finish");
        GlobalGameConfig.Ins.CurEntranceType = EntranceType.None;
        ItemLoadingTip.CloseTips();
        DanceNetwork.ReleaseStaticData();
        base.Close();
    }

    /// <summary>
    /// Registers the user with the analytics services, reads the remote quality and speed switches,
    /// loads the background config table, clears the completion flags and starts the chain. In play
    /// mode 0 the calorie request is skipped: local defaults (target 300, next challenge coin 20)
    /// go straight to Recv_CalInfo, and the early flags are set by hand. The medal request and
    /// every step after it still go to the server.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Debug.Log("GetDanceInfo  Loading ------>Start");
        //友盟数据收集
        HuaweiAnalytics.Ins.SetUserId(GameManager.Ins.AccountMgr.userData.id.ToString());
        HuaweiAnalytics.Ins.UmengPlayerSignIn(GameManager.Ins.AccountMgr.userData.id.ToString(), "WX");
        MyUmeng.Instance.SetUserProfiles("userLevel", GameManager.Ins.AccountMgr.userData.vipType.ToString());
        MyUmeng.Instance.SetUserProfiles("userID", GameManager.Ins.AccountMgr.userData.id.ToString());
        MyUmeng.Instance.SetUserProfiles("userFirstLoginTime", GameManager.Ins.AccountMgr.userData.firstLoginTime);
        // The profile value is one of three labels, chosen from hadBeenVip and then from whether
        // vip equals 0.
        MyUmeng.Instance.SetUserProfiles("userVipState", (GameManager.Ins.AccountMgr.userData.hadBeenVip ? (GameManager.Ins.AccountMgr.userData.vip.Equals(0) ? "会员已失效" : "会员生效中") : "非会员"));
        MyUmeng.Instance.Point_LoginSuc(true, "微信登录成功");
        // 页面开始
        MyUmeng.Instance.StartPagePoint("舞曲列表加载页面", this.GetType().ToString());
        HuaweiAnalytics.Ins.UpdateRemoteData();
        GlobalGameConfig.Ins.Switch_QualityConfig = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_QualityConfig);
        GlobalGameConfig.Ins.Switch_SpeedConfig = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_SpeedConfig);
        // The remote parameters are read as they stand once the update is asked for; Update waits on this flag.
        GlobalGameConfig.Ins.IsFetchRemoteData = true;
        GlobalGameConfig.Ins.GiveMember();
        AudioBg.Inst.PlayMusic("loading", false);
        ItemLoadingTip.ShowTips();
        // Loaded before the chain starts so that Recv_EntranceDanceInfo can look up the background
        // by material number.
        GameManager.StaticDataMgr.BgConfigList = At.Table.StaticConfigure.ReadTable<CommonBgConfigList>("LuaTable/", "CommonBgConfig");
        isRecv_MedalList = false;
        isSendFuc = false;
        b_GlobalConfigs = false;
        b_DanceTypes = false;
        b_DanceConfigs = false;
        b_RhythmTypes = false;
        b_RhythmConfigs = false;

        b_MainTag03 = false;
        b_RankingInfo = false;
        isGottenChildrenData = false;

        isGetVipTitleTip = false;

        isEnteringNextPage = false;
        if (GameManager.Ins.PlayMode == 0)
        {
            CalInfo m_CalInfo = new CalInfo();
            m_CalInfo.myCalorieCoin = 0;
            m_CalInfo.calorieFree = 0;
            m_CalInfo.todayCalorieTarget = 300;
            m_CalInfo.dailyCalorieAcquireCount = 300;
            m_CalInfo.calorieAcquireDays = 0;
            m_CalInfo.nextChallengeCoin = 20;
            m_CalInfo.continuousAcquireDays = 0;
            GameUserData data = new GameUserData();
            data.nickName = "小朋友";
            Recv_CalInfo(m_CalInfo);
            isRecv_MedalList = true;
            isSendFuc = true;
            b_GlobalConfigs = true;
            b_DanceTypes = true;
            b_DanceConfigs = true;
            m_TexBarValue.value = 0f;
        }
        else
        {
            m_TexBarValue.value = 0f;
            SendServer();
        }

        GameManager.Ins.GetLocalFileMD5();
    }

    /// <summary>
    /// Asks only for the calorie info. Recv_CalInfo continues the chain when the reply arrives.
    /// </summary>
    public void SendServer()
    {
        MyUnityWebRequest.Instance.InitHttp("reSendMenuToday1");
        DanceNetwork.Get_SendCalInfo(Recv_CalInfo);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Stores the medal red-dot data, then queues the four challenge requests. Of their handlers,
    /// only SendCalWeekList moves the chain on.
    /// </summary>
    public void SendMedalRedFuc(RecvMedalRed red)
    {
        GameManager.MedalMgr.m_RecvMedalRed = red;
        BarMaxValue = 0.3f;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuToday4");
        DanceNetwork.Get_SendChallengePlans(SendChallengePlans);
        DanceNetwork.Get_SendChallengeSet(SendChallengeSet);
        DanceNetwork.Post_SendCalorieTaskList(SendCalorieTaskList);
        DanceNetwork.Get_SendCalWeekList(SendCalWeekList);
        MyUnityWebRequest.Instance.SendServer();
    }

    public void Recv_GetVipPayList(Recv_VipPayList PayList)
    {
        GameManager.VipMgr.m_RecvVipPayList = PayList;
    }

    /// <summary>
    /// Asks for the AR global configs, with no reply handler, and for the dance types of mode "ar".
    /// RecvARDanceTypes continues from there.
    /// </summary>
    public void SendARDataRequest()
    {
        MyUnityWebRequest.Instance.InitHttp("reSendArRequest1");
        DanceNetwork.Get_AskARGlobalConfigs(null);
        DanceNetwork.Get_AskDanceTypeWithMode("ar", RecvARDanceTypes);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// With a type list, stores it, clears the old AR lists and walks each type in
    /// ARDancePageListCoroutine, which ends in GetRankingInfo. With null, the AR lists are skipped
    /// and the chain goes straight to GetRankingInfo, so loading still goes on.
    /// </summary>
    public void RecvARDanceTypes(DanceTypeConfigList lst)
    {
        if (lst != null)
        {
            GameManager.StaticDataMgr.RhythmTypesList = lst;
            b_RhythmTypes = true;
            GameManager.StaticDataMgr.RhythmConfigs.Clear();
            StartCoroutine(ARDancePageListCoroutine());
        }
        else
        {
            GetRankingInfo();
        }
    }

    public override void NextPage()
    {
    }

    public override void PrePage()
    {
    }

    /// <summary>
    /// Closes the waiting dialog and copies the reply field by field into the calorie manager's
    /// CalInfo, creating it on first use. It then asks for the medal list (page 1, size 1000) and
    /// the red-dot data in one batch.
    /// </summary>
    public void Recv_CalInfo(CalInfo info)
    {
        MenuWaitingData.CloseIt();
        if (GameManager.CaloriesMgr.m_CalInfo == null)
        {
            GameManager.CaloriesMgr.m_CalInfo = new CalInfo();
        }
        GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin = info.myCalorieCoin;
        GameManager.CaloriesMgr.m_CalInfo.calorieOfToday = info.calorieOfToday;
        GameManager.CaloriesMgr.m_CalInfo.calorieFree = info.calorieFree;
        GameManager.CaloriesMgr.m_CalInfo.todayCalorieTarget = info.todayCalorieTarget;
        GameManager.CaloriesMgr.m_CalInfo.dailyCalorieAcquireCount = info.dailyCalorieAcquireCount;
        GameManager.CaloriesMgr.m_CalInfo.calorieAcquireDays = info.calorieAcquireDays;
        GameManager.CaloriesMgr.m_CalInfo.nextChallengeCoin = info.nextChallengeCoin;
        BarMaxValue = 0.2f;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuToday3");
        DanceNetwork.Post_SendMedalList(1, 1000, Recv_MedalList);
        DanceNetwork.Post_SendMedalRed(SendMedalRedFuc);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Only marks the medal list as received for Update. The chain continues through
    /// SendMedalRedFuc, not here.
    /// </summary>
    public void Recv_MedalList(Recv_MedalListData datas)
    {
        GameManager.MedalMgr.m_MedalListData = datas;
        isRecv_MedalList = true;
    }

    /// <summary>
    /// Each frame, the ceiling is lifted to 1 once all eleven completion flags and the remote-data
    /// flag are true. The bar then steps by m_BarSpeed while it is at or under the ceiling, and the
    /// page switches once.
    /// </summary>
    private void Update()
    {
        if (isRecv_MedalList && isSendFuc && b_GlobalConfigs && b_DanceTypes && b_DanceConfigs && b_MainTag03 && b_RankingInfo && isGottenChildrenData && isGetVipTitleTip && isGetDeviceWhiteList && isGetDeviceListMode &&
            GlobalGameConfig.Ins.IsFetchRemoteData) {
            BarMaxValue = 1f;
        }

        // Because the test is "at or under", the bar can overshoot by one step. With the ceiling
        // at 0.3 and the bar at 0.2976, the bar moves to 0.3036 and then stops.
        if (m_TexBarValue.value <= BarMaxValue)
        {
            m_TexBarValue.value += m_BarSpeed;
        }

        // 根据更新值自动切页
        if(!isEnteringNextPage && m_TexBarValue.value >= 1f && GameManager.Ins.IsInitDevice)
        {
            // Pushing the value to 2 and setting the flag together keep this block from running a
            // second time.
            m_TexBarValue.value = 2f;
            isEnteringNextPage = true;
            AudioBg.Inst.StopMusic();
            EnterNextPage();
        }
    }

    /// <summary>
    /// Deletes the stored coupon for VIP users. For everyone else, the stored value has text before
    /// an underscore and a "yyyy-MM-dd HH:mm:ss" time after it. That time is compared as a string
    /// with the current time, and a time at or before now deletes the key. With no underscore,
    /// IndexOf gives -1, so the whole value is compared.
    /// </summary>
    private void CheckCouponValidPeriod()
    {
        if (GameManager.Ins.AccountMgr.userData.vip != 0)
        {
            PlayerPrefs.DeleteKey("CouponInfoKey");
            PlayerPrefs.Save();
        }
        else if (PlayerPrefs.HasKey("CouponInfoKey"))
        {
            string value = PlayerPrefs.GetString("CouponInfoKey");
            string dtString = value.Substring(value.IndexOf('_') + 1);
            int result = string.Compare(dtString, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            if(result <= 0) {
                PlayerPrefs.DeleteKey("CouponInfoKey");
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Counts entries in PlayerPrefs, decides whether the first-use guide is needed, then opens a
    /// page based on the entrance type and closes this screen.
    /// </summary>
    void EnterNextPage()
    {
        CheckCouponValidPeriod();
        // 打开UI后，记录进入次数
        int times = PlayerPrefs.GetInt("EnterGameTimesKey", 0);
        PlayerPrefs.SetInt("EnterGameTimesKey", times + 1);
        PlayerPrefs.Save();

        // Only Normal devices can need the guide. On those, a connected device marks the guide
        // finished in PlayerPrefs. Otherwise the guide is needed until the NoviceGuideFinish key
        // exists.
        if (GameManager.Ins.CurDeviceType == DeviceType.Normal)
        {
            if (DeviceController.Instance.HasDeviceConnected())
            {
                PlayerPrefs.SetInt("NoviceGuideFinish", 1);
                PlayerPrefs.Save();
                GameManager.Ins.NeedFirstGuide = false;
            }
            else
            {
                GameManager.Ins.NeedFirstGuide = !PlayerPrefs.HasKey("NoviceGuideFinish");
            }
        }
        else
        {
            GameManager.Ins.NeedFirstGuide = false;
        }
        // When the guide is needed, the main page opens whatever the entrance type is.
        if (GameManager.Ins.NeedFirstGuide)
        {
            GameManager.VideoMgr.SetPreviewVideoConfig();
            GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "舞曲列表加载页面", "舞曲列表加载页面_加载完");
            GameManager.UIMgr.Close<MenuTodayChallenges>(true);
            return;
        }

        switch (GlobalGameConfig.Ins.CurEntranceType)
        {
            case EntranceType.Dance:
                // A Dance entrance with a material number looks the dance up first, and the page
                // change happens in Recv_EntranceDanceInfo. Without a material number, it falls
                // back to the main page.
                if (!string.IsNullOrEmpty(GlobalGameConfig.Ins.EntranceMaterialNo))
                {
                    MyUnityWebRequest.Instance.InitHttp("GetEntranceDanceInfo");
                    DanceNetwork.Get_AskDanceInfoByMaterialNo(GlobalGameConfig.Ins.EntranceMaterialNo, Recv_EntranceDanceInfo, false);
                    MyUnityWebRequest.Instance.SendServer();
                }
                else {
                    GameManager.VideoMgr.SetPreviewVideoConfig();
                    GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "舞曲列表加载页面", "舞曲列表加载页面_加载完");
                    GameManager.UIMgr.Close<MenuTodayChallenges>(true);
                }
                break;
            case EntranceType.Children:
                // The Children and Classic entrances set MainSelectedItem to 1 and 0 before
                // opening their lists.
                GameManager.Ins.MainSelectedItem = 1;
                GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童画舞曲列表页", "快捷入口", "快捷入口");
                GameManager.UIMgr.Close<MenuTodayChallenges>(true);
                break;
            case EntranceType.Classic:
                GameManager.Ins.MainSelectedItem = 0;
                GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "快捷入口", "快捷入口");
                GameManager.UIMgr.Close<MenuTodayChallenges>(true);
                break;
            case EntranceType.None:
            case EntranceType.MainMenu:
            default:
                GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "舞曲列表加载页面", "舞曲列表加载页面_加载完");
                GameManager.UIMgr.Close<MenuTodayChallenges>(true);
                break;
        }
    }

    /// <summary>
    /// On null, the main page opens with a not-found page tag. Otherwise the material number is
    /// cleared, and the library is chosen from playModel: "children" picks Children and any other
    /// value picks Classic. The in-game scene then loads in normal mode with the matching
    /// background, and the UI stack is cleared.
    /// </summary>
    private void Recv_EntranceDanceInfo(DanceStaticConfig config)
    {
        if (config == null)
        {
            Debug.LogError("快捷入口  config == null");
            GameManager.VideoMgr.SetPreviewVideoConfig();
            GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "快捷入口", "快捷入口_未找到对应舞曲");
            GameManager.UIMgr.Close<MenuTodayChallenges>(true);
        }
        else
        {
            GlobalGameConfig.Ins.EntranceMaterialNo = null;
            if (config.playModel.Equals("children"))
            {
                GameManager.Ins.CurDanceLibrary = DanceLibrary.Children;
            }
            else
            {
                GameManager.Ins.CurDanceLibrary = DanceLibrary.Classic;
            }
            GameManager.Ins.m_CurMode = GameMode.NormalMode;
            GameManager.m_DanceSelect = config;
            InLoading.m_DanceSelectID = config.NetID;
            GameManager.StaticDataMgr.CurBgConfig = GameManager.StaticDataMgr.BgConfigList.GetConfigByMaterialNo(config.Id);
            GameManager.SceneAsyncLoading(GameManager.SceneID.S_InGame, () => { }, 1, true);
            GameManager.UIMgr.Close<MenuTodayChallenges>(true);
            GameManager.UIMgr.ClearAll();
        }
    }

    /// <summary>
    /// The first three challenge handlers only store their reply. SendCalWeekList alone advances
    /// the chain and does not wait for the others.
    /// </summary>
    public void SendChallengePlans(CalEvent_ChallengePlans ChallengePlans)
    {
        GameManager.CaloriesMgr.m_CalEvent_ChallengePlans = ChallengePlans;
    }

    public void SendChallengeSet(CalEvent_ChallengeSet ChallengeSet)
    {
        GameManager.CaloriesMgr.m_CalEvent_ChallengeSet = ChallengeSet;
    }

    public void SendCalorieTaskList(CalEvent_SendCalorieTaskList CalorieTaskList)
    {
        GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList = CalorieTaskList;
    }

    /// <summary>
    /// Marks the challenge batch done, resets the announcement with b_ExistAnnouncement true, and
    /// queues global stars, global configs and the first tag group in one batch. Later stages add
    /// keys to the classic tag, sub-tag and library collections with Add, which throws on a key
    /// already present, so those collections are emptied here first.
    /// </summary>
    public void SendCalWeekList(Recv_CalWeekList WeekList)
    {
        GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList = WeekList;
        isSendFuc = true;

        MyUnityWebRequest.Instance.InitHttp("reSendMenuToday3");

        GameManager.Ins.AccountMgr.userAnnouncement = new DanceAnnouncement();
        GameManager.Ins.AccountMgr.userAnnouncement.b_ExistAnnouncement = true;
        DanceNetwork.Get_AskGlobalStars(RecvNetGlobalStars);
        DanceNetwork.Get_AskGlobalConfigs(RecvNetGlobalConfig);
        BarMaxValue = 0.4f;

        GameManager.StaticDataMgr.ClassicMainTagList.Clear();
        GameManager.StaticDataMgr.ClassicSubTagDict.Clear();
        GameManager.StaticDataMgr.ClassicLibDict.Clear();
        DanceNetwork.Get_MainTagInfo01(RecvMainTagInfo01);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Builds the global config object from the stars reply and stores it. RecvNetGlobalConfig
    /// later writes into this same object.
    /// </summary>
    private void RecvNetGlobalStars(DanceGlobalStaticConfig _globalConfig)
    {
        GlobalStaticConfigCls _stars = new GlobalStaticConfigCls(_globalConfig);
        GameManager.StaticDataMgr.DanceGlobalConfig = _stars;
    }

    /// <summary>
    /// Copies the scoring multipliers, the area values and the MVKbs bounds into the object stored
    /// by RecvNetGlobalStars, so that object must already exist. The stars request is queued just
    /// before this one in the same batch.
    /// </summary>
    private void RecvNetGlobalConfig(DanceGlobalStaticConfig _globalConfig)
    {
        GlobalStaticConfigCls _config = new GlobalStaticConfigCls(_globalConfig);
        GameManager.StaticDataMgr.DanceGlobalConfig.ID = _config.ID;
        GameManager.StaticDataMgr.DanceGlobalConfig.ScoreTotal = _config.ScoreTotal;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Miss = _config.Multiplier_Miss;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_OK = _config.Multiplier_OK;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Good = _config.Multiplier_Good;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Great = _config.Multiplier_Great;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Perfect = _config.Multiplier_Perfect;
        GameManager.StaticDataMgr.DanceGlobalConfig.OnePerAreas = _config.OnePerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.TwoPerAreas = _config.TwoPerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.ThreePerAreas = _config.ThreePerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.FourPerAreas = _config.FourPerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsLower = _config.MVKbsLower;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsMedian = _config.MVKbsMedian;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsUpper = _config.MVKbsUpper;
        // IsCached2Play becomes true for any value that converts to a nonzero integer: 0 gives
        // false, while 1 or 2 give true.
        GameManager.Ins.IsCached2Play = !(System.Convert.ToInt32(_globalConfig.IsCached2Play) == 0);
        b_GlobalConfigs = true;
    }

    /// <summary>
    /// Stores the classic dance types and adds the 专区 main tag, whose first sub tag is the
    /// favorites. It then asks for the classic favorites (page 1, size 1000), and that reply starts
    /// the per-type walk.
    /// </summary>
    private void RecvNetTypeConfig(DanceTypeConfigList _typeList)
    {
        GameManager.StaticDataMgr.DanceTypesList = _typeList;
        b_DanceTypes = true;
        GameManager.StaticDataMgr.DanceConfigs.Clear();
        GameManager.StaticDataMgr.ClassicMainTagList.Add("专区");
        GameManager.StaticDataMgr.ClassicSubTagDict.Add("专区", new List<SubTagInfo>());
        GameManager.StaticDataMgr.ClassicSubTagDict["专区"].Add(GameManager.FavoritesTagInfo);
        MyUnityWebRequest.Instance.InitHttp("getClassicFavorites");
        DanceNetwork.Post_AskFavoritesList("classic", 1, 1000, RecvClassicFavoritesList);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// A null reply stores an empty list under the favorites key, so the favorites tab still has an
    /// entry. Either way, the per-type walk starts.
    /// </summary>
    private void RecvClassicFavoritesList(DanceStaticConfigList _data, DancePageData arg2) {
        if(_data != null) {
            if (GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(GameManager.FavoritesTagInfo.recNo))
            {
                GameManager.StaticDataMgr.ClassicLibDict[GameManager.FavoritesTagInfo.recNo] = _data.DanceStaticConfig;
            }
            else
            {
                GameManager.StaticDataMgr.ClassicLibDict.Add(GameManager.FavoritesTagInfo.recNo, _data.DanceStaticConfig);
            }
        }
        else {
            GameManager.StaticDataMgr.ClassicLibDict.Add(GameManager.FavoritesTagInfo.recNo, new List<DanceStaticConfig>());
        }
        StartCoroutine(DancePageListCoroutine());
    }

    /// <summary>
    /// Handles the children favorites the same way, then asks for the children list (page 1, size
    /// 1000) using childrenTypeId from the classic walk.
    /// </summary>
    private void RecvChildrenFavoritesList(DanceStaticConfigList _data, DancePageData arg2) {
        if (_data != null) {
            if (GameManager.StaticDataMgr.ChildrenLibDict.ContainsKey(GameManager.FavoritesTagInfo.recNo))
            {
                GameManager.StaticDataMgr.ChildrenLibDict[GameManager.FavoritesTagInfo.recNo] = _data.DanceStaticConfig;
            }
            else
            {
                GameManager.StaticDataMgr.ChildrenLibDict.Add(GameManager.FavoritesTagInfo.recNo, _data.DanceStaticConfig);
            }
        }
        else {
            GameManager.StaticDataMgr.ChildrenLibDict.Add(GameManager.FavoritesTagInfo.recNo, new List<DanceStaticConfig>());
        }
        MyUnityWebRequest.Instance.InitHttp("getChildrenDanceList");
        DanceNetwork.Post_AskChildrenDanceList(childrenTypeId, 1, 1000, getChildrenDanceData);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Requests one page (size 500) per classic type, one at a time. For each type it sends the
    /// request, sets excuteDPLAsk and excuteDPLType, and yields until getClassicDanceData clears
    /// the flag. After each type the ceiling moves part of the way to 0.8: from 0.6 with four types
    /// it becomes 0.65, 0.725, 0.78125, then 0.8.
    /// </summary>
    private IEnumerator DancePageListCoroutine()
    {
        int count = GameManager.StaticDataMgr.DanceTypesList.DanceTypeConfig.Count;
        int curIndex = 0;
        foreach (var typeConfig in GameManager.StaticDataMgr.DanceTypesList.DanceTypeConfig)
        {
            MyUnityWebRequest.Instance.InitHttp("getSubDanceLib02");
            // The "type_children" entry is not requested here; its id is kept for the children
            // list. curIndex is not advanced for it, and the fixed 0.8 set after the loop covers
            // the gap.
            if (typeConfig.key.Equals("type_children"))
            {
                childrenTypeId = System.Convert.ToInt32(typeConfig.typeId);
                continue;
            }
            DanceNetwork.Post_AskClassicDanceList(System.Convert.ToInt32(typeConfig.typeId), 1, 500, getClassicDanceData);
            MyUnityWebRequest.Instance.SendServer();
            this.excuteDPLAsk = true;
            this.excuteDPLType = typeConfig.key;
            while (excuteDPLAsk)
            {
                yield return null;
            }
            BarMaxValue = Mathf.Lerp(BarMaxValue, 0.8f, (float)(++curIndex) / count);
        }
        // With USB detection on, a USB sub tag is added to 专区 after all the type sub tags.
        if (GameManager.Ins.IsOpenUsbDetect) {
            GameManager.StaticDataMgr.ClassicSubTagDict["专区"].Add(GameManager.UsbTagInfo);
        }
        b_DanceConfigs = true;
        BarMaxValue = 0.8f;

        MyUnityWebRequest.Instance.InitHttp("getMainTagInfo03");
        DanceNetwork.Get_MainTagInfo03(RecvMainTagInfo03);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Stores the list under the type key in both DanceConfigs and ClassicLibDict, and adds that
    /// type's sub tag to 专区, so sub tags follow the order of DanceTypesList. A null reply, an empty
    /// key or the children type stores nothing. Every path clears excuteDPLAsk, so the walk moves
    /// on.
    /// </summary>
    private void getClassicDanceData(DanceStaticConfigList _data, DancePageData _page)
    {
        GameManager.StaticDataMgr.page = _page;
        if (excuteDPLType.Equals("type_children") || string.IsNullOrEmpty(excuteDPLType) || _data == null)
        {
            excuteDPLAsk = false;
            return;
        }
        if (GameManager.StaticDataMgr.DanceConfigs.ContainsKey(excuteDPLType))
        {
            GameManager.StaticDataMgr.DanceConfigs[excuteDPLType] = _data.DanceStaticConfig;
        }
        else
        {
            GameManager.StaticDataMgr.DanceConfigs.Add(excuteDPLType, _data.DanceStaticConfig);
        }

        string key = excuteDPLType;
        if (GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(key)) {
            GameManager.StaticDataMgr.ClassicLibDict[key] = _data.DanceStaticConfig;
        }
        else {
            GameManager.StaticDataMgr.ClassicLibDict.Add(key, _data.DanceStaticConfig);
        }
        DanceTypeConfig typeConfig = GameManager.StaticDataMgr.DanceTypesList.GetConfigByKey(key);
        GameManager.StaticDataMgr.ClassicSubTagDict["专区"].Add(new SubTagInfo(typeConfig.id, typeConfig.key, typeConfig.name));
        excuteDPLAsk = false;
    }

    /// <summary>
    /// Rebuilds the children tag structures from scratch before asking for the children favorites:
    /// one main tag holding the favorites and children sub tags, and an empty library.
    /// </summary>
    private void GetChildrenDanceList() {
        GameManager.StaticDataMgr.ChildrenMainTagList.Clear();
        GameManager.StaticDataMgr.ChildrenMainTagList.Add("分区");
        GameManager.StaticDataMgr.ChildrenSubTagDict.Clear();
        GameManager.StaticDataMgr.ChildrenSubTagDict.Add("分区", new List<SubTagInfo> {
            GameManager.FavoritesTagInfo,
            GameManager.ChildrenTagInfo
        });
        GameManager.StaticDataMgr.ChildrenLibDict.Clear();
        MyUnityWebRequest.Instance.InitHttp("getChildrenFavList");
        DanceNetwork.Post_AskFavoritesList("children", 1, 1000, RecvChildrenFavoritesList);
        MyUnityWebRequest.Instance.SendServer();
    }


    /// <summary>
    /// Stores the list under "type_children"; a null reply only logs. Either way
    /// isGottenChildrenData is set, and the chain goes to the AR data when AR mode is on, or else
    /// straight to GetRankingInfo.
    /// </summary>
    private void getChildrenDanceData(DanceStaticConfigList _data, DancePageData _page)
    {
        if (_data == null) {
            Debug.LogError("MenuTodayChallenges__   儿童专区舞曲列表为空");
        }
        else {
            GameManager.StaticDataMgr.ChildrenLibDict.Add("type_children", _data.DanceStaticConfig);
        }
        isGottenChildrenData = true;

        if (GlobalGameConfig.Ins.IsOpenArMode)
        {
            SendARDataRequest();
        }
        else
        {
            GetRankingInfo();
        }
    }

    /// <summary>
    /// Follows the same one-at-a-time pattern as the classic walk, with page size 100 and
    /// Recv_ARPageData clearing excuteARAsk. It does not move the ceiling, and it ends by setting
    /// b_RhythmConfigs and calling GetRankingInfo.
    /// </summary>
    private IEnumerator ARDancePageListCoroutine()
    {
        foreach (var typeConfig in GameManager.StaticDataMgr.RhythmTypesList.DanceTypeConfig)
        {
            MyUnityWebRequest.Instance.InitHttp("reSendARRequest3");
            DanceNetwork.Post_AskARDancePageList(System.Convert.ToInt32(typeConfig.typeId), 1, 100, Recv_ARPageData);
            MyUnityWebRequest.Instance.SendServer();
            this.excuteARAsk = true;
            this.excuteARType = typeConfig.key;
            while (excuteARAsk)
            {
                yield return null;
            }
        }
        b_RhythmConfigs = true;
        GetRankingInfo();
    }

    /// <summary>
    /// Wraps the reply in RhythmDanceLstCls and stores its list under the AR type key, replacing
    /// any earlier list. A null reply or an empty key only clears the busy flag.
    /// </summary>
    private void Recv_ARPageData(RhythmDanceConfigList _data, DancePageData _page)
    {
        GameManager.StaticDataMgr.page = _page;
        if (string.IsNullOrEmpty(excuteARType) || _data == null)
        {
            excuteARAsk = false;
            return;
        }
        Debug.Log("ar舞曲库  分区名：" + excuteARType);

        RhythmDanceLstCls danceList = new RhythmDanceLstCls(_data.RhythmDanceConfig);

        if (GameManager.StaticDataMgr.RhythmConfigs.ContainsKey(excuteARType)) {
            GameManager.StaticDataMgr.RhythmConfigs[excuteARType] = danceList.RhythmDanceCls;
        }
        else {
            GameManager.StaticDataMgr.RhythmConfigs.Add(excuteARType, danceList.RhythmDanceCls);
        }
        excuteARAsk = false;
    }

    #region 二级回调 标签类型 标签 简版舞蹈列表
    /// <summary>
    /// 获取标签1个数据
    /// </summary>
    /// <param name="subTagList"></param>
    private void RecvMainTagInfo01(List<SubTagInfo> subTagList) {
        // With no recommended tags, the chain goes straight to the dance-type request. Otherwise
        // the tags become the 推荐 group, and GetSubTagDanceList01 fetches each tag's library before
        // making that same request.
        if(subTagList == null) {
            MyUnityWebRequest.Instance.InitHttp("getMainTagInfo02");
            DanceNetwork.Get_AskDanceType(RecvNetTypeConfig);
            MyUnityWebRequest.Instance.SendServer();
            BarMaxValue = 0.6f;
        }
        else {
            GameManager.StaticDataMgr.ClassicMainTagList.Add("推荐");
            GameManager.StaticDataMgr.ClassicSubTagDict.Add("推荐", subTagList);
            StartCoroutine(GetSubTagDanceList01());
        }
    }

    /// <summary>
    /// 获取标签三个数据
    /// </summary>
    /// <param name="subTagList"></param>
    private void RecvMainTagInfo03(List<SubTagInfo> subTagList) {
        // Both branches end at GetChildrenDanceList with b_MainTag03 set. With tags,
        // GetSubTagDanceList03 fetches their libraries first.
        if (subTagList == null) {
            BarMaxValue = 0.9f;
            b_MainTag03 = true;
            GetChildrenDanceList();
        }
        else {
            GameManager.StaticDataMgr.ClassicMainTagList.Add("标签");
            GameManager.StaticDataMgr.ClassicSubTagDict.Add("标签", subTagList);
            StartCoroutine(GetSubTagDanceList03());
        }
    }

    /// <summary>
    /// Fetches each recommended sub tag's library (page size 100) in turn, waiting on isGetingData,
    /// and moves the ceiling toward 0.6 the same way the classic walk does. It then requests the
    /// dance types.
    /// </summary>
    private IEnumerator GetSubTagDanceList01()
    {
        int count = GameManager.StaticDataMgr.ClassicSubTagDict["推荐"].Count;
        int curIndex = 0;
        foreach (var item in GameManager.StaticDataMgr.ClassicSubTagDict["推荐"]) {
            MyUnityWebRequest.Instance.InitHttp("getSubDanceLib01");
            DanceNetwork.Post_AskDanceLibBySubTagId(
                "推荐", Convert.ToInt32(item.id), 1, 100, Recv_DanceLibBySubTagId01);
            MyUnityWebRequest.Instance.SendServer();
            this.subTag = item.recNo;
            this.isGetingData = true;
            while (isGetingData) {
                yield return null;
            }
            BarMaxValue = Mathf.Lerp(BarMaxValue, 0.6f, (float)(++curIndex) / count);
        }

        MyUnityWebRequest.Instance.InitHttp("getMainTagInfo02");
        DanceNetwork.Get_AskDanceType(RecvNetTypeConfig);
        MyUnityWebRequest.Instance.SendServer();
        BarMaxValue = 0.6f;
    }

    /// <summary>
    /// Uses the tag's recNo as the key. New data replaces or adds the list, while a null reply adds
    /// an empty list only when no entry exists, keeping any earlier list. An empty subTag stores
    /// nothing, and the busy flag is cleared in every case.
    /// </summary>
    private void Recv_DanceLibBySubTagId01(DanceStaticConfigList _data, DancePageData _page)
    {
        GameManager.StaticDataMgr.page = _page;
        if (!string.IsNullOrEmpty(subTag))
        {
            if (_data != null) {
                if (GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(subTag)) {
                    GameManager.StaticDataMgr.ClassicLibDict[subTag] = _data.DanceStaticConfig;
                }
                else {
                    GameManager.StaticDataMgr.ClassicLibDict.Add(subTag, _data.DanceStaticConfig);
                }
            }
            else if (!GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(subTag)) {
                GameManager.StaticDataMgr.ClassicLibDict.Add(subTag, new List<DanceStaticConfig>());
            }
        }
        isGetingData = false;
    }

    /// <summary>
    /// Runs the same walk for the 标签 group, moving the ceiling toward 0.9. It then sets b_MainTag03
    /// and starts the children requests.
    /// </summary>
    private IEnumerator GetSubTagDanceList03()
    {
        int count = GameManager.StaticDataMgr.ClassicSubTagDict["标签"].Count;
        int curIndex = 0;
        foreach (var item in GameManager.StaticDataMgr.ClassicSubTagDict["标签"]) {
            MyUnityWebRequest.Instance.InitHttp("getSubDanceLib03");
            DanceNetwork.Post_AskDanceLibBySubTagId(
                "标签", Convert.ToInt32(item.id), 1, 100, Recv_DanceLibBySubTagId03);
            MyUnityWebRequest.Instance.SendServer();
            this.subTag = item.recNo;
            this.isGetingData = true;
            while (isGetingData) {
                yield return null;
            }
            BarMaxValue = Mathf.Lerp(BarMaxValue, 0.9f, (float)(++curIndex) / count);
        }

        b_MainTag03 = true;
        GetChildrenDanceList();
        BarMaxValue = 0.9f;
    }

    /// <summary>
    /// Follows the same storage rule as Recv_DanceLibBySubTagId01 in the shared ClassicLibDict, so
    /// a recNo present in both groups ends up with the later list.
    /// </summary>
    private void Recv_DanceLibBySubTagId03(DanceStaticConfigList _data, DancePageData _page)
    {
        GameManager.StaticDataMgr.page = _page;
        if (!string.IsNullOrEmpty(subTag))
        {
            if (_data != null) {
                if (GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(subTag))  {
                    GameManager.StaticDataMgr.ClassicLibDict[subTag] = _data.DanceStaticConfig;
                }
                else {
                    GameManager.StaticDataMgr.ClassicLibDict.Add(subTag, _data.DanceStaticConfig);
                }
            }
            else if (!GameManager.StaticDataMgr.ClassicLibDict.ContainsKey(subTag)) {
                GameManager.StaticDataMgr.ClassicLibDict.Add(subTag, new List<DanceStaticConfig>());
            }
        }
        isGetingData = false;
    }
    #endregion

    /// <summary>
    /// Clears the ranking cache and marks this stage done at once. It then starts a chain of
    /// constant lookups, each sent from the previous reply: skeleton switch, ultra and HD quality,
    /// classic and children tag indexes, then the VIP tip.
    /// </summary>
    private void GetRankingInfo() {
        GameManager.StaticDataMgr.RankingInfoDict.Clear();
        b_RankingInfo = true;
        BarMaxValue = 0.95f;
        MyUnityWebRequest.Instance.InitHttp("GetSkeletonRenderer");
        DanceNetwork.Get_ConstInfo("func_switch_config", "switch_skeleton_renderer", Recv_SkeletonRenderer);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// The skeleton is shown only when the value is exactly "1". A null reply logs and leaves the
    /// setting unchanged, and the chain continues either way, as it does in each handler after this
    /// one.
    /// </summary>
    private void Recv_SkeletonRenderer(DanceNetwork.ConstInfo info) {
        if(info == null) {
            Debug.LogError("MenuTodayChallenges__    骨架开关为空   ");
        }
        else {
            GlobalGameConfig.Ins.IsShowSkeleton = info.ItemValue.Equals("1");
        }
        MyUnityWebRequest.Instance.InitHttp("GetQualityConfig_Ultra");
        DanceNetwork.Get_ConstInfo("game_const_config", "game_quality_ultraclear", Recv_QualityUltra);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Ultra permission is granted when the value is "0"; any other value removes it.
    /// </summary>
    private void Recv_QualityUltra(DanceNetwork.ConstInfo info) {
        if (info == null) {
            Debug.LogError("MenuTodayChallenges__    获取超清画质权限设置失败");
        }
        else {
            GameManager.Ins.QualityUltraPermission = ("0".Equals(info.ItemValue));
        }
        MyUnityWebRequest.Instance.InitHttp("GetQualityConfig_Ultra");
        DanceNetwork.Get_ConstInfo("game_const_config", "game_quality_hd", Recv_QualityHD);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// HD permission follows the same rule: granted for "0", removed for any other value.
    /// </summary>
    private void Recv_QualityHD(DanceNetwork.ConstInfo info) {
        if (info == null) {
            Debug.LogError("MenuTodayChallenges__    获取超清画质权限设置失败");
        }
        else {
            GameManager.Ins.QualityHDPermission = ("0".Equals(info.ItemValue));
        }
        MyUnityWebRequest.Instance.InitHttp("GetClassicTagIndex");
        DanceNetwork.Get_ConstInfo("game_const_config", "game_classic_tagIndex", Recv_ClassicTagIndex);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// int.TryParse writes 0 when the value is not a number, so "abc" sets the index to 0, while a
    /// null reply leaves the old index in place.
    /// </summary>
    private void Recv_ClassicTagIndex(DanceNetwork.ConstInfo info) {
        if(info == null) {
            Debug.LogError("MenuTodayChallenges__    获取经典舞曲页默认标签索引为空");
        }
        else {
            int.TryParse(info.ItemValue, out GameManager.Ins.ClassicTagIndex);
        }
        MyUnityWebRequest.Instance.InitHttp("GetChildrenTagIndex");
        DanceNetwork.Get_ConstInfo("game_const_config", "game_children_tagIndex", Recv_ChildrenTagIndex);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Follows the same parsing rule as the classic index, writing into ChildrenTagIndex.
    /// </summary>
    private void Recv_ChildrenTagIndex(DanceNetwork.ConstInfo info) {
        if (info == null) {
            Debug.LogError("MenuTodayChallenges__    获取儿童舞曲页默认标签索引为空");
        }
        else {
            int.TryParse(info.ItemValue, out GameManager.Ins.ChildrenTagIndex);
        }
        MyUnityWebRequest.Instance.InitHttp("GetConstInfo");
        DanceNetwork.Get_ConstInfo("pay_and_product", "purchase_vip_tips", Recv_VipTitleTip);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Adds or replaces the entry by materialId, then clears isGetingData, the same busy flag the
    /// tag coroutines wait on.
    /// </summary>
    private void RecvRankingInfo(DanceRankingInfo info) {
        if (GameManager.StaticDataMgr.RankingInfoDict.ContainsKey(info.materialId))
        {
            GameManager.StaticDataMgr.RankingInfoDict[info.materialId] = info;
        }
        else {
            GameManager.StaticDataMgr.RankingInfoDict.Add(info.materialId, info);
        }
        isGetingData = false;
    }

    /// <summary>
    /// Handles a raw request. A listed error code or an empty body passes null on. Otherwise each
    /// known field under "data" is copied into a ConstInfo when present, and the result goes to
    /// Recv_VipTitleTip.
    /// </summary>
    private void _Recv_VipTitleTip(UnityWebRequest wr) {
        if (DanceNetwork.errorCodes.Contains(wr.responseCode)) {
            Debug.LogWarning(wr.url + "  ::  " + wr.responseCode);
            Recv_VipTitleTip(null);
            return;
        }
        if (wr.downloadHandler == null ||
            wr.downloadHandler.text == null ||
            string.IsNullOrEmpty(wr.downloadHandler.text)   ) {
            Debug.LogError("获取常量配置Error __ text=null !!!");
            Recv_VipTitleTip(null);
            return;
        }

        JsonData jd = JsonMapper.ToObject(wr.downloadHandler.text);
        DanceNetwork.ConstInfo cinfo = new DanceNetwork.ConstInfo();
        if (jd["data"] != null) {
            if (jd["data"]["id"] != null) {
                cinfo.Id = System.Convert.ToInt32(jd["data"]["id"].ToString());
            }

            if (jd["data"]["isDefault"] != null) {
                cinfo.IsDefault = System.Convert.ToInt32(jd["data"]["isDefault"].ToString());
            }

            if (jd["data"]["priority"] != null) {
                cinfo.Priority = System.Convert.ToInt32(jd["data"]["priority"].ToString());
            }

            if (jd["data"]["itemType"] != null) {
                cinfo.ItemType = System.Convert.ToInt32(jd["data"]["itemType"].ToString());
            }

            if (jd["data"]["itemLabel"] != null) {
                cinfo.ItemLabel = jd["data"]["itemLabel"].ToString();
            }

            if (jd["data"]["itemValue"] != null) {
                cinfo.ItemValue = jd["data"]["itemValue"].ToString();
            }

            if (jd["data"]["createTime"] != null) {
                cinfo.CreateTime = jd["data"]["createTime"].ToString();
            }

            if (jd["data"]["updateTime"] != null) {
                cinfo.UpdateTime = jd["data"]["updateTime"].ToString();
            }

            if (jd["data"]["remark"] != null) {
                cinfo.Remark = jd["data"]["remark"].ToString();
            }

            //将数据返回调用层(将Json数据转换成实体类数据)
            Recv_VipTitleTip(cinfo);
        }else {
            Recv_VipTitleTip(null);
        }
    }

    /// <summary>
    /// Sets the flag first, so a null reply still counts as done, then stores the tip text and asks
    /// for the device list mode.
    /// </summary>
    private void Recv_VipTitleTip(DanceNetwork.ConstInfo info) {
        isGetVipTitleTip = true;
        if (info == null) {
            Debug.LogError("MenuTodayChallenges__    获取vip标题提示为空");
        }
        else {
            GameManager.Ins.VipTitleTip = info.ItemValue;
        }
        MyUnityWebRequest.Instance.InitHttp("isGetDeviceListMode");
        DanceNetwork.Get_DeviceWhiteList("mode", Recv_GetDeviceListMode);
        MyUnityWebRequest.Instance.SendServer();
    }

    /// <summary>
    /// Mode "1" turns on the quality and speed options, and "0" hands off to a whitelist lookup by
    /// DeviceAttr. "-1", any other value and a null reply turn both off. Only the "0" path leaves
    /// isGetDeviceWhiteList false, which holds the bar until Recv_DeviceWhiteList replies.
    /// </summary>
    private void Recv_GetDeviceListMode(DanceNetwork.ConstInfo info) {
        isGetDeviceListMode = true;
        if (info == null) {
            GlobalGameConfig.Ins.IsOpenQualityConfig = false;
            GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
            isGetDeviceWhiteList = true;
            return;
        }
        switch (info.ItemValue) {
            case "1":
                GlobalGameConfig.Ins.IsOpenQualityConfig = true;
                GlobalGameConfig.Ins.IsOpenSpeedConfig = true;
                isGetDeviceWhiteList = true;
                break;
            case "0":
                isGetDeviceWhiteList = false;
                Debug.Log("DeviceAttr:" + GlobalGameConfig.Ins.DeviceAttr);
                MyUnityWebRequest.Instance.InitHttp("GetDeviceWhiteList");
                DanceNetwork.Get_DeviceWhiteList(GlobalGameConfig.Ins.DeviceAttr, Recv_DeviceWhiteList);
                MyUnityWebRequest.Instance.SendServer();
                break;
            case "-1":
            default:
                GlobalGameConfig.Ins.IsOpenQualityConfig = false;
                GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
                isGetDeviceWhiteList = true;
                break;
        }
    }

    /// <summary>
    /// ItemValue holds JSON mapped to DeviceSupport, and each option is on unless its field is
    /// exactly "0". A null reply or a null mapping turns both off. The flag is set first, so every
    /// outcome lets the bar finish.
    /// </summary>
    private void Recv_DeviceWhiteList(DanceNetwork.ConstInfo info) {
        isGetDeviceWhiteList = true;
        if (info == null) {
            Debug.Log("Recv_DeviceWhiteList  info == null");
            GlobalGameConfig.Ins.IsOpenQualityConfig = false;
            GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
            return;
        }
        DeviceSupport dsJsonData = JsonMapper.ToObject<DeviceSupport>(info.ItemValue);
        if (dsJsonData != null) {
            Debug.Log("Recv_DeviceWhiteList  ds: q:" + dsJsonData.S_265 + " s:" + dsJsonData.S_Speed);
            GlobalGameConfig.Ins.IsOpenQualityConfig = !dsJsonData.S_265.Equals("0");
            GlobalGameConfig.Ins.IsOpenSpeedConfig = !dsJsonData.S_Speed.Equals("0");
        }
        else {
            Debug.Log("Recv_DeviceWhiteList  ds == null");
            GlobalGameConfig.Ins.IsOpenQualityConfig = false;
            GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
        }
    }
}
