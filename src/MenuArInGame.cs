using System.Collections;
using UnityEngine;

/// <summary>
/// Start of an AR (rhythm) round from the old ready page: takes the mode and difficulty that
/// MenuArReadyPage saved (KEY_AR_MODE, the song's AR difficulty) into InterlockingMgr, then hands
/// over to the one- or two-player rhythm screen.
/// </summary>
public class MenuArInGame : BaseUI
{
    public override void Init()
    {
        InterlockingMgr.Ins.curMode = PlayerPrefs.GetInt(GameManager.Ins.KEY_AR_MODE, 0);
        InterlockingMgr.Ins.curDiff = GameManager.Ins.GetLocalArDifficulty(GameManager.m_RhythmSelect.materialNo);
        StartCoroutine(EnterGame());
    }

    /// <summary>
    /// Waits a frame, so this screen is listed in UIMgr before it closes itself.
    /// </summary>
    private IEnumerator EnterGame()
    {
        yield return null;
        if (InterlockingMgr.Ins.curMode == 0)
        {
            GameManager.UIMgr.Add<MenuInterLockingPlayer>();
        }
        else
        {
            // As MenuInterLockingIdentify does before the two-player screen.
            IMICustom.Ins.InitDanceLogic(3, 2);
            IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
            GameManager.UIMgr.Add<MenuInterLockingPlayerDuos>();
        }
        GameManager.UIMgr.Close<MenuArInGame>(true);
    }
}
