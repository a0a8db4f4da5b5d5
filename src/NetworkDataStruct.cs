/*
 * Plain data classes for the dance server's responses: paging info, global scoring settings, dance
 * metadata, dance type lists, user profile and calorie figures. The global settings come in as
 * strings in DanceGlobalStaticConfig, and GlobalStaticConfigClsList turns a whole
 * DanceGlobalStaticConfigList into typed GlobalStaticConfigCls entries, one per source item and in
 * the same order. DanceStaticConfig counts two objects as the same dance when their NetID strings
 * match, which is what hashed collections and list lookups of it will use. DanceTypeConfigList
 * adds a lookup by key. Most other classes are field bags with a few defaults set in initializers
 * or constructors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 分页数据
/// </summary>
public class DancePageData
{
    public int count;
    public int pageSize;
    public int pageIndex;
    public int pages;
    public bool firstPage;
    public bool lastPage;
}

/// <summary>
/// 舞曲项数量
/// </summary>
public class DanceItemNData
{

}

/// <summary>
/// 舞曲服务端全局静态数据
/// </summary>
public class DanceGlobalStaticConfig
{
    /// <summary>
    /// Every value here is kept as the raw string from the server; numeric use needs the
    /// GlobalStaticConfigCls conversion.
    /// </summary>
    public string ID;
    public string ScoreTotal;
    public string Score_Star1;
    public string Score_Star2;
    public string Score_Star3;
    public string Score_Star4;
    public string Score_Star5;
    public string Multiplier_Miss;
    public string Multiplier_OK;
    public string Multiplier_Good;
    public string Multiplier_Great;
    public string Multiplier_Perfect;
    public string OnePerAreas;
    public string TwoPerAreas;
    public string ThreePerAreas;
    public string FourPerAreas;
    public string MVKbsMedian;
    public string MVKbsUpper;
    public string MVKbsLower;
    /// <summary>
    /// IsCached2Play has no typed counterpart, so it is not carried into GlobalStaticConfigCls.
    /// </summary>
    public string IsCached2Play;
}

public class DanceGlobalStaticConfigList
{
    public List<DanceGlobalStaticConfig> DanceGlobalStaticConfig;
    /// <summary>
    /// A new instance starts with an empty list rather than null, so callers can add to it or
    /// enumerate it at once.
    /// </summary>
    public DanceGlobalStaticConfigList()
    {
        if (DanceGlobalStaticConfig == null)
        {
            DanceGlobalStaticConfig = new List<global::DanceGlobalStaticConfig>();
        }
    }
}

public class GlobalStaticConfigCls
{
    public int ID;
    public int ScoreTotal;
    public int Score_Star1;
    public int Score_Star2;
    public int Score_Star3;
    public int Score_Star4;
    public int Score_Star5;
    public float Multiplier_Miss;
    public float Multiplier_OK;
    public float Multiplier_Good;
    public float Multiplier_Great;
    public float Multiplier_Perfect;
    public int OnePerAreas;
    public int TwoPerAreas;
    public int ThreePerAreas;
    public int FourPerAreas;
    public float MVKbsMedian;
    public float MVKbsUpper;
    public float MVKbsLower;
    /// <summary>
    /// Leaves every field at zero, for building a config by hand instead of from server strings.
    /// </summary>
    public GlobalStaticConfigCls()
    {

    }
    /// <summary>
    /// Parses each string field with Convert. A null string becomes 0, and text that is not a
    /// number throws FormatException, so one bad field stops the whole conversion. Floats are read
    /// using the current culture, so "1.5" depends on the device's decimal separator.
    /// </summary>
    public GlobalStaticConfigCls(DanceGlobalStaticConfig config)
    {
        ID = Convert.ToInt32(config.ID);
        ScoreTotal = Convert.ToInt32(config.ScoreTotal);
        Score_Star1 = Convert.ToInt32(config.Score_Star1);
        Score_Star2= Convert.ToInt32(config.Score_Star2);
        Score_Star3= Convert.ToInt32(config.Score_Star3);
        Score_Star4 = Convert.ToInt32(config.Score_Star4);
        Score_Star5 = Convert.ToInt32(config.Score_Star5);
        Multiplier_Miss = Convert.ToSingle(config.Multiplier_Miss);
        Multiplier_OK = Convert.ToSingle(config.Multiplier_OK);
        Multiplier_Good = Convert.ToSingle(config.Multiplier_Good);
        Multiplier_Great = Convert.ToSingle(config.Multiplier_Great);
        Multiplier_Perfect = Convert.ToSingle(config.Multiplier_Perfect);
        OnePerAreas = Convert.ToInt32(config.OnePerAreas);
        TwoPerAreas = Convert.ToInt32(config.TwoPerAreas);
        ThreePerAreas = Convert.ToInt32(config.ThreePerAreas);
        FourPerAreas = Convert.ToInt32(config.FourPerAreas);
        MVKbsLower = Convert.ToSingle(config.MVKbsLower);
        MVKbsMedian = Convert.ToSingle(config.MVKbsMedian);
        MVKbsUpper = Convert.ToSingle(config.MVKbsUpper);
    }
}
public class GlobalStaticConfigClsList
{
    public List<GlobalStaticConfigCls> GlobalStaticConfigCls;
    /// <summary>
    /// lst and its inner list must be non-null. One typed entry is added per source item, in source
    /// order, and an exception from any item escapes the constructor, so no partial list is
    /// returned.
    /// </summary>
    public GlobalStaticConfigClsList(DanceGlobalStaticConfigList lst)
    {
        if (GlobalStaticConfigCls == null)
        {
            GlobalStaticConfigCls = new List<global::GlobalStaticConfigCls>();
        }
        GlobalStaticConfigCls.Clear();
        foreach (DanceGlobalStaticConfig item in lst.DanceGlobalStaticConfig)
        {
            GlobalStaticConfigCls itemCls = new GlobalStaticConfigCls(item);
            GlobalStaticConfigCls.Add(itemCls);
        }
    }
}

/// <summary>
/// 服务端动作信息
/// </summary>
public class DanceStaticConfig
{
    /// <summary>
    /// Defaults to true for every newly created config; code building local entries must clear it
    /// itself.
    /// </summary>
    public bool IsServerDance = true;
    public string info
    {
        get
        {
            return _info;
        }
        // Assigning info also rebuilds Cover: info "abc" gives Cover "cover_abc", and a null info
        // gives Cover "cover_".
        set {
            _info = value;
            Cover = "cover_" + value;
        }
    }
    public string Id;
    public string NetID;
    public int ServerSortId;
    public int DifficultySortId;
    public string playNumberPeople;
    public string playModel;
    public string CreateTime;
    public List<string> DanceType;
    public bool IsUsb;//是否是USB播放的歌曲
    public bool IsMoreDanceBtn;//是否是显示更多
    public int UsbIndex;//USB中的歌曲序号
    public string UsbVideoUrl;//视频链接
    public string IsThird;
    public string Name;
    public string Singer;
    /// <summary>
    /// Overwritten every time info is assigned, so a Cover set before info is lost; set it after
    /// info to keep a custom value.
    /// </summary>
    public string Cover;
    public string UnlockType;
    public string rmbPrice;
    public string imiCoinPrice;
    public string Difficulty;
    public int Dancers;
    //收藏时间
    public string favTime;
    public bool IsFavorite;
    public string mvPeriod;
    public string mvPeriodFormatted;//06:36
    public string mv8kUrl;
    public string mv6kUrl;
    public string mv4kUrl;
    public string mv2kUrl;
    public string mvCommonUrl;
    public string mvCoverUrl;
    /// <summary>
    /// Backing store for info. Set it only through the property so Cover stays in step.
    /// </summary>
    private string _info;
    public string isNewOnLine;
    public string RewardStar1;
    public string RewardStar2;
    public string RewardStar3;
    public string RewardStar4;
    public string RewardStar5;
    public string Volume;

    /// <summary>
    /// 作词
    /// </summary>
    public string Lyricist = "未知";

    /// <summary>
    /// 作曲
    /// </summary>
    public string SongComposer = "未知";

    /// <summary>
    /// 编舞
    /// </summary>
    public string Choreographer = "未知";

    /// <summary>
    /// 动作延迟
    /// </summary>
    public string MotionDelayTime;
    /// <summary>
    /// 动作预加载时间 百分比
    ///  低性能手机
    /// </summary>
    public string preloadLowPercent;
    /// <summary>
    /// 动作预加载时间 百分比
    /// 中性能手机
    /// </summary>
    public string preloadMidPercent;
    /// <summary>
    /// 动作预加载时间 百分比
    ///  高性能手机
    /// </summary>
    public string preloadHighPercent;


    /// <summary>
    /// 计分专用
    /// </summary>
    public int[] RhythmScore;
    public int[] OKWeight;
    public int[] GoodWeight;
    public int[] GreatWeight;
    public int[] PerfectWeight;
    public float[] SpineSpdLMT;
    public float[] HipCSpdLMT;
    public float[] HeadSpdLMT;
    public int[] SpineAdd;
    public int[] HipCAdd;
    public int[] HeadAdd;
    public int maxScore;
    public bool isUpdateMotion;
    public bool isUpdateBaner;

    /// <summary>
    /// Two configs are equal when their NetID strings match, whatever their other fields hold. The
    /// argument is cast straight to DanceStaticConfig, so only instances of this type may be
    /// passed.
    /// </summary>
    public override bool Equals(object config)
    {
        return this.NetID == ((DanceStaticConfig)config).NetID;
    }
    /// <summary>
    /// Matches Equals by hashing NetID alone. NetID must be set before the object is put in a
    /// hashed collection, because a null NetID throws here.
    /// </summary>
    public override int GetHashCode()
    {
        return this.NetID.GetHashCode();
    }
}

/// <summary>
/// 服务端动作信息列表
/// </summary>
public class DanceStaticConfigList
{
    /// <summary>
    /// This class has no constructor, so the list stays null until it is deserialized or assigned.
    /// </summary>
    public List<DanceStaticConfig> DanceStaticConfig;
}

/// <summary>
/// 舞曲服务端类型
/// </summary>
public class DanceTypeConfig
{
    public string id;
    public string typeId;
    public string key;
    public string name;
    public string description;
}

/// <summary>
/// 舞曲服务端类型列表
/// </summary>
public class DanceTypeConfigList
{
    public List<DanceTypeConfig> DanceTypeConfig;
    /// <summary>
    /// Linear scan that returns the first entry whose key equals the argument exactly (ordinal,
    /// case-sensitive), or null when nothing matches. Every entry needs a non-null key, since
    /// key.Equals is called on each one.
    /// </summary>
    public DanceTypeConfig GetConfigByKey(string key)
    {
        foreach (DanceTypeConfig dtc in DanceTypeConfig)
        {
            if (dtc.key.Equals(key))
                return dtc;
        }
        return null;
    }
}

/// <summary>
/// 业务相关端用户信息
/// </summary>
public class GameUserData
{
    public int id;
    public int vip;
    public VipType vipType;
    public bool hadBeenVip;
    /// <summary>
    /// 是否是设备管理员
    /// 0、不是设备管理员
    /// 1、是设备管理员
    /// 2、异常
    /// </summary>
    public string isDeviceMashter;
    public string nickName;
    public string playerName;
    public string mobilePhone;
    public string gender;
    public int age;
    public string birthday;
    /// <summary>
    /// -1 marks the first-login state as not yet known; 0 and 1 are only ever filled in from
    /// outside this class.
    /// </summary>
    public int isFirstLogin = -1;
    public string firstLoginTime = string.Empty;
    public string symbolicAnimals;
    public int calorieCoin;
    public float height;
    public float weight;
    public string bust;
    public string waist;
    public string hip;
    public string faceScore;
    public string glamourScore;
    public string pkMovieStar;
    public string signature;
    public string icon;
    public string response;
    public string power;
    public string bodyStrength;
    public string speed;
    public string bodyFlexible;
    public int todayCalorieTarget;
    public int dailyCalorieAcquireCount;
    public int calorieAcquireDays;
    public int medalId;
    public string medalName;
    public int medalLevel;
    /// <summary>
    /// Starts at 1 for every new user record until the server value overwrites it.
    /// </summary>
    public int status =1;
    public string Vipstatus;
    public string Viplevel;
    public string VipendTime;
    public int VipleftDays;
    public int materialNum;
    public string resourceName;
    public string specialResource;
    public Texture userPortrait;

}

public class CalInfo
{
    public int calorieOfToday;
    public int myCalorieCoin;
    public int calorieFree;
    public int todayCalorieTarget;
    public int dailyCalorieAcquireCount;
    public int calorieAcquireDays;
    public int nextChallengeCoin;
    public int continuousAcquireDays;
}

public class Recv_CalUpdate
{
    public int code;
    public string msg;
    public Recv_CalUpdateData data;
    /// <summary>
    /// Gives each new response an empty data object, so reading data.* does not fail when the
    /// payload leaves it unset.
    /// </summary>
    public Recv_CalUpdate()
    {
        if (data == null)
        {
            data = new Recv_CalUpdateData();
        }
    }
}
