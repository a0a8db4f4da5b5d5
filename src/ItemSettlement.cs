/*
 * Builds the post-dance settlement screen. InitSettleInfo hides the action buttons and shows the
 * single- or two-player grade panel with each player's statistics. It then works out calorie
 * figures and a new-record flag from the higher score and hands them to the score display. For
 * logged-in users, a record on a dance with a network id requests its ranking and computes the
 * places gained; every other path reveals the buttons at once. Guest play keeps a per-day calorie
 * total and local best scores in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class ItemSettlement : MonoBehaviour
{

    public ItemScoreCalories scoreCal;
    public UILabel score01;
    public UILabel score02;
    public List<ItemBtnAttr> btnList;
    public GameObject singleGradePanel;
    public GameObject doubleGradePanel;

    private DanceStatistics m_Data;
    private DanceStatistics playerData01;
    private DanceStatistics playerData02;

    private bool isSinglePlayer = true;
    private bool isUpdatedRank = false;
    private int curMaxScore = 0;


    /// <summary>
    /// 是否更新好排名
    /// </summary>
    public bool IsUpdatedRank
    {
        get
        {
            return isUpdatedRank;
        }
        private set
        {
            // Each button in btnList is shown or hidden to match the new value.
            isUpdatedRank = value;
            foreach (ItemBtnAttr btnAttr in btnList)
            {
                btnAttr.gameObject.SetActive(isUpdatedRank);
            }
        }
    }

    public List<ItemBtnAttr> GetBtnList()
    {
        return btnList;
    }

    public void InitSettleInfo()
    {
        // Statistics come first because InitStatisticsData sets curMaxScore, which the calorie and
        // record step reads.
        IsUpdatedRank = false;
        InitStatisticsData();
        InitScoreCaloriesData();
    }

    private void InitScoreCaloriesData()
    {
        int calorieGoal = 0;
        if (GameManager.Ins.CurLoginMode != LoginMode.Guest)
        {
            // The goal is reachRequire of the first plan whose challengeFlag matches the chosen
            // plan; with no match it stays 0.
            for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
            {
                if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(
                    GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
                {
                    calorieGoal = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].reachRequire;
                    break;
                }
            }

            int myCalorie = (int)GameManager.CaloriesMgr.GetCurCalories();
            int todayCalorie = GameManager.CaloriesMgr.m_CalInfo.calorieOfToday;
            // Start is today's total minus this session, e.g. 350 today and 80 now gives 270.
            int startCalorie = todayCalorie - myCalorie;

            // Only a strictly higher score counts; matching the stored best is no record.
            bool myNewRecord = GameManager.m_DanceSelect.maxScore < this.curMaxScore;

            scoreCal.SetScoreCalories(this.curMaxScore, myNewRecord,
                   GameStaticDataMgr.GetDanceGlobalConfig(), startCalorie, todayCalorie, calorieGoal);

            if (myNewRecord)
            {   //创造了新的历史纪录，更新内存和本地缓存
                switch (GameManager.Ins.CurDanceLibrary)
                {
                    case DanceLibrary.Children:
                        GameManager.StaticDataMgr.RefreshChildrenHighestScore(GameManager.m_DanceSelect.Id , this.curMaxScore);
                        break;
                    case DanceLibrary.Classic:
                        GameManager.StaticDataMgr.RefreshClassicHighestScore(GameManager.m_DanceSelect.Id, this.curMaxScore);
                        break;
                }

                // With a network id the buttons stay hidden until RecvRankingInfo finishes.
                if (!string.IsNullOrEmpty(GameManager.m_DanceSelect.NetID))
                {   //线上课程
                    StartCoroutine(DelayUpdateRanking());
                }
                else
                {   //本地课程
                    if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
                    {
                        Device_YD.Instance.FinishDance(this.curMaxScore);
                    }
                    IsUpdatedRank = true;
                }
            }
            else
            {
                if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
                {   //未创造历史纪录 , 只需要查看该课程的排名
                    Device_YD.Instance.FinishDance(this.curMaxScore);
                }
                IsUpdatedRank = true;
            }
        }
        else
        {
            calorieGoal = 200;
            int myCalorie = (int)GameManager.CaloriesMgr.GetCurCalories();
            int startCalorie = 0;
            // Guests get a fixed goal of 200 and a day total keyed by a zero-padded
            // year/month/day; with no stored date the default is today, so the stored total or 0
            // is used.
            string curTime = string.Format("{0:D4}/{1:D2}/{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            string lastTime = PlayerPrefs.GetString("LastGameDateKey", curTime);
            if (lastTime.Equals(curTime))
            {
                startCalorie = PlayerPrefs.GetInt("CurDayCal", 0);
            }

            // With 120 stored and 50 now, startCalorie becomes 170 and todayCalorie 120, passed as
            // start 120 and today 170.
            startCalorie += myCalorie;
            int todayCalorie = startCalorie - myCalorie;
            bool myNewRecord = GameManager.m_DanceSelect.maxScore < this.curMaxScore;

            scoreCal.SetScoreCalories(this.curMaxScore, myNewRecord,
                    GameStaticDataMgr.GetDanceGlobalConfig(), todayCalorie, startCalorie, calorieGoal);
            if (myNewRecord)
            {
                switch (GameManager.Ins.CurDanceLibrary)
                {
                    case DanceLibrary.Children:
                        GameManager.StaticDataMgr.RefreshChildrenHighestScore(GameManager.m_DanceSelect.Id, this.curMaxScore);
                        break;
                    case DanceLibrary.Classic:
                        GameManager.StaticDataMgr.RefreshClassicHighestScore(GameManager.m_DanceSelect.Id, this.curMaxScore);
                        break;
                }
                PlayerPrefs.SetInt("LocalDanceScoreKey_" + GameManager.m_DanceSelect.Id, this.curMaxScore);
            }

            // The day total and date are saved whether or not a record was set, so the next game
            // today starts from 170 in that example.
            PlayerPrefs.SetInt("CurDayCal", startCalorie);
            PlayerPrefs.SetString("LastGameDateKey", curTime);
            PlayerPrefs.Save();
            IsUpdatedRank = true;
        }
    }

    IEnumerator DelayUpdateRanking()
    {   //延时更新课程排名
        // Waits one frame; NetID must parse as an integer or int.Parse throws.
        yield return null;
        At.Networking.MyUnityWebRequest.Instance.InitHttp("getRankingInfo");
        DanceNetwork.Post_AskRankingById(int.Parse(GameManager.m_DanceSelect.NetID), RecvRankingInfo);
        At.Networking.MyUnityWebRequest.Instance.SendServer();
    }

    private void RecvRankingInfo(DanceRankingInfo info)
    {   //更新课程排名
        int changeRank = 0;
        // The cached entry for this dance must already be in RankingInfoDict or the indexer
        // throws.
        if ( GameManager.StaticDataMgr.RankingInfoDict[info.materialId].totalPlayers == 0)
        {   //未参与该课程
            GameManager.Ins.RankUpNumStr = string.Empty;
        }
        else if (GameManager.StaticDataMgr.RankingInfoDict[info.materialId].score == 0)
        {   //该游戏该用户第一次游戏
            // A cached score of 0 counts from the bottom: 100 players and new rank 40 give 60;
            // otherwise old rank minus new, e.g. 25 to 10 gives 15.
            changeRank = GameManager.StaticDataMgr.RankingInfoDict[info.materialId].totalPlayers - info.rank;
            GameManager.Ins.RankUpNumStr = changeRank.ToString();
        }
        else
        {
            changeRank = GameManager.StaticDataMgr.RankingInfoDict[info.materialId].rank - info.rank;
            GameManager.Ins.RankUpNumStr = changeRank.ToString();
        }
        // No gain, a drop, or the zero left by the no-players case ends as "0", which the score
        // display treats as no rank-up; RankChange is only written for a positive gain.
        if (changeRank <= 0)
        {
            GameManager.Ins.RankUpNumStr = "0";
        }
        else
        {
            GameManager.Ins.RankChange = changeRank;
        }

        GameManager.StaticDataMgr.RankingInfoDict[info.materialId] = info;

        //更新今日排行榜缓存时间
        PlayerPrefs.SetString("LastDateRankKey" + info.materialId, PlayerPrefs.GetString("CurDateRankKey" + info.materialId, null));
        // The old current-day entry moves to the last-day key first; the new one stores date and
        // rank without zero padding.
        PlayerPrefs.SetString("CurDateRankKey" + info.materialId, string.Format("{0}/{1}/{2}_{3}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, info.rank));
        PlayerPrefs.Save();

        if (GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            Device_YD.Instance.FinishDance(info.score);
        }
        IsUpdatedRank = true;
    }

    /// <summary>
    /// 统计玩家成绩并显示结算面板
    /// </summary>
    private void InitStatisticsData()
    {
        //统计成绩
        if (IMIPlayerManager.Instance.isDoublePlayer == 2)
        {
            // The second player's data is read only when the player count is 2.
            playerData01 = GameManager.DataMgr.GetData(0);
            playerData02 = GameManager.DataMgr.GetData(1);
        }
        else
        {
            playerData01 = GameManager.DataMgr.GetData(0);
            playerData02 = null;
        }

        if (playerData01 != null && playerData02 != null)
        {
            //双人
            isSinglePlayer = false;
            // The higher score supplies the shown statistics; a tie goes to player one.
            m_Data = playerData01.m_Score >= playerData02.m_Score ? playerData01 : playerData02;
        }
        else if (playerData01 != null)
        {
            //单人
            isSinglePlayer = true;
            m_Data = playerData01;
        }
        else if (playerData02 != null)
        {
            //单人
            isSinglePlayer = true;
            m_Data = playerData02;
        }
        else
        {
        }

        int p1Score = GameManager.DataMgr.GetScore(0);
        int p2Score = GameManager.DataMgr.GetScore(1);
        curMaxScore = p1Score > p2Score ? p1Score : p2Score;

        // A score of 0 shows placeholder text instead of a number.
        if (p1Score != 0)
        {
            score01.text = p1Score.ToString();
        }
        else
        {	 //玩杀跳过
            score01.text = "未参与";
        }

        if (p2Score != 0)
        {
            score02.text = p2Score.ToString();
        }
        else
        {	 //玩杀跳过
            score02.text = "未参与";
        }

        if (m_Data == null)
        {
            // A zeroed statistics object stands in when no data exists, so the log and panel still
            // get values.
            m_Data = new DanceStatistics(0);
        }
        Debug.Log(string.Format("{0}:miss_{1},ok_{2},good_{3},great_{4},perfect_{5},score_{6}", GameManager.m_DanceSelect.Name,
            m_Data.m_FrequencyMiss, m_Data.m_FrequencyOK, m_Data.m_FrequencyGood, m_Data.m_FrequencyGreat,
            m_Data.m_FrequencyPerfect, m_Data.m_Score));

        bool isConnectFault = false;
        if (isSinglePlayer)
        {
            singleGradePanel.SetActive(true);
            doubleGradePanel.SetActive(false);
            singleGradePanel.GetComponent<ItemSingleSettle>().SetGradePanel(m_Data);
            // No score from the single player, or from both players, is treated as no camera data.
            isConnectFault = m_Data.m_Score <= 0;
        }
        else
        {
            singleGradePanel.SetActive(false);
            doubleGradePanel.SetActive(true);
            doubleGradePanel.GetComponent<ItemDoubleSettle>().SetGradePanel(playerData01, playerData02);
            isConnectFault = p1Score <= 0 && p2Score <= 0;
        }

        if (isConnectFault)
        {	//您未接受到相机数据是否使用手环玩一次看看
            StartCoroutine(ShowConnectTip());
        }
    }

    IEnumerator ShowConnectTip()
    {
        yield return new WaitForSeconds(1f);
        // After a second, this != null uses Unity's destroyed-object check so a closed panel shows
        // nothing; the tip needs the TV camera device type with both channel flags off.
        if (this != null && GameManager.Ins.CurDeviceType == DeviceType.TvCamera
            && !GlobalGameConfig.Ins.IsSharpChannel && !GlobalGameConfig.Ins.IsBrasatorChannel)
        {
            MenuCameraVerify.OpenIt("舞曲无得分，请您确定[FFFF00FF]摄像机[-]是否正常运行" );
        }
    }
}
