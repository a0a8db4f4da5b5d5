/*
 * Turns pose-match values into judgements, points and calories, and keeps one DanceStatistics per
 * play area. AddScore(area, value) picks a threshold set (index 0 for single-player songs or area
 * 0, otherwise index 1), grades the value, adds that grade's calorie weight and multiplies the
 * base score by a global multiplier and a medal bonus. It then shows the result and records it.
 * Init subscribes the end-of-game settlement and End removes it. At game end, if more than one
 * area has scored, each of those areas gets the multiplayer medal bonus.
 */
using static ConstGame;
using System.Collections.Generic;
using UnityEngine;

public class GameDataMgr
{
    public Dictionary<int, DanceStatistics> DanceData = new Dictionary<int, DanceStatistics>();

    /// <summary>
    /// The threshold arrays are indexed by area type and checked from Perfect down, so each set
    /// must run Perfect &gt;= Great &gt;= Good &gt;= OK for every grade to be reachable.
    /// </summary>
    public int[] sPerfect = new int[2];

    public int[] sGreat = new int[2];

    public int[] sGood = new int[2];

    public int[] sOK = new int[2];

    public int[] rhythmScore = new int[2];  //节奏分数

    /// <summary>
    /// 进入游戏初始化
    /// </summary>
    public void Init()
    {
        // Each Init adds a subscription; without End between calls, settlement would run, and
        // multiply scores, more than once.
        DanceData.Clear();
        GameProcessMgr.OnGameFinished += OnGameFinishedSettlement;
    }

    public void End()
    {
        GameProcessMgr.OnGameFinished -= OnGameFinishedSettlement;
    }

    /// <summary>
    /// 退出游戏时清理
    /// </summary>
    public void Clear()
    {
        DanceData.Clear();
    }

    /// <summary>
    /// Does nothing if the area already exists, so its current stats are kept.
    /// </summary>
    public void AddPlayer(int AreaId)
    {
        if (!DanceData.ContainsKey(AreaId))
        {
            DanceStatistics newPlayer = new DanceStatistics(AreaId);
            DanceData.Add(AreaId, newPlayer);
        }
    }

    #region 酒馆道具加成计算

    /// <summary>
    /// Guests always get 1. Any later unlocked node of the same type overwrites an earlier one, and
    /// each type reads its own percent field: a 20 percent increment gives 1.2.
    /// </summary>
    public float GetMedalAddValue(string locktype)
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            return 1f;
        }
        float result = 1f;
        for (int index = 0; index < GameManager.MedalMgr.m_MedalListData.count; index++)
        {
            MedalNodeData data = GameManager.MedalMgr.m_MedalListData.MedalNodeDatas[index];
            // A null entry ends the scan and returns whatever was found before it.
            if (data == null)
                return result;
            if (data.unlockType == locktype && data.unlockStatus == 1)
            {
                //道具解锁类型
                switch (data.unlockType)
                {
                    case "any_dance_played":
                        //玩过N首歌曲
                        if (data.any_data != null)
                        {
                            result = 1f + (data.any_data.ok_score_increment_percent / 100f);
                        }
                        break;
                    case "calorie_challenge_continous_days":
                        //连续达成卡路里目标N日
                        if (data.calorie_data != null)
                        {
                            result = 1f + (data.calorie_data.good_score_increment_percent / 100f);
                        }
                        break;
                    case "specified_type_acquire_star3_songs":
                        //玩过N类型且达成星级N的歌曲
                        if (data.songs_data != null)
                        {
                            result = 1f + (data.songs_data.great_score_increment_percent / 100f);
                        }
                        break;
                    case "specified_dance_acquire_star":
                        //玩过某歌曲N次，且某次达成N星
                        if (data.star_data != null)
                        {
                            result = 1f + (data.star_data.perfect_score_increment_percent / 100f);
                        }
                        break;
                    case "total_couple_dance_count":
                        //单日完成多人游戏的次数
                        if (data.total_data != null)
                        {
                            result = 1f + (data.total_data.couple_dance_total_score_addition / 100f);
                        }
                        break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// 效果的类型
    /// 0：提升道具加成后的单次得分  1：乘区中新增一个道具类型的加成
    /// </summary>
    /// <param name="locktype"></param>
    /// <returns></returns>
    public float GetMedalAddEffect(string locktype)
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            return 1f;
        }
        for (int index = 0; index < GameManager.MedalMgr.m_MedalListData.count; index++)
        {
            MedalNodeData data = GameManager.MedalMgr.m_MedalListData.MedalNodeDatas[index];
            if (data == null)
                return 1f;
            if (data.unlockType == locktype && data.unlockStatus == 1 && data.UserLevel >= 5)
            {
                return 2f;
            }
        }
        return 1f;
    }
    #endregion

    /// <summary>
    ///游戏主角一局的结算处理
    /// </summary>
    public void OnGameFinishedSettlement()
    {
        int playerNum = 0;
        if (DanceData == null || DanceData.Keys.Count <= 0)
            return;
        foreach (DanceStatistics data in DanceData.Values)
        {
            // Counts areas with a non-negative id and a positive capped score.
            if (data.m_AreaId >= 0 && data.m_Score > 0)
                playerNum++;
        }
        //执行结算计算
        if (playerNum > 1)
        {
            foreach (DanceStatistics data in DanceData.Values)
            {
                if (data.m_AreaId >= 0 && data.m_Score > 0)
                {
                    // Multiplies the capped score and writes it back uncapped, truncated to int:
                    // 1000 with a 1.5 bonus stores 1500, which still reads back capped.
                    data.m_Score = (int)(data.m_Score * GetMedalAddValue("total_couple_dance_count"));
                }
            }
        }
    }

    public GameJudge AddScore(int AreaId, int boneVlaue)
    {
        int areaType = 0;
        // Area type 0 applies to single-player songs and to area 0; every other area in a
        // multiplayer song uses index 1.
        if (!(GameManager.m_DanceSelect.playNumberPeople.Equals("single_people") || AreaId == 0))
            areaType = 1;
        // Example: thresholds Perfect 90, Great 80, Good 60, OK 40 and a value of 85 give Great; a
        // value under 40 gives Miss.
        GameJudge judge = (boneVlaue >= sPerfect[areaType]) ? GameJudge.Perfect : (boneVlaue >= sGreat[areaType]) ? GameJudge.Great :
                (boneVlaue >= sGood[areaType]) ? GameJudge.Good : (boneVlaue >= sOK[areaType]) ? GameJudge.OK : GameJudge.Miss;
        //计算舞蹈计分
        float multiplier = 1;

        float medalGain = 1f;
        float medalEffect = 1f;
        int addScore = 0;
        //方位得分*倍率参数*非道具加成*道具加成
        float badCalV = 0;
        float okCalV = 0.7f;
        float goodCalV = 0.8f;
        float greatCalV = 0.9f;
        float perfeceCalV = 1;
        float calModulus = 0.194f;
        if (GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate.Count > 0)
        {
            badCalV = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].BadCount);
            okCalV = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].OkCount);
            goodCalV = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].GoodCount);
            greatCalV = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].SuperCount);
            perfeceCalV = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].PerfectCount);
            calModulus = float.Parse(GameManager.CaloriesMgr.m_CalorieCalculate.CalorieCalculate[0].CalModulus);
        }

        switch (judge)
        {
            case GameJudge.Miss:
                // A Miss still adds calories with the bad weight but gets no medal bonus.
                GameManager.CaloriesMgr.singleCalories += badCalV * calModulus;
                addScore = (int)(float.Parse(GameManager.ProcessMgr.comparers[areaType].GetEdBaseScore()) * GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Miss);
                multiplier = GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Miss;
                break;
            case GameJudge.OK:
                GameManager.CaloriesMgr.singleCalories += okCalV * calModulus;

                medalGain = GetMedalAddValue("any_dance_played");//玩过N首歌曲
                medalEffect = GetMedalAddEffect("any_dance_played");
                // Base score from the comparer times multiplier times medal bonus, truncated: base
                // 100, multiplier 0.5 and bonus 1.2 give 60.
                addScore = (int)(float.Parse(GameManager.ProcessMgr.comparers[areaType].GetEdBaseScore()) * (GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_OK * medalGain));
                multiplier = GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_OK;
                break;
            case GameJudge.Good:
                GameManager.CaloriesMgr.singleCalories += goodCalV * calModulus;

                medalGain = GetMedalAddValue("calorie_challenge_continous_days");//连续达成卡路里目标N日
                medalEffect = GetMedalAddEffect("calorie_challenge_continous_days");
                addScore = (int)(float.Parse(GameManager.ProcessMgr.comparers[areaType].GetEdBaseScore()) * (GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Good * medalGain));
                multiplier = GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Good;
                break;
            case GameJudge.Great:
                GameManager.CaloriesMgr.singleCalories += greatCalV * calModulus;

                medalGain = GetMedalAddValue("specified_type_acquire_star3_songs");//玩过N类型且达成星级N的歌曲
                medalEffect = GetMedalAddEffect("specified_type_acquire_star3_songs");
                addScore = (int)(float.Parse(GameManager.ProcessMgr.comparers[areaType].GetEdBaseScore()) * (GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Great * medalGain));
                multiplier = GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Great;

                break;
            case GameJudge.Perfect:
                medalGain = GetMedalAddValue("specified_dance_acquire_star");//玩过某歌曲N次，且某次达成N星
                medalEffect = GetMedalAddEffect("specified_dance_acquire_star");

                GameManager.CaloriesMgr.singleCalories += perfeceCalV * calModulus;

                addScore = (int)(float.Parse(GameManager.ProcessMgr.comparers[areaType].GetEdBaseScore()) * (GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Perfect * medalGain));
                multiplier = GameStaticDataMgr.GetDanceGlobalConfig().Multiplier_Perfect;
                break;
        }

        // The last argument is 1 only when the medal effect came back as 2.
        GameManager.Ins.ShowAddJudge(AreaId, judge, addScore, medalEffect == 1 ? 0 : 1);

        AddScore(AreaId, addScore, judge);

        return judge;
    }

    /// <summary>
    /// 玩法得分处理
    /// </summary>
    public void AddScore(int AreaId, int socre, GameJudge judge)
    {
        // Negative areas are logged and dropped; an unknown non-negative area is created here, so
        // AddPlayer is not needed before scoring.
        if (AreaId >= 0)
        {
            if (!DanceData.ContainsKey(AreaId))
            {
                DanceStatistics newPlayer = new DanceStatistics(AreaId);
                DanceData.Add(AreaId, newPlayer);
            }
            DanceData[AreaId].AddScore(AreaId, socre, judge);
        }
        else
        {
            Debug.LogError("Error : AreaId is " + AreaId);
        }
    }

    /// <summary>
    /// Unknown areas give 0 here and in GetComboNum, and null from GetData; the combo is the
    /// current streak, not the best one.
    /// </summary>
    public int GetScore(int areaID)
    {
        if (DanceData.ContainsKey(areaID))
            return DanceData[areaID].m_Score;
        return 0;
    }

    public int GetComboNum(int areaId)
    {
        if (DanceData.ContainsKey(areaId))
            return DanceData[areaId].m_ContinuityAdd;
        return 0;
    }

    public DanceStatistics GetData(int areaId)
    {
        if (DanceData.ContainsKey(areaId))
            return DanceData[areaId];
        return null;
    }

}
