/*
 * Init fills three parts in turn: the account header, the count tags and the menu row. The
 * portrait comes from the copy cached on the user data or is downloaded once and cached there.
 * AddMenu builds activeMenus and menuActs side by side, so that one index, curMenuIndex, picks
 * both the highlighted button and the action it runs. The key handlers move or run that index, and
 * each does nothing while canExcute is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using My_Umeng;
using UnityEngine;

/// <summary>
/// User centre, opened from the main page: the player's portrait, name, id and membership, a row
/// of tags with the player's counts (favourite dances, unlocked medals, days the calorie goal was
/// reached) and a row of menu buttons (VIP, customer service). Left and Right move along the
/// menus, Confirm runs the selected one, Back returns to the main page.
/// </summary>
public class MenuUserCenter : BaseUI
{
    public UITexture headIcon;

    public UILabel nameLabel;

    public UILabel idLabel;

    public UILabel vipLabel;

    /// <summary>
    /// 0 favourites, 1 medals, 2 calorie days.
    /// </summary>
    public List<ItemUserTag> userTags;

    /// <summary>
    /// 0 VIP, 1 customer service.
    /// </summary>
    public List<ItemUserMenu> menuList;

    public UILabel vipBtnLabel;

    // The menus that are shown, with their actions, in the order the keys walk them.
    private readonly List<ItemUserMenu> activeMenus = new List<ItemUserMenu>();
    private readonly List<Action> menuActs = new List<Action>();

    private int curMenuIndex;

    public override void Init()
    {
        base.Init();
        MyUmeng.Instance.StartPagePoint("用户中心", GetType().ToString());
        InitUserInfo();
        InitUserTags();
        InitMenus();
    }

    #region 用户信息
    private void InitUserInfo()
    {
        GameUserData userData = GameManager.Ins.AccountMgr.userData;
        // Guest mode wins even when user data is present, so a guest always sees the placeholder
        // texts.
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest || userData == null)
        {
            nameLabel.text = "游客";
            idLabel.text = string.Empty;
            vipLabel.text = "未开通会员";
            return;
        }

        // A null or empty nickname falls back to the player name.
        nameLabel.text = string.IsNullOrEmpty(userData.nickName) ? userData.playerName : userData.nickName;
        idLabel.text = "ID:" + userData.id;
        // Any vip value above zero counts as a member and shows the end time.
        vipLabel.text = userData.vip > 0 ? "会员到期:" + userData.VipendTime : "未开通会员";

        // With neither a cached portrait nor an icon address, headIcon keeps whatever texture it
        // already had.
        if (userData.userPortrait != null)
        {
            headIcon.mainTexture = userData.userPortrait;
        }
        else if (!string.IsNullOrEmpty(userData.icon))
        {
            StartCoroutine(SetWXIcon(userData));
        }
    }

    IEnumerator SetWXIcon(GameUserData userData)
    {
        // The downloaded texture is cached on userData, so a later visit uses it without
        // downloading again. On an error nothing is cached, and the next visit tries again.
        using (WWW www = new WWW(userData.icon))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                userData.userPortrait = www.texture;
                headIcon.mainTexture = userData.userPortrait;
            }
        }
    }

    private void InitUserTags()
    {
        SetTag(0, "收藏舞曲", FavoriteCount());
        SetTag(1, "获得勋章", MedalCount());
        GameUserData userData = GameManager.Ins.AccountMgr.userData;
        // Without user data the calorie tag shows 0.
        SetTag(2, "达标天数", userData != null ? userData.calorieAcquireDays : 0);
    }

    private void SetTag(int index, string content, int count)
    {
        // A tag index beyond the list is skipped rather than thrown on.
        if (index < userTags.Count)
        {
            userTags[index].SetUserTagInfo(content, count);
        }
    }

    /// <summary>
    /// Dances in the favourites tag of both libraries.
    /// </summary>
    private int FavoriteCount()
    {
        int count = 0;
        SubTagInfo favorites = GameManager.FavoritesTagInfo;
        // recNo of the favourites tag is looked up in both library dictionaries, and the sizes are
        // added: 3 classic and 2 children dances give 5. A missing key or a null list adds
        // nothing.
        if (favorites == null || favorites.recNo == null)
        {
            return count;
        }
        List<DanceStaticConfig> dances;
        if (GameManager.StaticDataMgr.ClassicLibDict.TryGetValue(favorites.recNo, out dances) && dances != null)
        {
            count += dances.Count;
        }
        if (GameManager.StaticDataMgr.ChildrenLibDict.TryGetValue(favorites.recNo, out dances) && dances != null)
        {
            count += dances.Count;
        }
        return count;
    }

    private int MedalCount()
    {
        int count = 0;
        Recv_MedalListData medalList = GameManager.MedalMgr.m_MedalListData;
        if (medalList != null && medalList.MedalNodeDatas != null)
        {
            for (int i = 0; i < medalList.MedalNodeDatas.Count; i++)
            {
                // Only entries whose unlockStatus is non-zero count; null entries are skipped.
                if (medalList.MedalNodeDatas[i] != null && medalList.MedalNodeDatas[i].unlockStatus != 0)
                {
                    count++;
                }
            }
        }
        return count;
    }
    #endregion

    #region 菜单
    /// <summary>
    /// The VIP menu is hidden while VIP is locked and the customer service menu while it is off,
    /// as on the main page.
    /// </summary>
    private void InitMenus()
    {
        activeMenus.Clear();
        menuActs.Clear();
        // A player who has been a member before sees the renewal text.
        vipBtnLabel.text = GameManager.Ins.AccountMgr.userData != null && GameManager.Ins.AccountMgr.userData.hadBeenVip ? "续费VIP" : "开通VIP";
        // The order of these calls is the order the keys walk. When VIP is locked, customer
        // service becomes index 0.
        AddMenu(0, !GlobalGameConfig.Ins.IsLockVIP, BtnVip);
        AddMenu(1, GlobalGameConfig.Ins.IsOpenServicer, BtnCustomerService);

        // Everything is cleared first, so only the first shown menu stays highlighted. With no
        // menus shown, curMenuIndex is still 0, and NextPage and the arrow keys then answer with
        // the failure sound.
        for (int i = 0; i < activeMenus.Count; i++)
        {
            activeMenus[i].OnSelect(false);
        }
        curMenuIndex = 0;
        if (activeMenus.Count > 0)
        {
            activeMenus[0].OnSelect(true);
        }
    }

    private void AddMenu(int index, bool isShow, Action act)
    {
        // A menu with no button in menuList is neither shown nor added.
        if (index >= menuList.Count)
        {
            return;
        }
        menuList[index].gameObject.SetActive(isShow);
        if (isShow)
        {
            // The index kept for the click is the position in activeMenus, not in menuList: with
            // VIP hidden, the customer service button at menuList[1] selects index 0.
            int menuIndex = activeMenus.Count;
            activeMenus.Add(menuList[index]);
            menuActs.Add(act);
            menuList[index].InitMenuBtn(() =>
            {
                SelectMenu(menuIndex);
                act();
            });
        }
    }

    private void SelectMenu(int index)
    {
        // An out-of-range index leaves the selection as it is.
        if (index < 0 || index >= activeMenus.Count)
        {
            return;
        }
        activeMenus[curMenuIndex].OnSelect(false);
        curMenuIndex = index;
        activeMenus[curMenuIndex].OnSelect(true);
    }

    /// <summary>
    /// 开通会员: guests are asked to log in first.
    /// </summary>
    private void BtnVip()
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            // Guests get the login prompt instead of the pay page.
            GameManager.Ins.ShowLogin_WX("会员相关功能需要微信登录，是否现在登录");
        }
        else
        {
            MyUmeng.Instance.Point_VipClick("用户中心", false);
            // Inside the callback the music stops and the pay page is added and set up before this
            // page closes. Its back action opens a new user centre, because this one is gone by
            // then.
            GameManager.Ins.ShowPayPage(() =>
            {
                AudioBg.Inst.StopMusic();
                MenuPayPage payPage = GameManager.UIMgr.Add<MenuPayPage>();
                PayManager.Ins.Entrance = "用户中心";
                // This page is closed once the pay page is shown, so going back opens a new one.
                payPage.SetBackAction(() =>
                {
                    GameManager.UIMgr.Add<MenuUserCenter>().SetPageInfo("用户中心", "支付页面", "支付页面_返回");
                });
                payPage.SetPageInfo("支付页面", "用户中心", "用户中心_vip按钮");
                GameManager.UIMgr.Close<MenuUserCenter>(true);
            });
        }
    }

    private void BtnCustomerService()
    {
        GameManager.UIMgr.Add<MenuAddServicer>();
    }

    private void GoBack()
    {
        // The main page is added before this page closes.
        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "用户中心", "用户中心_返回");
        GameManager.UIMgr.Close<MenuUserCenter>(true);
    }
    #endregion

    #region 按键
    public override void NextPage()
    {
        if (!canExcute)
        {
            return;
        }
        // This fails only when no menu is shown, since curMenuIndex stays within menuActs
        // otherwise.
        if (curMenuIndex < menuActs.Count)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal);
            menuActs[curMenuIndex]();
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    public override void PrePage()
    {
        if (!canExcute)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal);
        GoBack();
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        // There is no wrap-around: Left at the first menu plays the failure sound.
        if (curMenuIndex > 0)
        {
            SelectMenu(curMenuIndex - 1);
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        // With no menus shown, Count - 1 is -1, so Right always fails.
        if (curMenuIndex < activeMenus.Count - 1)
        {
            SelectMenu(curMenuIndex + 1);
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        // The page has a single row, so Up and Down have nowhere to go.
        AudioTip.Open(AudioTip.Audio_Click_Failed);
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute)
        {
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Failed);
    }
    #endregion
}
