/*
 * Holds the dance-library and AR rhythm-stage config and keeps best scores inside that config in
 * step with the current selection. The static set and get methods reach the shared instance
 * through GameManager.StaticDataMgr, so that instance must exist before they are called. Refresh
 * methods write scores into GameManager.m_DanceSelect or m_RhythmSelect and into matching entries
 * of the library dictionaries, and the getters read the same entries back. Rhythm entries keep one
 * score per difficulty, numbered 1 to 4.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Table.ConfigStruct;

public class GameStaticDataMgr {
    #region 静态数据类型声明
    /// <summary>
    /// 舞蹈
    /// </summary>
    public DancePageData page = new DancePageData();

    /// <summary>
    /// 通用读取配置文件数据 读取公用的Banner配置 根据type截取前几个
    /// </summary>
    public CommonBgConfig CurBgConfig;

    public LoadingTipsConfigList LoadingTipsList;
    #endregion

    #region 舞蹈曲库数据定义
    public GlobalStaticConfigCls DanceGlobalConfig = new GlobalStaticConfigCls();
    public DanceTypeConfigList DanceTypesList = new DanceTypeConfigList();
    /// <summary>
    /// Keyed by page type; the methods that take pageTypes search only the lists whose key is in
    /// that list.
    /// </summary>
    public Dictionary<string, List<DanceStaticConfig>> DanceConfigs = new Dictionary<string, List<DanceStaticConfig>>();

    public List<string> ClassicMainTagList = new List<string>();
    public List<string> ChildrenMainTagList = new List<string>();

    public Dictionary<string, List<SubTagInfo>> ClassicSubTagDict = new Dictionary<string, List<SubTagInfo>>();
    public Dictionary<string, List<SubTagInfo>> ChildrenSubTagDict = new Dictionary<string, List<SubTagInfo>>();

    /// <summary>
    /// Both library dictionaries are scanned over every key by the two-argument refresh methods,
    /// which match entries on Id.
    /// </summary>
    public Dictionary<string, List<DanceStaticConfig>> ClassicLibDict = new Dictionary<string, List<DanceStaticConfig>>();
    public Dictionary<string, List<DanceStaticConfig>> ChildrenLibDict = new Dictionary<string, List<DanceStaticConfig>>();

    public Dictionary<string, DanceRankingInfo> RankingInfoDict = new Dictionary<string, DanceRankingInfo>();

    //增加一个曲库列表banner和舞蹈动作视频资源MD5表，用于热更新
    public Dictionary<string, string> BanerResMD5Dict = new Dictionary<string, string>();
    public Dictionary<string, string> MotionResMD5Dict = new Dictionary<string, string>();
    #endregion

    #region AR舞台数据定义
    public RhythmGlobalCls RhythmGlobalConfig = new RhythmGlobalCls();
    public DanceTypeConfigList RhythmTypesList = new DanceTypeConfigList();
    /// <summary>
    /// Keyed by page type like DanceConfigs; the AR score methods match entries on id.
    /// </summary>
    public Dictionary<string, List<RhythmDanceCls>> RhythmConfigs = new Dictionary<string, List<RhythmDanceCls>>();

    //统一的背景配置文件 需要自己截取，和读取文件时自定义
    public CommonBgConfigList BgConfigList = new CommonBgConfigList();

    public static RhythmLogicData CurRhythmData_Diff1;

    public static RhythmLogicData CurRhythmData_Diff2;

    public static RhythmLogicData CurRhythmData_Diff3;

    public static RhythmLogicData CurRhythmData_Diff4;

    #endregion

    #region 舞蹈 舞蹈/AR舞台 数据接口
    /// <summary>
    /// Replaces the field on GameManager.StaticDataMgr, wrapping the raw config in a new object, so
    /// references taken earlier keep the old one.
    /// </summary>
    public static void SetDanceGlobalConfig(DanceGlobalStaticConfig _global) {
        GameManager.StaticDataMgr.DanceGlobalConfig = new GlobalStaticConfigCls(_global);
    }

    public static void SetRhythmGlobalConfig(RhythmGlobalConfig lst) {
        GameManager.StaticDataMgr.RhythmGlobalConfig = new RhythmGlobalCls(lst);
    }

    public static GlobalStaticConfigCls GetDanceGlobalConfig() {
        return GameManager.StaticDataMgr.DanceGlobalConfig;
    }

    public static RhythmGlobalCls GetRhythmGlobalConfig() {
        return GameManager.StaticDataMgr.RhythmGlobalConfig;
    }

    //刷新经典和子玩法的最高分
    public void RefreshClassicHighestScore(string materialNo, int highestScore) {
        // Overwrites instead of keeping the larger value: the selection and every ClassicLibDict
        // entry with a matching Id take highestScore even when it is lower, and the selection is
        // set whether or not it is the same dance.
        GameManager.m_DanceSelect.maxScore = highestScore;

        // The loops do not stop at a match, so a dance listed under several tags is updated in
        // each list.
        foreach (KeyValuePair<string, List<DanceStaticConfig>> keyValuePair in ClassicLibDict) {
            var danceStaticConfigs = keyValuePair.Value;
            foreach (var item in danceStaticConfigs) {
                if (materialNo.Equals(item.Id)) {
                    item.maxScore = highestScore;
                }
            }
        }


    }

    public void RefreshChildrenHighestScore(string materialNo, int highestScore) {
        // Same overwrite as the classic version, over ChildrenLibDict.
        GameManager.m_DanceSelect.maxScore = highestScore;

        foreach (KeyValuePair<string, List<DanceStaticConfig>> keyValuePair in ChildrenLibDict) {
            var danceStaticConfigs = keyValuePair.Value;
            foreach (var item in danceStaticConfigs) {
                if (materialNo.Equals(item.Id)) {
                    item.maxScore = highestScore;
                }
            }
        }

    }

    //刷新经典和子玩法的最高分 对于该函数，主要用于非进入游戏(UnlockedGame)刷新最高分信息
    public void RefreshClassicHighestScore(string id, int curScore, List<string> pageTypes) {
        // Only raises the score: with maxScore 80, curScore 95 stores 95 while curScore 70 leaves
        // 80.
        if (GameManager.m_DanceSelect.Id.Equals(id)) {
            GameManager.m_DanceSelect.maxScore = GameManager.m_DanceSelect.maxScore < curScore ? curScore : GameManager.m_DanceSelect.maxScore;
        }

        // Entries are matched on NetID here, whereas GetClassicHighestScore matches on Id, so a
        // score written here is read back through the list only for entries whose NetID and Id
        // hold the same value.
        foreach (var keyValuePair in DanceConfigs.Keys) {
            if (pageTypes.Contains(keyValuePair)) {
                var danceStaticConfigs = DanceConfigs[keyValuePair];
                foreach (var item in danceStaticConfigs) {
                    if (item.NetID.Equals(id)) {
                        item.maxScore = item.maxScore < curScore ? curScore : item.maxScore;
                    }
                }
            }
        }
    }

    //刷新AR舞台的最高分
    public void RefreshARHighestScore(string id, int curScore, int curDiff, List<string> pageTypes) {
        // The rhythm selection is raised only when materialNo equals id and curScore is higher; it
        // keeps one maxScore, not one per difficulty.
        if (GameManager.m_RhythmSelect.materialNo.Equals(id)) {
            GameManager.m_RhythmSelect.maxScore = GameManager.m_RhythmSelect.maxScore < curScore ? curScore : GameManager.m_RhythmSelect.maxScore;
        }

        foreach (var keyValuePair in RhythmConfigs.Keys) {
            if (pageTypes.Contains(keyValuePair)) {
                var danceStaticConfigs = RhythmConfigs[keyValuePair];
                foreach (var item in danceStaticConfigs) {
                    if (item.id.Equals(id)) {
                        // curDiff picks which of the four scores to raise: curDiff 3 with curScore
                        // 1200 over a difficultyScore3 of 1000 stores 1200; any value outside 1 to
                        // 4 only logs an error.
                        switch (curDiff) {
                            case 1://简单
                                item.difficultyScore1 = item.difficultyScore1 < curScore ? curScore : item.difficultyScore1;
                                break;
                            case 2://普通
                                item.difficultyScore2 = item.difficultyScore2 < curScore ? curScore : item.difficultyScore2;
                                break;
                            case 3://困难
                                item.difficultyScore3 = item.difficultyScore3 < curScore ? curScore : item.difficultyScore3;
                                break;
                            case 4://最难
                                item.difficultyScore4 = item.difficultyScore4 < curScore ? curScore : item.difficultyScore4;
                                break;
                            default://一般数字上不会出现这个Case
                                Debug.LogError("Error: report error difficult");
                                break;
                        }
                    }
                }
            }
        }
    }

    public int GetClassicHighestScore(string id, List<string> pageTypes) {
        // The current selection wins without a pageTypes check, so its maxScore is returned even
        // if its page type is not listed.
        if (id.Equals(GameManager.m_DanceSelect.Id)) {
            return GameManager.m_DanceSelect.maxScore;
        }

        foreach (var keyValuePair in DanceConfigs.Keys) {
            if (pageTypes.Contains(keyValuePair)) {
                var danceStaticConfigs = DanceConfigs[keyValuePair];
                foreach (var item in danceStaticConfigs) {
                    if (item.Id.Equals(id)) {
                        return item.maxScore;
                    }
                }
            }
        }
        // Also returned when no listed page type holds the id, so callers cannot tell a missing
        // dance from a score of 0.
        return 0;
    }


    /// <summary>
    /// Unlike the classic getter this never consults m_RhythmSelect; it returns the first entry
    /// with that id across the listed page types, scored for diff by the static overload.
    /// </summary>
    public int GetARHighestScore(string id, List<string> pageTypes, int diff) {
        foreach (var keyValuePair in RhythmConfigs.Keys) {
            if (pageTypes.Contains(keyValuePair)) {
                var danceStaticConfigs = RhythmConfigs[keyValuePair];
                foreach (var item in danceStaticConfigs) {
                    if (item.id.Equals(id)) {
                        return GetARHighestScore(item, diff);
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Maps diff 1 to 4 onto difficultyScore1 to difficultyScore4; any other value logs an error
    /// and returns 0, as a missing entry does.
    /// </summary>
    public static int GetARHighestScore(RhythmDanceCls config, int diff) {
        switch (diff) {
            case 1://简单
                return config.difficultyScore1;
            case 2://普通
                return config.difficultyScore2;
            case 3://困难
                return config.difficultyScore3;
            case 4://最难
                return config.difficultyScore4;
        }
        Debug.LogError("Error: error difficult");
        return 0;
    }

    #endregion
}
