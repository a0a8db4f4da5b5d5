/*
 * Shows the ranking page at the end of a dance, then reports the round to the server through a
 * chain of requests, each started from the previous reply. Init shows the winning player, starts
 * the music and a 5-second auto-advance, and uploads calories. That reply leads to the medal
 * update, then the medal add request, the medal list, the calorie task list, the calorie week list
 * and finally the highest-score save. Every request is bracketed by InitHttp with a tag and
 * SendServer. The isNext flag lets NextPage leave the page except between the medal update reply
 * and the week list reply.
 */
using System;
using At.Networking;
using UnityEngine;

public class MenuResultRanking : BaseUI
{
    public ItemResultRank ItemNo1;
    public ItemResultRank ItemNo2;
    public ItemAutoEnterLabel m_AutoEnterLabel;
    public GameObject m_Congratulations;
    public UIEventTrigger m_BtnNext;

    /// <summary>
    /// Gate for NextPage; while false, leaving the page is blocked.
    /// </summary>
    private bool isNext = false;
    public override void Init()
    {
        // Ties go to ItemNo1: it shows when its score is at least the other, and ItemNo2 only when
        // strictly higher, so exactly one is shown. For example, 500 and 500 shows ItemNo1.
        int classicScore = GameManager.DataMgr.GetScore(0);
        int childrenScore = GameManager.DataMgr.GetScore(EPlayerArea.SECOND);
        // Each row receives its rank, its score and a localized cartoon name.
        ItemNo1.Set(1, classicScore, null, Localization.Get("Lb_CartoonName_01"), true,Color.red);
        ItemNo2.Set(2, childrenScore, null, Localization.Get("Lb_CartoonName_02"), false,Color.yellow);
        ItemNo1.Show(classicScore >= childrenScore);
        ItemNo2.Show(childrenScore > classicScore);

        // Invoke calls ShowOther by name two seconds later to reveal the congratulation object.
        Invoke("ShowOther", 2);
        AudioBg.Inst.PlayMusic(AudioBg.BG_MUSIC_RESULT);
		// 卡路里开始
		int calories = (int)GameManager.CaloriesMgr.GetCurCalories();
        // The duration is the selected dance's mvPeriod converted to an integer. The reply goes to
        // RecvCaloriesResult, which starts the rest of the chain.
        int duringTime = Convert.ToInt32(GameManager.m_DanceSelect.mvPeriod);
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateCal");
        DanceNetwork.Post_SendCalories(calories, duringTime, GameManager.Ins.MODEL_CLASSIS, RecvCaloriesResult);
        MyUnityWebRequest.Instance.SendServer();
        isNext = false;
        BuryingPointMgr.BuryingPointMenu("UiEvent", "UiDEndA");
        Debug.LogWarning("有数据结算开始设置控制规则！！！！！！！！！！！！！");
        IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
        Debug.LogWarning("有数据结算开始设置控制规则！！！！！！！！！！！！！");
        IMIMainDepthTex.Open(true).ShowBackTip(false);
        m_BtnNext.gameObject.SetActive(true);
        // Both the end of the countdown and a click on the next button call NextPage.
        m_AutoEnterLabel.StartCountDown(5, NextPage);
        m_BtnNext.onClick.Add(new EventDelegate(NextPage));
        // Init does not wait for the calorie reply, so the page can be left at once.
        isNext = true;
    }
    /// <summary>
    /// Stores the calorie reply, repeats the custom mode and depth view setup, then sends the medal
    /// update.
    /// </summary>
    private void RecvCaloriesResult(Recv_CalUpdateData CalUpdateData)
    {
        Debug.LogWarning("有数据结算开始设置控制规则！！！！！！！！！！！！！");
        IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
        Debug.LogWarning("有数据结算开始设置控制规则！！！！！！！！！！！！！");
        IMIMainDepthTex.Open(true).ShowBackTip(false);
        GameManager.CaloriesMgr.m_Recv_CalUpdateData = CalUpdateData;
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateMedal");
        SendUpdateMedal();
        MyUnityWebRequest.Instance.SendServer();
    }
    /// <summary>
    /// Picks the player whose statistics are reported and posts either a two-player or a
    /// single-player end-of-dance record. RecvSendUpdateMedal continues the chain from the reply.
    /// </summary>
    public void SendUpdateMedal()
    {
        DanceStatistics danceData = null;
        // With both players present the higher m_Score wins and ties go to FIRST. With one
        // present, that one is used. With none, an error is logged and the chain stops here.
        if (GameManager.DataMgr.GetData(EPlayerArea.FIRST) != null && GameManager.DataMgr.GetData(EPlayerArea.SECOND) != null)
        {
            if(GameManager.DataMgr.GetData(EPlayerArea.FIRST).m_Score >= GameManager.DataMgr.GetData(EPlayerArea.SECOND).m_Score)
            {
                danceData = GameManager.DataMgr.GetData(EPlayerArea.FIRST);
            }
            else
            {
                danceData = GameManager.DataMgr.GetData(EPlayerArea.SECOND);
            }
        }
        else if (GameManager.DataMgr.GetData(EPlayerArea.FIRST) != null)
        {
            danceData = GameManager.DataMgr.GetData(EPlayerArea.FIRST);
        }
        else if (GameManager.DataMgr.GetData(EPlayerArea.SECOND) != null)
        {
            danceData = GameManager.DataMgr.GetData(EPlayerArea.SECOND);
        }
        else
        {
            Debug.LogError("没有玩家数据记录");
            return;
        }
        // These scores only decide the record type; danceData supplies the star and judgment
        // counts.
        int ClassicScore = GameManager.DataMgr.GetScore(EPlayerArea.FIRST);
        int ChildrenScore = GameManager.DataMgr.GetScore(EPlayerArea.SECOND);

        if (danceData == null)
            danceData = new DanceStatistics(EPlayerArea.FIRST);
        {
            Debug.Log(ClassicScore + "/////" + ChildrenScore);
            // The two-player record is sent only when both areas scored above zero. For example,
            // scores of 800 and 0 send the single-player record.
            if (ClassicScore > 0 && ChildrenScore > 0)
            {
                EndDanceDouble endDanceDouble = new EndDanceDouble();
                // int.Parse throws if NetID is not an integer string, and the record is then not
                // sent.
                endDanceDouble.materialId = int.Parse(GameManager.m_DanceSelect.NetID);
                endDanceDouble.materialName = GameManager.m_DanceSelect.Name;
                endDanceDouble.materialNo = GameManager.m_DanceSelect.Id;
                endDanceDouble.doublePlayerCount = 1;
                // The star count picks which star bucket gets a total of 1 and the five judgment
                // counts. A count of 0, or anything outside 1 to 5, sends only the dance fields
                // and the player count.
                switch (danceData.m_Stars)
                {
                    case 0: {
                            break;
                        }
                    case 1:
                        {
                            endDanceDouble.star1Total = 1;
                            endDanceDouble.star1ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDanceDouble.star1ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDanceDouble.star1ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDanceDouble.star1ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDanceDouble.star1ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 2:
                        {
                            endDanceDouble.star2Total = 1;
                            endDanceDouble.star2ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDanceDouble.star2ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDanceDouble.star2ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDanceDouble.star2ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDanceDouble.star2ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 3:
                        {
                            endDanceDouble.star3Total = 1;
                            endDanceDouble.star3ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDanceDouble.star3ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDanceDouble.star3ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDanceDouble.star3ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDanceDouble.star3ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 4:
                        {
                            endDanceDouble.star4Total = 1;
                            endDanceDouble.star4ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDanceDouble.star4ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDanceDouble.star4ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDanceDouble.star4ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDanceDouble.star4ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 5:
                        {
                            endDanceDouble.star5Total = 1;
                            endDanceDouble.star5ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDanceDouble.star5ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDanceDouble.star5ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDanceDouble.star5ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDanceDouble.star5ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                }
                DanceNetwork.Post_SendUpdateMedalDouble(endDanceDouble, RecvSendUpdateMedal);
            }
            else
            {
                EndDance endDance = new EndDance();
                endDance.materialId = int.Parse(GameManager.m_DanceSelect.NetID);
                endDance.materialName = GameManager.m_DanceSelect.Name;
                endDance.singlePlayerCount = 1;
                endDance.materialNo = GameManager.m_DanceSelect.Id;
                // Fills the same star buckets as the two-player record, on the single-player
                // record.
                switch (danceData.m_Stars)
                {
                    case 0:
                        {
                            break;
                        }
                    case 1:
                        {
                            endDance.star1Total = 1;
                            endDance.star1ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDance.star1ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDance.star1ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDance.star1ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDance.star1ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 2:
                        {
                            endDance.star2Total = 1;
                            endDance.star2ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDance.star2ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDance.star2ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDance.star2ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDance.star2ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 3:
                        {
                            endDance.star3Total = 1;
                            endDance.star3ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDance.star3ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDance.star3ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDance.star3ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDance.star3ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 4:
                        {
                            endDance.star4Total = 1;
                            endDance.star4ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDance.star4ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDance.star4ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDance.star4ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDance.star4ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                    case 5:
                        {
                            endDance.star5Total = 1;
                            endDance.star5ScoreJSON.missingCount = danceData.m_FrequencyMiss;
                            endDance.star5ScoreJSON.okCount = danceData.m_FrequencyOK;
                            endDance.star5ScoreJSON.goodCount = danceData.m_FrequencyGood;
                            endDance.star5ScoreJSON.greatCount = danceData.m_FrequencyGreat;
                            endDance.star5ScoreJSON.perfectCount = danceData.m_FrequencyPerfect;
                            break;
                        }
                }
                DanceNetwork.Post_SendUpdateMedal(endDance, RecvSendUpdateMedal);
            }
        }
    }
    void RecvSendUpdateMedal(Recv_UpdateMedal UpdateMedal)
    {
        // Clearing isNext blocks NextPage until SendCalWeekList sets it back.
        isNext = false;
        // Stores the medal update reply, then requests the added medals.
        GameManager.MedalMgr.m_UpdateMedal = UpdateMedal;
        MyUnityWebRequest.Instance.InitHttp("reSendMedalAdd");
        DanceNetwork.Post_SendMedalAdd(Recv_SendMedalAdd);
        MyUnityWebRequest.Instance.SendServer();

    }
    void Recv_SendMedalAdd(Recv_MedalAdd RecvMedalAdd)
    {
        GameManager.MedalMgr.m_RecvMedalAdd = RecvMedalAdd;
        // Copies the avatar resource from the first added medal whose triggerWearingThis is 1;
        // later matches are ignored.
        for (int i = 0; i < GameManager.MedalMgr.m_RecvMedalAdd.count; i++)
        {
            if (GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].triggerWearingThis == 1)
            {
                Debug.Log("更新了头像数据！！！！！！！！！");
                GameManager.Ins.AccountMgr.userData.resourceName = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].resourceName;
                GameManager.Ins.AccountMgr.userData.specialResource = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].specialResource;
                break;
            }
        }
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        // Requests the medal list with arguments 1 and 1000; the reply goes to Recv_MedalList.
        DanceNetwork.Post_SendMedalList(1, 1000, Recv_MedalList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void Recv_MedalList(Recv_MedalListData datas)
    {
        Debug.Log("更新勋章数据成功！");
        // Stores the medal list, then asks for the calorie task list.
        GameManager.MedalMgr.m_MedalListData = datas;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        DanceNetwork.Post_SendCalorieTaskList(SendCalorieTaskList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendCalorieTaskList(CalEvent_SendCalorieTaskList CalorieTaskList)
    {
        // Stores the task list, then asks for the calorie week list.
        GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList = CalorieTaskList;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        DanceNetwork.Get_SendCalWeekList(SendCalWeekList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendCalWeekList(Recv_CalWeekList WeekList)
    {
        GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList = WeekList;
        int ClassicScore = GameManager.DataMgr.GetScore(EPlayerArea.FIRST);
        int ChildrenScore = GameManager.DataMgr.GetScore(EPlayerArea.SECOND);
        // The saved score is the larger of the two areas; for example, 850 and 920 saves 920.
        int MaxScore = (ClassicScore > ChildrenScore) ? ClassicScore : ChildrenScore;
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateScore");
        // The save passes no callback, so the chain ends here and isNext reopens the page.
        DanceNetwork.Post_SaveHighestScore(int.Parse(GameManager.m_DanceSelect.NetID), "classic", null, MaxScore);
        MyUnityWebRequest.Instance.SendServer();
        isNext = true;
    }
    void ShowOther()
    {
        m_Congratulations.SetActive(true);
    }
    public override void NextPage()
    {
        // While blocked, the call returns without stopping the countdown or leaving the page.
        if (isNext == false)
            return;
        m_AutoEnterLabel.StopCountDown();
        // The click sound destroys itself after 2 seconds.
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        GameManager.UIMgr.Add<MenuBestPerformance>();

        // Opens the best-performance page before closing this one.
        GameManager.UIMgr.Close<MenuResultRanking>(true);
    }
}
