/// <summary>
/// AR (rhythm) song library of the old home page: one page per rhythm type
/// (StaticDataMgr.RhythmTypesList / RhythmConfigs). See MenuChooseBase for the keys.
/// </summary>
public class MenuRhythmChoose : MenuChooseBase
{
    protected override void BuildPages()
    {
        foreach (DanceTypeConfig type in GameManager.StaticDataMgr.RhythmTypesList.DanceTypeConfig)
        {
            if (GameManager.StaticDataMgr.RhythmConfigs.ContainsKey(type.key))
            {
                AddPage(type.key, type.name, GameMode.RhythmMode,
                    page => page.AddItems(GameManager.StaticDataMgr.RhythmConfigs[type.key]));
            }
        }
    }

    protected override void BackToHome()
    {
        MenuHomePage home = GameManager.UIMgr.Get<MenuHomePage>();
        if (home != null)
        {
            home.OpenMainMenuByRhythm();
            home.SetSelected();
        }
        else
        {
            Hide();
        }
    }
}
