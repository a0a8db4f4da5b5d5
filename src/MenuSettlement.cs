using UnityEngine;

/// <summary>
/// Settlement (结算界面) of a classic or children dance, opened when the round's results are on the
/// server: ItemSettlement fills the grades, scores, calories, best score and course ranking. The
/// buttons come on once the ranking is updated; then Confirm or Back returns to the dance list.
/// </summary>
public class MenuSettlement : BaseUI
{
    public ItemSettlement m_Settlement;

    private bool isBtnSelected = false;

    public override void Init()
    {
        bool isChildren = GameManager.Ins.CurDanceLibrary == DanceLibrary.Children;
        AudioBg.Inst.PlayMusic(isChildren ? AudioBg.SettleChildren : AudioBg.SettleClassic, true);
        AudioTip.Open(isChildren ? AudioTip.Audio_Settle_Children : AudioTip.Audio_Settle_Classic, 3f);
        isBtnSelected = false;
        m_Settlement.InitSettleInfo();
    }

    /// <summary>
    /// Focuses the first button as soon as the buttons come on.
    /// </summary>
    void Update()
    {
        if (!isBtnSelected && m_Settlement.IsUpdatedRank && m_Settlement.GetBtnList().Count > 0)
        {
            isBtnSelected = true;
            m_Settlement.GetBtnList()[0].Select(true);
        }
    }

    public override void NextPage()
    {
        if (!m_Settlement.IsUpdatedRank)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        GameManager.LoadScene(GameManager.SceneID.S_InMenu);
    }

    public override void PrePage()
    {
        NextPage();
    }
}
