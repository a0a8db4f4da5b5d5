using UnityEngine;

/// <summary>
/// Classic song library of the old home page: one page per dance type of the library
/// (StaticDataMgr.DanceTypesList / DanceConfigs). See MenuChooseBase for the keys.
/// </summary>
public class MenuDanceChoose : MenuChooseBase
{
    /// <summary>
    /// Whether the song details play the song's preview video (ItemContainer, ItemChooseDanceInfo).
    /// </summary>
    public static bool showVideo = false;

    protected override void BuildPages()
    {
        foreach (DanceTypeConfig type in GameManager.StaticDataMgr.DanceTypesList.DanceTypeConfig)
        {
            if (GameManager.StaticDataMgr.DanceConfigs.ContainsKey(type.key))
            {
                AddPage(type.key, type.name, GameMode.NormalMode,
                    page => page.AddItems(GameManager.StaticDataMgr.DanceConfigs[type.key]));
            }
        }
    }

    protected override void BackToHome()
    {
        MenuHomePage home = GameManager.UIMgr.Get<MenuHomePage>();
        if (home != null)
        {
            home.OpenMainMenuByClassic(OpenAnnouncement);
            home.SetSelected();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// Shows the notices (upgrade, server stop, maintenance) that are switched on, for WeChat
    /// accounts whose notices are due.
    /// </summary>
    public void OpenAnnouncement()
    {
        if (GameManager.Ins.CurLoginMode != LoginMode.WeiXin || !GameManager.Ins.AccountMgr.userAnnouncement.GetShowStatus())
        {
            return;
        }
        bool isUpdateShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_Upgrade);
        bool isStopServerShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_StopServer);
        bool isMaintainShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_Maintain);
        if (isUpdateShow || isStopServerShow || isMaintainShow)
        {
            MenuAnnouncement.OpenIt(isUpdateShow, isStopServerShow, isMaintainShow);
        }
    }
}
