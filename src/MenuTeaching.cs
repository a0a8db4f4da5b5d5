using System;
using UnityEngine;

/// <summary>
/// How-to-play page shown over the player identification page the first time a player gets
/// there: where to stand and how to join. Confirm or Back closes it, gives the keys back and runs
/// the action handed to OpenIt.
/// </summary>
public class MenuTeaching : BaseUI
{
    private const string TeachingKey = "IdentifyTeachingShownKey";

    private int preLayer;
    private Action closeAct;

    /// <summary>
    /// Opens the page unless it was already shown once. Returns true when it opened; closeAct then
    /// runs when it closes.
    /// </summary>
    public static bool OpenIt(Action closeAct)
    {
        if (PlayerPrefs.HasKey(TeachingKey))
        {
            return false;
        }
        MenuTeaching menu = GameManager.UIMgr.Add<MenuTeaching>();
        if (menu == null)
        {
            return false;
        }
        PlayerPrefs.SetInt(TeachingKey, 1);
        PlayerPrefs.Save();
        menu.closeAct = closeAct;
        return true;
    }

    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
    }

    private void ClosePage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        Action act = closeAct;
        closeAct = null;
        GameManager.UIMgr.Close<MenuTeaching>(true);
        if (act != null)
        {
            act();
        }
    }

    #region 事件
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }

    public override void PrePage()
    {
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        ClosePage();
    }
    #endregion
}
