/*
 * Tracks the calories burned in a session and a daily calorie task with four reward tiers. Init
 * clears the counters, builds a task with a 200 goal, fills the status with today's stored total
 * and loads the calorie table that scoring reads. While counting is on, SetPlayer runs on every
 * manager update to point the external calorie manager at the current player. UploadSingleCalories
 * adds the session value to a daily total in PlayerPrefs, which is kept only while the last upload
 * falls on the same UTC day. Reward claims compare the claimed flags with how many whole goals
 * today's calories cover.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using HjSDK.Data;

public class GameCaloriesMgr
{
    /// <summary>
    /// Public because the scoring code adds to it on every judged hit; ClearCaloriesData sets it
    /// back to zero.
    /// </summary>
    public float singleCalories;
    float todayCalories = 0;

    /// <summary>
    /// Changed by start, stop and pause, but GetCurCalories returns singleCalories whatever its
    /// value.
    /// </summary>
    bool inCalcCalories = false;

    CaloriesTask todayTask;

    CaloriesTaskStatus userCalories;

    #region GameManager初始化时加载
    public CalInfo m_CalInfo;

    public Recv_CalUpdateData m_Recv_CalUpdateData;

    public CalEvent_ChallengePlans m_CalEvent_ChallengePlans;

    public CalEvent_ChallengeSet m_CalEvent_ChallengeSet;

    public CalEvent_SendCalorieTaskList m_CalEvent_SendCalorieTaskList;

    public Recv_CalWeekList m_CalEvent_Recv_CalWeekList;

    public RecvGetCalJLList m_CalEvent_RecvGetCalJLList;

    public CalorieCalculateList m_CalorieCalculate;
    #endregion

    public int m_AddCal = 0;
    /// <summary>
    /// Uses the first game area with a positive User_Id; if none has one, the main player id is
    /// passed on even if it is not positive.
    /// </summary>
    public void SetPlayer()
    {
        int playerid = -1;
        if (IMICustom.Ins.GameAreas != null
            && IMICustom.Ins.GameAreas.Count > 0)
        {
            for (int index = 0; index < IMICustom.Ins.GameAreas.Count; index++)
            {
                if (IMICustom.Ins.GameAreas[index].User_Id > 0)
                {
                    playerid = IMICustom.Ins.GameAreas[index].User_Id;
                    break;
                }
            }
        }
        if (playerid <= 0)
            playerid = IMIPlayerManager.Instance.GetMainPlayerId();

        EllerixUnityUserCalManager.Instance.setPlayId(playerid);
    }


    public void StartCountCalories()
    {
        // Subscribes and also calls once so the id is set before the first update; each call adds
        // another subscription, so every start needs a matching StopCountCalories.
        GameManager.Ins.onUpdate += SetPlayer;
        inCalcCalories = true;
        SetPlayer();
    }

    public void StopCountCalories()
    {
        inCalcCalories = false;
        GameManager.Ins.onUpdate -= SetPlayer;
    }

    /// <summary>
    /// Only flips the flag; the update subscription stays, so SetPlayer keeps running while paused.
    /// </summary>
    public void PauseCountCalories(bool isPause)
    {
        inCalcCalories = !isPause;
    }

    public float GetCurCalories()
    {
        if (inCalcCalories)
        {
        }

        return singleCalories;
    }

    /// <summary>
    /// Reads totalSportEnergy for the given day from the external manager and stores it in
    /// todayCalories.
    /// </summary>
    public float GetTotalCalories(int day = 1)
    {
        todayCalories = EllerixUnityUserCalManager.Instance.GetCol(day).totalSportEnergy;

        return todayCalories;
    }

    public void ClearCaloriesData()
    {
        todayCalories = 0;
        singleCalories = 0;
    }

    /// <summary>
    /// Needs Init first, since userCalories is written. Example: 150 stored on an earlier UTC day
    /// and a session of 60 gives 0 + 60 = 60, because the stale total reads as 0.
    /// </summary>
    public void UploadSingleCalories()
    {
        float newVal = GetTodayCalories() + singleCalories;
        PlayerPrefs.SetFloat("TodayCalories", newVal);
        userCalories.todayCalories = newVal;

        // The stamp must follow the write so the next read sees the same day and keeps the total.
        TimeStampMark();
    }

    float GetTodayCalories()
    {
        float val = PlayerPrefs.HasKey("TodayCalories") ? PlayerPrefs.GetFloat("TodayCalories") : 0;
        if (!TimeStampCheck())
            val = 0;

        return val;
    }
    void TimeStampMark()
    {
        // Seconds since the Unix epoch in UTC, stored as a float and so rounded; only the calendar
        // day is compared when it is read back.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        long timeStamp = Convert.ToInt64(ts.TotalSeconds);
        PlayerPrefs.SetFloat("LstUploadTime", (float)timeStamp);
        PlayerPrefs.Save();
    }
    bool TimeStampCheck()
    {
        float timeStamp = PlayerPrefs.HasKey("LstUploadTime") ? PlayerPrefs.GetFloat("LstUploadTime") : 0;
        // Without a stored stamp this gives the epoch day itself, which never matches today, so
        // the stored total is ignored.
        DateTime start = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds((double)timeStamp);
        DateTime now = DateTime.UtcNow;
        if (now.Year == start.Year && now.Month == start.Month && now.Day == start.Day)
            return true;
        return false;
    }

    public CaloriesTask GetTodayTask()
    {
        return todayTask;
    }
    public CaloriesTaskStatus GetCaloriesStatus()
    {
        return userCalories;
    }

    /// <summary>
    /// Returns the reward of the first unclaimed tier whether or not its goal is met, or null once
    /// every tier is claimed.
    /// </summary>
    public CaloriesReward AskTaskReward()
    {
        for (int i = 0; i < todayTask.LimitTimes && i < userCalories.todayTaskState.Count; i++)
        {
            if (!userCalories.todayTaskState[i])
                return todayTask.Rewards[i];
        }
        return null;
    }

    /// <summary>
    /// 设置领取奖励任务的状态,
    /// index<=0: 领取前面未领取的(非停服项目中有奖励领取分隔天数的玩法)
    /// index>0 : 领取指定id的(与上同时存在，非项目那种上限问题)
    /// </summary>
    public bool GetTaskReward(int index = -1)
    {
        // index is 1-based. Example: 450 calories against a 200 target gives finishedTimes 2, so
        // tier 2 can be claimed if it is unclaimed and tier 3 returns false.
        if (index > 0)
        {
            if ((index <= todayTask.LimitTimes) && (index <= userCalories.todayTaskState.Count)
                && userCalories.finishedTimes >= index && !userCalories.todayTaskState[index - 1])
            {
                userCalories.todayTaskState[index - 1] = true;//领取
                return true;
            }
            else
            {
                return false;
            }
        }
        // With index <= 0, tiers are walked in order and the first one that is reached and
        // unclaimed is claimed; the walk stops with false at the first tier not yet reached.
        for (int i = 0; i < todayTask.LimitTimes && i < userCalories.todayTaskState.Count; i++)
        {
            if (userCalories.finishedTimes >= (i + 1))
            {
                if (!userCalories.todayTaskState[i])
                {
                    userCalories.todayTaskState[i] = true;//领取
                    return true;
                }
            }
            else
            {
                return false;//还没达成不能领取
            }
        }
        return false;//都已领取
    }

    public void Init()
    {
        ClearCaloriesData();
        // Four rewards of type 1 (2, 4, 8, 16) with LimitTimes 4, matching the four flags in
        // todayTaskState below.
        todayTask = new CaloriesTask()
        {
            CaloriesGoal = 200,
            Rewards = new List<CaloriesReward>() {
            new CaloriesReward(){rewardNum = 2,rewardType = 1},
            new CaloriesReward(){rewardNum = 4,rewardType = 1},
            new CaloriesReward(){rewardNum = 8,rewardType = 1},
            new CaloriesReward(){rewardNum = 16,rewardType = 1}
        },
            LimitTimes = 4
        };
        userCalories = new CaloriesTaskStatus()
        {
            finishedDays = 0,
            todayCalories = GetTodayCalories(),
            medals = new List<int>() { 1001, 1100, 1003 },
            targetCalories = todayTask.CaloriesGoal,
            todayTaskState = new List<bool>() { false, false, false, false }
        };

        // GameDataMgr.AddScore reads this table for calorie weights on every hit, so Init must run
        // before scoring.
        m_CalorieCalculate = At.Table.StaticConfigure.ReadTable<CalorieCalculateList>("LuaTable/", "CalorieCalculate");
    }
}

public class CaloriesTask
{
    public float CaloriesGoal;

    public int LimitTimes;

    public List<CaloriesReward> Rewards;
}


public class CaloriesTaskStatus
{
    public int finishedDays;
    /// <summary>
    /// Whole goals covered, truncated: 450 / 200 = 2.25 gives 2; a target of zero or less returns 0
    /// instead of dividing.
    /// </summary>
    public int finishedTimes
    {
        get
        {
            if (targetCalories > 0f)
                return (int)(todayCalories / targetCalories);
            return 0;
        }
    }

    public float todayCalories;

    public List<bool> todayTaskState;

    public List<int> medals;

    public List<string> titles;

    public float targetCalories;
}

public class GameMedal
{
    public int id;

    public string medalName;

    public string medalIcon;

    public string medalDesc;

    /// <summary>效果的类型
    /// 0：提升道具加成后的单次得分  1：乘区中新增一个道具类型的加成
    /// </summary>
    public int effect;

    /// <summary>效果的加成强度
    /// 加成的比例（例如：20，即新增的道具加成数值=非道具加成数值*20%）[支持小数]
    /// </summary>
    public float intension;

}
public class CaloriesReward
{
    /// <summary>
    /// 下面的注释为HJSudk：
    /// 奖励类型： 1=脂肪币;2=卡路里;3=获得特定类型+1 item;
    /// </summary>
    public int rewardType;
    /// <summary>
    /// 下面的注释为HJSudk：
    /// 奖励数量
    /// </summary>
    public int rewardNum;
}
