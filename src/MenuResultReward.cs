using UnityEngine;

/// <summary>
/// What the last dance earned, after the best-performance page: the score beside the song's
/// highest, and the calories of the dance beside the day's total, each as an ItemReward. Goes on
/// to the achievements after a click or a 5 s countdown (not before 1 s).
/// </summary>
public class MenuResultReward : BaseUI
{
    public UIGrid m_Grid;
    public ItemAutoEnterLabel iAutoEnterLabel;
    public UIEventTrigger m_BtnNext;

    private float delayTime;

    public override void Init()
    {
        int scoreP1 = GameManager.DataMgr.GetScore(0);
        int scoreP2 = GameManager.DataMgr.GetScore(1);
        int score = scoreP1 > scoreP2 ? scoreP1 : scoreP2;
        ItemReward.Create("得分", score, "最高分", GameManager.m_DanceSelect.maxScore, "Icon_Score", m_Grid.gameObject);

        int calories = (int)GameManager.CaloriesMgr.GetCurCalories();
        int todayCalories = (int)GameManager.CaloriesMgr.GetTotalCalories();
        ItemReward.Create("卡路里", calories, "今日累计", todayCalories, "Icon_Calorie", m_Grid.gameObject);
        m_Grid.Reposition();

        delayTime = Time.time;
        m_BtnNext.gameObject.SetActive(true);
        iAutoEnterLabel.StartCountDown(5, NextPage);
        m_BtnNext.onClick.Add(new EventDelegate(NextPage));
    }

    public override void NextPage()
    {
        if (Time.time - delayTime <= 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2.0f);
            return;
        }
        iAutoEnterLabel.StopCountDown();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2.0f);
        GameManager.UIMgr.Add<MenuResultAchievement>();
        GameManager.UIMgr.Close<MenuResultReward>(true);
    }
}
