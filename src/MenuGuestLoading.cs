/*
 * Loads guest-mode data behind a progress bar, then moves on to the main page, a library list, or
 * straight into a dance. Init rebuilds both local dance libraries from tables and reads saved best
 * scores. It then starts a chain of server requests in which each reply handler sends the next:
 * global stars, global config, skeleton switch, device list mode, the device white list when
 * needed, and the guest daily limit. The VIP title tip is fetched by a separate request. Handlers
 * raise BarMaxValue and set the isGet flags, and Update advances the bar; EnterNextPage runs once
 * the bar is full and the device is initialised.
 */
using At.Networking;
using LitJson;
using My_Umeng;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MenuGuestLoading : BaseUI
{
    public UIProgressBar m_TexBarValue;
    /// <summary>
    /// Set once the bar finishes, so Update calls EnterNextPage only once.
    /// </summary>
    bool isEnteringNextPage;

    /// <summary>
    /// isGetDeviceWhiteList, isGetDeviceListMode and isGetGuestDailyLimit must all be true before
    /// Update lets the bar reach 1.
    /// </summary>
    bool isGetDeviceWhiteList;
    bool isGetDeviceListMode;
    bool isGetGuestDailyLimit;
    bool isGetVipTitleTip;
    /// <summary>
    /// The ceiling the bar may grow to: 0.3 at first, 0.8 after the global stars reply, and 1 once
    /// the three flags are all set.
    /// </summary>
    float BarMaxValue = 0.3f;
    static System.Action anw;
    /// <summary>
    /// Added to the bar each frame while the bar is at or below BarMaxValue, so the bar can pass
    /// the ceiling by up to one step.
    /// </summary>
    float m_BarSpeed = 0.05f;

    public override void Close()
    {
        // Resets the entrance type so a later load doesn't take the quick-entrance route again.
        GlobalGameConfig.Ins.CurEntranceType = EntranceType.None;
        base.Close();
    }
    public override void Init()
    {
        base.Init();

        MyUmeng.Instance.StartPagePoint("游客模式舞曲列表加载页面", this.GetType().ToString());

        AudioBg.Inst.PlayMusic("loading");

        // Loaded here because Recv_EntranceDanceInfo looks up the chosen dance's background in
        // this table.
        GameManager.StaticDataMgr.BgConfigList = At.Table.StaticConfigure.ReadTable<CommonBgConfigList>("LuaTable/", "CommonBgConfig");

        // Both libraries hold one guest main tag with one sub-tag. For example,
        // ChildrenLibDict["type_children"] holds the LocalChildrenDance rows.
        // The sub-tags are cleared with the rest, so a later guest entry (back from the login
        // prompt to the login page, then guest again) builds the same single tag again.
        GameManager.StaticDataMgr.ChildrenLibDict.Clear();
        GameManager.StaticDataMgr.ChildrenMainTagList.Clear();
        GameManager.StaticDataMgr.ChildrenSubTagDict.Clear();
        string mainTag = "游客专区";
        string key = "type_children";
        GameManager.StaticDataMgr.ChildrenMainTagList.Add(mainTag);
        GameManager.StaticDataMgr.ChildrenSubTagDict.Add(mainTag, new List<SubTagInfo> { new SubTagInfo("888888", key, "儿童") });
        GameManager.StaticDataMgr.ChildrenLibDict.Add("type_children",
            At.Table.StaticConfigure.ReadTable<LocalDanceConfig>("LuaTable/", "LocalChildrenDance").DanceConfigList);

        GameManager.StaticDataMgr.ClassicLibDict.Clear();
        GameManager.StaticDataMgr.ClassicMainTagList.Clear();
        GameManager.StaticDataMgr.ClassicSubTagDict.Clear();
        // The classic library follows the same pattern under key type_hot, reusing the same guest
        // main tag name.
        key = "type_hot";
        GameManager.StaticDataMgr.ClassicMainTagList.Add(mainTag);
        GameManager.StaticDataMgr.ClassicSubTagDict.Add(mainTag, new List<SubTagInfo> { new SubTagInfo("999999", key, "酷舞") });
        GameManager.StaticDataMgr.ClassicLibDict.Add(key, At.Table.StaticConfigure.ReadTable<LocalDanceConfig>("LuaTable/", "LocalClassicDance").DanceConfigList);

        // Start of the request chain. Each step is InitHttp with a name, one DanceNetwork request,
        // then SendServer, and that request's handler starts the next step.
        MyUnityWebRequest.Instance.InitHttp("GetNetGlobalStars");
        DanceNetwork.Get_AskGlobalStars(RecvNetGlobalStars);
        MyUnityWebRequest.Instance.SendServer();

        //获取会员开通页标题提示
        WebRequest.Ins.Get_ConstInfo("pay_and_product", "purchase_vip_tips", _Recv_VipTitleTip, 3);

        // Runs after the libraries are rebuilt, so the fresh rows get their scores.
        GetLocalScore();
        GameManager.Ins.GetLocalFileMD5();
    }
    /// <summary>
    /// 获取会员开通页标题提示
    /// </summary>
    void _Recv_VipTitleTip(UnityWebRequest wr)
    {
        // Every path ends in Recv_VipTitleTip, passing null for an error code, an empty body or a
        // missing data node, so isGetVipTitleTip is always set.
        if (DanceNetwork.errorCodes.Contains(wr.responseCode))
        {
            Debug.LogWarning(wr.url + "  ::  " + wr.responseCode);
            Recv_VipTitleTip(null);
        }
        else if (wr.downloadHandler == null || wr.downloadHandler.text == null || string.IsNullOrEmpty(wr.downloadHandler.text))
        {
            Debug.LogError("获取常量配置Error __ text=null !!!");
            Recv_VipTitleTip(null);
        }
        else
        {
            JsonData dataJson = JsonMapper.ToObject(wr.downloadHandler.text);
            DanceNetwork.ConstInfo constInfo = new DanceNetwork.ConstInfo();
            // Each field of data is copied only if present. Numeric fields go through ToString and
            // Convert.ToInt32, so a non-numeric value throws a FormatException.
            if (dataJson["data"] != null)
            {
                if (dataJson["data"]["id"] != null)
                {
                    constInfo.Id = Convert.ToInt32(dataJson["data"]["id"].ToString());
                }
                if (dataJson["data"]["isDefault"] != null)
                {
                    constInfo.IsDefault = Convert.ToInt32(dataJson["data"]["isDefault"].ToString());
                }
                if (dataJson["data"]["priority"] != null)
                {
                    constInfo.Priority = Convert.ToInt32(dataJson["data"]["priority"].ToString());
                }
                if (dataJson["data"]["itemType"] != null)
                {
                    constInfo.ItemType = Convert.ToInt32(dataJson["data"]["itemType"].ToString());
                }
                if (dataJson["data"]["itemLabel"] != null)
                {
                    constInfo.ItemLabel = dataJson["data"]["itemLabel"].ToString();
                }
                if (dataJson["data"]["itemValue"] != null)
                {
                    constInfo.ItemValue = dataJson["data"]["itemValue"].ToString();
                }
                if (dataJson["data"]["createTime"] != null)
                {
                    constInfo.CreateTime = dataJson["data"]["createTime"].ToString();
                }
                if (dataJson["data"]["updateTime"] != null)
                {
                    constInfo.UpdateTime = dataJson["data"]["updateTime"].ToString();
                }
                if (dataJson["data"]["remark"] != null)
                {
                    constInfo.Remark = dataJson["data"]["remark"].ToString();
                }
                Recv_VipTitleTip(constInfo);
            }
            else
            {
                Recv_VipTitleTip(null);
            }
        }
    }
    void Recv_VipTitleTip(DanceNetwork.ConstInfo info)
    {
        isGetVipTitleTip = true;
        // A null info is only logged and leaves VipTitleTip unchanged.
        if (info == null)
        {
            Debug.LogError("MenuTodayChallenges__    获取vip标题提示为空");
        }
        else
        {
            GameManager.Ins.VipTitleTip = info.ItemValue;
        }
    }

    void GetLocalScore()
    {
        //儿童
        foreach (var item in GameManager.StaticDataMgr.ChildrenLibDict)
        {
            foreach (var item2 in item.Value)
            {
                // The PlayerPrefs key is LocalDanceScoreKey_ plus the row's Id, defaulting to 0;
                // for example, a row with Id 12 reads LocalDanceScoreKey_12.
                item2.maxScore = PlayerPrefs.GetInt("LocalDanceScoreKey_" + item2.Id, 0);
            }
        }
        //经典
        foreach (var item in GameManager.StaticDataMgr.ClassicLibDict)
        {
            foreach (var item2 in item.Value)
            {
                item2.maxScore = PlayerPrefs.GetInt("LocalDanceScoreKey_" + item2.Id, 0);
            }
        }
    }

    private void RecvNetGlobalStars(DanceGlobalStaticConfig _globalConfig)
    {
        // Stores the whole global config before requesting the global configs. RecvNetGlobalConfig
        // copies only selected fields onto this object, so it relies on this step running first.
        GlobalStaticConfigCls _tempConfg = new GlobalStaticConfigCls(_globalConfig);
        GameManager.StaticDataMgr.DanceGlobalConfig = _tempConfg;
        BarMaxValue = 0.8f;

        MyUnityWebRequest.Instance.InitHttp("GetNetGlobalConfig");
        DanceNetwork.Get_AskGlobalConfigs(RecvNetGlobalConfig);
        MyUnityWebRequest.Instance.SendServer();

    }
    private void RecvNetGlobalConfig(DanceGlobalStaticConfig _globalConfig)
    {
        GlobalStaticConfigCls _tempConfg = new GlobalStaticConfigCls(_globalConfig);
        GameManager.StaticDataMgr.DanceGlobalConfig.ID = _tempConfg.ID;
        GameManager.StaticDataMgr.DanceGlobalConfig.ScoreTotal = _tempConfg.ScoreTotal;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Miss = _tempConfg.Multiplier_Miss;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_OK = _tempConfg.Multiplier_OK;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Good = _tempConfg.Multiplier_Good;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Great = _tempConfg.Multiplier_Great;
        GameManager.StaticDataMgr.DanceGlobalConfig.Multiplier_Perfect = _tempConfg.Multiplier_Perfect;
        GameManager.StaticDataMgr.DanceGlobalConfig.OnePerAreas = _tempConfg.OnePerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.TwoPerAreas = _tempConfg.TwoPerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.ThreePerAreas = _tempConfg.ThreePerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.FourPerAreas = _tempConfg.FourPerAreas;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsLower = _tempConfg.MVKbsLower;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsMedian = _tempConfg.MVKbsMedian;
        GameManager.StaticDataMgr.DanceGlobalConfig.MVKbsUpper = _tempConfg.MVKbsUpper;
        // IsCached2Play is false only when the value converts to 0; any other number makes it
        // true.
        GameManager.Ins.IsCached2Play = Convert.ToInt32(_globalConfig.IsCached2Play) == 0 ? false : true;

        //骨架开关获取
        BarMaxValue = 0.8f;
        MyUnityWebRequest.Instance.InitHttp("GetSkeletonRenderer");
        DanceNetwork.Get_ConstInfoWithoutToken("func_switch_config", "switch_skeleton_renderer", Recv_SkeletonRenderer);
        MyUnityWebRequest.Instance.SendServer();
    }

    private void Recv_SkeletonRenderer(DanceNetwork.ConstInfo info)
    {
        // A null reply is only logged and IsShowSkeleton keeps its value; the chain goes on either
        // way.
        if (info == null)
        {
            Debug.LogError("MenuTodayChallenges__    骨架开关为空");
        }
        else
        {
            GlobalGameConfig.Ins.IsShowSkeleton = info.ItemValue.Equals("1");   //开关为1则显示骨架
        }

        MyUnityWebRequest.Instance.InitHttp("isGetDeviceListMode");
        DanceNetwork.Get_DeviceWhiteList("mode", Recv_GetDeviceListMode);
        MyUnityWebRequest.Instance.SendServer();
    }

    private void Recv_GetDeviceListMode(DanceNetwork.ConstInfo info)
    {
        // Null, mode -1 or any unknown value turns both switches off, and mode 1 turns both on. In
        // each of these cases the white list counts as fetched and the daily limit is requested
        // next. Mode 0 instead asks for this device's white-list entry, keyed by DeviceAttr.
        isGetDeviceListMode = true;
        if (info == null)
        {
            GlobalGameConfig.Ins.IsOpenQualityConfig = false;
            GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
            isGetDeviceWhiteList = true;

            MyUnityWebRequest.Instance.InitHttp("isGetGuestDailyLimit");
            DanceNetwork.Get_ConstInfoWithoutToken("guest_daily_limit", "daily_limit_times", Recv_GetGuestDailyLimit);
            MyUnityWebRequest.Instance.SendServer();
            return;
        }


        //{名称 : mode，值 : 0，1|-1}
        switch (info.ItemValue)
        { 

            case "1":  //1:强制全开，即Level3支持;
                GlobalGameConfig.Ins.IsOpenQualityConfig = true;
                GlobalGameConfig.Ins.IsOpenSpeedConfig = true;
                isGetDeviceWhiteList = true;
                MyUnityWebRequest.Instance.InitHttp("isGetGuestDailyLimit");
                DanceNetwork.Get_ConstInfoWithoutToken("guest_daily_limit", "daily_limit_times", Recv_GetGuestDailyLimit);
                MyUnityWebRequest.Instance.SendServer();
                break;
            case "0": //0:禁用白名单，继续走其他逻辑
                // Stays false until Recv_DeviceWhiteList answers, which holds the bar below 1
                // meanwhile.
                isGetDeviceWhiteList = false;
                Debug.Log ("DeviceAttr:" + GlobalGameConfig.Ins.DeviceAttr);
                MyUnityWebRequest.Instance.InitHttp("GetDeviceWhiteList");
                DanceNetwork.Get_DeviceWhiteList(GlobalGameConfig.Ins.DeviceAttr, Recv_DeviceWhiteList);
                MyUnityWebRequest.Instance.SendServer();
                break;
            case "-1": //-1:全关，即低于Level3
            default:
                GlobalGameConfig.Ins.IsOpenQualityConfig = false;
                GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
                isGetDeviceWhiteList = true;

                MyUnityWebRequest.Instance.InitHttp("isGetGuestDailyLimit");
                DanceNetwork.Get_ConstInfoWithoutToken("guest_daily_limit", "daily_limit_times", Recv_GetGuestDailyLimit);
                MyUnityWebRequest.Instance.SendServer();
                break;
        }
    }
    private void Recv_DeviceWhiteList(DanceNetwork.ConstInfo info)
    {
        // Set whatever the reply is, so the bar can finish once the daily limit also arrives.
        isGetDeviceWhiteList = true;
        if (info == null)
        { 
            GlobalGameConfig.Ins.IsOpenQualityConfig = false;
            GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
        }
        else
        {
            //{S265(标清/高清综合项) : 0 | 1;S_Speed()倍速;S_ArAbility()AR答题:}
            DeviceSupport _tempSupport = LitJson.JsonMapper.ToObject<DeviceSupport>(info.ItemValue);
            if (_tempSupport != null)
            {
                // Any value other than "0" enables the feature. For example, S_265 "1" turns
                // quality config on and S_Speed "0" turns speed config off.
                GlobalGameConfig.Ins.IsOpenQualityConfig = !_tempSupport.S_265.Equals("0");
                GlobalGameConfig.Ins.IsOpenSpeedConfig = !_tempSupport.S_Speed.Equals("0");
            }
            else
            {
                GlobalGameConfig.Ins.IsOpenQualityConfig = false;
                GlobalGameConfig.Ins.IsOpenSpeedConfig = false;
            }
        }

        MyUnityWebRequest.Instance.InitHttp("isGetGuestDailyLimit");
        DanceNetwork.Get_ConstInfoWithoutToken("guest_daily_limit", "daily_limit_times", Recv_GetGuestDailyLimit);
        MyUnityWebRequest.Instance.SendServer();
    }

    private void Recv_GetGuestDailyLimit(DanceNetwork.ConstInfo info)
    {
        isGetGuestDailyLimit = true;

        // Defaults to 3 when there is no reply or the value isn't an integer. For example, "5"
        // gives 5, while "abc" makes TryParse fail and the 3 is restored.
        int num = 3;
        if (info != null)
        {
            if (!int.TryParse(info.ItemValue, out num))
            {
                num = 3;
            }

            Debug.Log("游客每日限制次数：" + num);
        }
        GameManager.Ins.GuestLimitGameTimes = num;
    }

    void Update()
    {
        // The ceiling jumps to 1 only once all three flags are set, whatever value the handlers
        // left in BarMaxValue.
        if (isGetDeviceWhiteList && isGetDeviceListMode && isGetGuestDailyLimit)
        {
            BarMaxValue = 1f;
        }
        // Example: with BarMaxValue at 0.3, the bar gains 0.05 per frame and stops at roughly 0.3
        // to 0.35, just past the ceiling.
        if (m_TexBarValue.value <= BarMaxValue) { m_TexBarValue.value += m_BarSpeed; }

        // The bar keeps filling after the switch starts, but this return blocks any further page
        // change.
        if (isEnteringNextPage) { return; }
        // Also waits for GameManager.Ins.IsInitDevice, so a full bar alone doesn't leave the page.
        if (m_TexBarValue.value >= 1.0f && GameManager.Ins.IsInitDevice)
        {
            isEnteringNextPage = true;
            AudioBg.Inst.StopMusic();
            EnterNextPage();
        }
    }

    void EnterNextPage()
    {
        // Counts entries in PlayerPrefs and saves at once; for example, a stored 4 becomes 5.
        int num = PlayerPrefs.GetInt("EnterGameTimesKey", 0);
        PlayerPrefs.SetInt("EnterGameTimesKey", ++num);
        PlayerPrefs.Save();

        // The first guide can be needed only on PC, and only until NoviceGuideFinish is stored.
        if (GameManager.Ins.CurDeviceType == DeviceType.PC)
        {
            GameManager.Ins.NeedFirstGuide = !PlayerPrefs.HasKey("NoviceGuideFinish");
        }
        else
        {
            GameManager.Ins.NeedFirstGuide = false;
        }

        if (GameManager.Ins.NeedFirstGuide)
        {
            GameManager.VideoMgr.SetPreviewVideoConfig();
            GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "游客模式舞曲列表加载页面", "游客模式舞曲列表加载页面_加载完");

            GameManager.UIMgr.Close<MenuGuestLoading>(true);
        }
        else
        {
            // Dance with a material number fetches that dance and waits for Recv_EntranceDanceInfo
            // before closing. Children and Classic set MainSelectedItem to 0 or 1 and open that
            // list. Anything else opens the main page.
            switch (GlobalGameConfig.Ins.CurEntranceType)
            {
                case EntranceType.Dance:
                    if (!string.IsNullOrEmpty(GlobalGameConfig.Ins.EntranceMaterialNo))
                    {
                        // This page stays open until the dance info reply arrives.
                        MyUnityWebRequest.Instance.InitHttp("GetEntranceDanceInfo");
                        DanceNetwork.Get_AskDanceInfoByMaterialNo(GlobalGameConfig.Ins.EntranceMaterialNo, Recv_EntranceDanceInfo);
                        MyUnityWebRequest.Instance.SendServer();
                    }
                    else
                    {
                        GameManager.VideoMgr.SetPreviewVideoConfig();
                        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "舞曲列表加载页面", "舞曲列表加载页面_加载完");
                        GameManager.UIMgr.Close<MenuGuestLoading>(true);
                    }
                    break;
                case EntranceType.Children:
                    GameManager.Ins.MainSelectedItem = 0;
                    GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童画舞曲列表页", "快捷入口", "快捷入口");
                    GameManager.UIMgr.Close<MenuGuestLoading>(true);
                    break;
                case EntranceType.Classic:
                    GameManager.Ins.MainSelectedItem = 1;
                    GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "快捷入口", "快捷入口");
                    GameManager.UIMgr.Close<MenuGuestLoading>(true);
                    break;
                case EntranceType.None:
                case EntranceType.MainMenu:
                default:
                    GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "舞曲列表加载页面", "舞曲列表加载页面_加载完");
                    GameManager.UIMgr.Close<MenuGuestLoading>(true);
                    break;
            }
        }
    }

    void Recv_EntranceDanceInfo(DanceStaticConfig config)
    {
        // When no dance matches, this falls back to the main page.
        if (config == null)
        {
            Debug.LogError("快捷入口  config == null");
            GameManager.VideoMgr.SetPreviewVideoConfig();
            GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "快捷入口", "快捷入口_未找到对应舞曲");
            GameManager.UIMgr.Close<MenuGuestLoading>(true);
        }
        else
        {
            // Clearing the material number keeps a later load from jumping into the same dance
            // again.
            GlobalGameConfig.Ins.EntranceMaterialNo = null;
            // playModel "children" selects the Children library; any other value selects Classic.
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
            // The background is looked up by config.Id in the table Init loaded.
            GameManager.StaticDataMgr.CurBgConfig = GameManager.StaticDataMgr.BgConfigList.GetConfigByMaterialNo(config.Id);

            // Starts loading the game scene with an empty completion callback, then closes this
            // page and clears all UI.
            GameManager.SceneAsyncLoading(GameManager.SceneID.S_InGame, () => { });

            GameManager.UIMgr.Close<MenuGuestLoading>(true);
            GameManager.UIMgr.ClearAll();
        }
    }

    #region 继承类方法
    /// <summary>
    /// Page input is ignored; the page leaves only through Update.
    /// </summary>
    public override void NextPage()
    {
    }
    public override void PrePage()
    {
    }
    #endregion
}
