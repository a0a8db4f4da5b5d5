/*
 * Ranking result page: Init starts the player-avatar download, and the page and direction handlers
 * change nothing on screen. GetWxIconFromWWW starts the download only when account data exists and
 * the icon URL is not empty. An empty URL only logs an error.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class MenuWorldDanceResultRanking : BaseUI
{
    public override void Init()
    {
        GetWxIconFromWWW();
    }

    public override void NextPage()
    {
        if (!canExcute)
            return;
    }

    public override void PrePage()
    {
        if (!canExcute)
            return;
    }

    protected override void Ins_LeftBtnEvent(object sender, System.EventArgs e)
    {
    }

    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
    }
    protected override void Ins_UpBtnEvent(object sender, System.EventArgs e)
    {
    }
    protected override void Ins_DownBtnEvent(object sender, System.EventArgs e)
    {
    }

    public void GetWxIconFromWWW()
    {
        if (GameManager.Ins.AccountMgr.userData != null)
        {
            GameUserData user = GameManager.Ins.AccountMgr.userData;
            if (!user.icon.Equals(string.Empty))
            {
                StartCoroutine(SetWXIcon());
            }
            else
            {
                Debug.LogError("==玩家头像的地址是空");
            }
        }
    }

    /// <summary>
    /// Waits for the request to complete, then disposes it as the using block ends.
    /// </summary>
    IEnumerator SetWXIcon()
    {
        using (WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon))
        {
            yield return www;
            for (int i = 0; i < 2; i++)
            {
            }
        }
    }
    void GoHome()
    {
       
        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "世界舞池", "世界舞池_返回");
        AudioBg.Inst.SetVolume(1);
        GameManager.UIMgr.Close<MenuWorldDanceMain>(true);
    }
}
