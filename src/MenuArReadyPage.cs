/*
 * Sets up the page before an AR dance round: it loads the stored difficulty for the selected
 * material and the stored mode, configures IMICustom, highlights the first button and turns on
 * skeleton calculation after 0.7 s. NextPage calls BtnStart, which saves the mode and difficulty,
 * opens MenuArInGame and closes this page.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MenuArReadyPage : BaseUI
{
    [SerializeField]
    private List<ItemBtnAttr> curBtnList = new List<ItemBtnAttr>();

    /// <summary>
    /// Index of the highlighted entry in curBtnList; SelectBtn keeps it in range.
    /// </summary>
    private int curBtnIndex = 0;

    public override void Close()
    {
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        // awakeLayer is set to 0 here and not saved or restored by this page.
        GameManager.UIMgr.awakeLayer = 0;
        InitPageInfo();
        SelectBtn(curBtnIndex);
        StartCoroutine(DelayInitCamera());
    }

    private IEnumerator DelayInitCamera()
    {
        // GlobalGameConfig.IsCalculateSkeleton is set 0.7 s after Init, not at once.
        yield return new WaitForSeconds(0.7f);
        GlobalGameConfig.IsCalculateSkeleton = true;
    }

    private void InitPageInfo()
    {
        InterlockingMgr.Ins.curDiff = GameManager.Ins.GetLocalArDifficulty(GameManager.m_RhythmSelect.materialNo);
        SelectDiff(InterlockingMgr.Ins.curDiff);
        IMICustom.Ins.InitDanceLogic(3, 2);
        // Without a saved mode, mode 0 is used.
        if (PlayerPrefs.HasKey(GameManager.Ins.KEY_AR_MODE))
        {
            InterlockingMgr.Ins.curMode = PlayerPrefs.GetInt(GameManager.Ins.KEY_AR_MODE);
        }
        else
        {
            InterlockingMgr.Ins.curMode = 0;
        }
        IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance009);
    }

    private void SelectDiff(int diff)
    {
        if (diff < 1 || diff > 4)
            return
                ;
    }

    /// <summary>
    /// Indexes outside curBtnList are ignored. Otherwise the old button is deselected before
    /// curBtnIndex changes, and the new one is selected.
    /// </summary>
    private void SelectBtn(int index)
    {
        if (index >= 0 && index < curBtnList.Count)
        {
            curBtnList[curBtnIndex].Select(false);
            curBtnList[curBtnIndex = index].Select(true);
        }
    }

    /// <summary>
    /// Saves the mode to PlayerPrefs and the difficulty for this material before switching, so
    /// InitPageInfo reloads both next time.
    /// </summary>
    public void BtnStart()
    {
        GameManager.Ins.VideoQualityAr = VideoQuality.Common;
        PlayerPrefs.SetInt(GameManager.Ins.KEY_AR_MODE, InterlockingMgr.Ins.curMode);
        PlayerPrefs.Save();
        GameManager.Ins.SetLoaclArDifficulty(GameManager.m_RhythmSelect.materialNo, InterlockingMgr.Ins.curDiff);
        GameManager.UIMgr.Add<MenuArInGame>();
        GameManager.UIMgr.Close<MenuArReadyPage>(true);
    }
    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        base.Ins_LeftBtnEvent(sender, e);
    }
    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        base.Ins_RightBtnEvent(sender, e);
    }
    #region 事件
    public override void PrePage()
    {
        base.PrePage();
    }
    /// <summary>
    /// Confirming on this page starts the round.
    /// </summary>
    public override void NextPage()
    {
        BtnStart();
    }
    #endregion
}
