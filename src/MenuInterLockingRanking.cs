/*
 * Shows both players' final scores after a duo round, with the higher score shown and player 1
 * winning ties. After 2 seconds the congratulations appear and moving on is allowed. NextPage,
 * reached from the button or a 5-second countdown, opens the result page and closes this one.
 */
using UnityEngine;
using At.Networking;

public class MenuInterLockingRanking : BaseUI
{
    public ItemResultRank ItemNo1;
    public ItemResultRank ItemNo2;
    public ItemAutoEnterLabel m_AutoEnterLabel;

    public GameObject m_Congratulations;
    bool isNext = false;

    public UIEventTrigger m_BtnNext;
    public override void Init()
    {
        int scorePayer1 = InterlockingMgr.Ins.GetScore(0);
        int scorePayer2 = InterlockingMgr.Ins.GetScore(1);
        ItemNo1.Set(1, scorePayer1, null, Localization.Get("Lb_CartoonName_01"), true, Color.red);
        ItemNo2.Set(2, scorePayer2, null, Localization.Get("Lb_CartoonName_02"), false, Color.yellow);
        // The >= against > gives a tie to player 1 alone.
        ItemNo1.Show(scorePayer1 >= scorePayer2);
        ItemNo2.Show(scorePayer2 > scorePayer1);
        
        Invoke("ShowOther", 2);
        AudioBg.Inst.PlayMusic(AudioBg.BG_MUSIC_RESULT, true);
        isNext = false;


        BuryingPointMgr.BuryingPointMenu("UiEvent", "UiDEndA");
        m_BtnNext.gameObject.SetActive(true);
        // Both the countdown and the button call NextPage, which does nothing until ShowOther has
        // set isNext.
        m_AutoEnterLabel.StartCountDown(5, NextPage);
        m_BtnNext.onClick.Add(new EventDelegate(NextPage));
    }
    void ShowOther()
    {
        m_Congratulations.SetActive(true);
        isNext = true;
    }
    public override void NextPage()
    {
        if (isNext)
        {
            m_AutoEnterLabel.StopCountDown();
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            GameManager.UIMgr.Add<MenuInterLockingResult>();
            GameManager.UIMgr.Close<MenuInterLockingRanking>(true);
        }
    }
}
