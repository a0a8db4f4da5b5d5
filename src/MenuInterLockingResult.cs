using UnityEngine;

/// <summary>
/// Result of a rhythm (AR) round: each player's score rolls up with its stars (one panel, two in
/// the two-player mode), the best score of the round is kept as the song's highest for the chosen
/// difficulty, and the player goes back to the menu after a click or a 5 s countdown (not before
/// 1 s).
/// </summary>
public class MenuInterLockingResult : BaseUI
{
    public ItemScoreBP m_Score1;
    public ItemScoreBP m_Score2;
    public ItemAutoEnterLabel m_AutoEnterLabel;
    public UIEventTrigger m_BtnNext;

    bool isNext = false;

    public override void Init()
    {
        int score1 = InterlockingMgr.Ins.GetScore(0);
        int score2 = InterlockingMgr.Ins.GetScore(1);
        bool isDuos = InterlockingMgr.Ins.curMode == 1;
        RhythmGlobalCls config = GameStaticDataMgr.GetRhythmGlobalConfig();

        m_Score1.Set(score1, config);
        m_Score2.gameObject.SetActive(isDuos);
        if (isDuos)
        {
            m_Score2.Set(score2, config);
        }

        int best = isDuos && score2 > score1 ? score2 : score1;
        GameManager.StaticDataMgr.RefreshARHighestScore(GameManager.m_RhythmSelect.id, best, InterlockingMgr.Ins.curDiff,
            new System.Collections.Generic.List<string>(GameManager.StaticDataMgr.RhythmConfigs.Keys));

        AudioBg.Inst.PlayMusic(AudioBg.BG_MUSIC_RESULT, true);

        isNext = false;
        Invoke("EnableNext", 1);
        m_BtnNext.gameObject.SetActive(true);
        m_AutoEnterLabel.StartCountDown(5, NextPage);
        m_BtnNext.onClick.Add(new EventDelegate(NextPage));
    }

    void EnableNext()
    {
        isNext = true;
    }

    public override void NextPage()
    {
        if (!isNext)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
            return;
        }
        isNext = false;
        m_AutoEnterLabel.StopCountDown();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        GameManager.LoadScene(GameManager.SceneID.S_InMenu);
    }

    public override void PrePage()
    {
        NextPage();
    }
}
