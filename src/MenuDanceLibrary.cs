using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using My_Umeng;
using UnityEngine;

/// <summary>
/// Dance list of one library (MenuClassicDance, MenuChildrenDance): the tag list on the left
/// (ItemTagMenu), one page of dance tiles per sub-tag and the details panel of the selected dance
/// (ItemDanceInfo). Focus layer 0 is the dance grid, layer 1 the tag list; a tile's own menu
/// (enter / favourite) opens on Confirm. TMenu is the list's own type: it is the screen closed on
/// Back, and each library keeps its own last entered dance.
/// </summary>
public abstract class MenuDanceLibrary<TMenu> : BaseUI where TMenu : MenuDanceLibrary<TMenu>
{
    public ItemTagMenu tagMenu;
    public ItemDanceInfo danceInfo;
    public Transform pageRoot;
    public UIScrollView pageScrollView;
    public UILabel tagTitle;
    public GameObject emptyTip;
    public Transform favoriteEffect;

    private List<DancePage> pageList = new List<DancePage>();
    private DancePage curPage;
    private int curTagIndex = -1;
    private int curDanceIndex;
    private int focusLayer = 1;
    private bool isClosed;
    private Tweener favTween;

    // The tag and dance that were entered, so the list opens on them again after the game
    // (one pair per TMenu, so per library).
    private static string lastTagNo;
    private static int lastDanceIndex;

    /// <summary>
    /// What the list uses of a page of dance tiles; ItemClassicPage and ItemChildrenPage have these
    /// members but no common base, so each list wraps its own page type.
    /// </summary>
    protected abstract class DancePage
    {
        public abstract bool IsInit { get; }
        public abstract int DanceCount { get; }
        public abstract string SubTagNo { get; }
        public abstract string SubTagName { get; }
        public abstract ItemDance CurItemDance { get; }
        public abstract bool IsOpenDanceMenu { get; set; }
        public abstract void ShowPage(bool state, bool isInitShow);
        public abstract int RecoverCurSelect();
        public abstract void SelectDance(int index, bool isUpdateLine, bool waitForInit);
        public abstract void UnSelectAll();
        public abstract void CloseDanceMenu(int index);
        public abstract DanceStaticConfig GetDanceInfoByIndex(int index);
        public abstract void ResetDanceList(UIScrollView pageScrollView);
        public abstract void UpdateLockState();
        public abstract void ReleaseAssets();
        public abstract int SelectLeft();
        public abstract int SelectRight();
        public abstract int SelectUp();
        public abstract int SelectDown();
    }

    #region 曲库差异
    protected abstract DanceLibrary Library { get; }

    /// <summary>
    /// Analytics name of the list ("经典舞曲列表"); the page is this name + "页".
    /// </summary>
    protected abstract string ListName { get; }

    protected abstract List<string> MainTagList { get; }
    protected abstract Dictionary<string, List<SubTagInfo>> SubTagDict { get; }
    protected abstract Dictionary<string, List<DanceStaticConfig>> LibDict { get; }

    /// <summary>
    /// UIItem prefab of one page of tiles.
    /// </summary>
    protected abstract string PagePrefabName { get; }

    /// <summary>
    /// The tag shown first when no dance was entered before.
    /// </summary>
    protected abstract int StartTagIndex { get; }

    /// <summary>
    /// Set when the library's favourites changed elsewhere, so the favourites page is rebuilt.
    /// </summary>
    protected abstract bool IsFavChanged { get; set; }

    /// <summary>
    /// Creates the page of a sub-tag under pageRoot and fills it with the sub-tag's dances.
    /// </summary>
    protected abstract DancePage CreatePage(GameObject prefab, SubTagInfo subTag, List<DanceStaticConfig> configs);
    #endregion

    /// <summary>
    /// 0: dance grid, 1: tag list.
    /// </summary>
    public int FocusLayer
    {
        get { return focusLayer; }
    }

    /// <summary>
    /// Whether the selected tile's own menu is open.
    /// </summary>
    public bool IsOpenDanceMenu
    {
        get
        {
            return HasDances && curPage.IsOpenDanceMenu;
        }
        set
        {
            if (HasDances)
            {
                curPage.IsOpenDanceMenu = value;
            }
        }
    }

    protected DancePage CurPage
    {
        get { return curPage; }
    }

    /// <summary>
    /// The current page is built and has tiles.
    /// </summary>
    private bool HasDances
    {
        get { return curPage != null && curPage.IsInit && curPage.DanceCount > 0; }
    }

    private bool IsFavoritesPage
    {
        get { return curPage != null && curPage.SubTagNo.Equals(GameManager.FavoritesTagInfo.recNo); }
    }

    #region 初始化页面
    public override void Init()
    {
        base.Init();
        MyUmeng.Instance.StartPagePoint(ListName + "页", GetType().ToString());

        // Tags and tiles read the library when they are built.
        GameManager.Ins.CurDanceLibrary = Library;
        GameManager.VideoMgr.SetPreviewVideoConfig();

        danceInfo.AddMessageListener();
        danceInfo.ShowInfo(false);
        favoriteEffect.gameObject.SetActive(false);

        tagMenu.InitMainTag(MainTagList);
        InitPages();

        if (pageList.Count == 0)
        {
            emptyTip.SetActive(true);
            return;
        }

        int tagIndex = FindTagIndex(lastTagNo);
        int danceIndex = lastDanceIndex;
        if (tagIndex < 0)
        {
            tagIndex = Mathf.Clamp(StartTagIndex, 0, pageList.Count - 1);
            danceIndex = 0;
        }
        SwitchTag(tagIndex);
        FocusDancesOrTags(danceIndex);
    }

    /// <summary>
    /// One page per sub-tag, in the flat order of the tag buttons; tiles are built when a page is
    /// first shown.
    /// </summary>
    private void InitPages()
    {
        GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, PagePrefabName);
        foreach (string mainTag in MainTagList)
        {
            foreach (SubTagInfo subTag in SubTagDict[mainTag])
            {
                List<DanceStaticConfig> configs;
                LibDict.TryGetValue(subTag.recNo, out configs);
                DancePage page = CreatePage(prefab, subTag, configs);
                page.ShowPage(false, true);
                pageList.Add(page);
            }
        }
    }

    private int FindTagIndex(string tagNo)
    {
        if (string.IsNullOrEmpty(tagNo))
        {
            return -1;
        }
        for (int i = 0; i < pageList.Count; i++)
        {
            if (tagMenu.GetTagNoByIndex(i).Equals(tagNo))
            {
                return i;
            }
        }
        return -1;
    }

    public override void Close()
    {
        if (!isClosed)
        {
            isClosed = true;
            danceInfo.RemoveMessageListener();
            danceInfo.StopPreview();
            if (favTween != null)
            {
                favTween.Kill();
            }
            foreach (DancePage page in pageList)
            {
                page.ReleaseAssets();
            }
        }
        base.Close();
        Resources.UnloadUnusedAssets();
    }
    #endregion

    #region 标签
    /// <summary>
    /// Shows the tag's page with the focus on the tag list (tag button click).
    /// </summary>
    public void EnterTag(int index)
    {
        if (index < 0 || index >= pageList.Count)
        {
            return;
        }
        SwitchTag(index);
        FocusTags();
    }

    private void SwitchTag(int index)
    {
        if (curPage != null && index != curTagIndex)
        {
            curPage.CloseDanceMenu(curDanceIndex);
            curPage.ShowPage(false, false);
        }

        curTagIndex = index;
        curPage = pageList[index];

        // Favourites changed elsewhere: the page is rebuilt from the favourites list.
        if (IsFavoritesPage && IsFavChanged)
        {
            IsFavChanged = false;
            curPage.ResetDanceList(pageScrollView);
        }

        curPage.ShowPage(true, false);
        curDanceIndex = curPage.IsInit ? Math.Max(curPage.RecoverCurSelect(), 0) : 0;
        tagTitle.text = curPage.SubTagName;
        emptyTip.SetActive(curPage.DanceCount <= 0);
        GameManager.Ins.VideoTagType = curPage.SubTagName;
    }

    private void FocusTags()
    {
        focusLayer = 1;
        if (curPage != null)
        {
            curPage.CloseDanceMenu(curDanceIndex);
            curPage.UnSelectAll();
        }
        tagMenu.SelectTagBtn(curTagIndex, true);
        danceInfo.ShowInfo(false);
        danceInfo.PausePreview();
    }

    /// <summary>
    /// Moves the focus to the grid; false when the page has no dances.
    /// </summary>
    private bool FocusDances(int index)
    {
        if (curPage == null || curPage.DanceCount <= 0)
        {
            return false;
        }
        focusLayer = 0;
        curDanceIndex = Mathf.Clamp(index, 0, curPage.DanceCount - 1);
        tagMenu.SelectTagBtn(curTagIndex, false);
        // An unbuilt page selects the tile once it is built.
        curPage.SelectDance(curDanceIndex, true, !curPage.IsInit);
        RefreshDanceInfo();
        return true;
    }

    private void FocusDancesOrTags(int index)
    {
        if (!FocusDances(index))
        {
            FocusTags();
        }
    }

    /// <summary>
    /// Confirm or Right on the tag list: the grid takes the focus on the page's selected tile.
    /// </summary>
    private void FocusDancesFromTags()
    {
        bool focused = FocusDances(curPage.IsInit ? curPage.RecoverCurSelect() : curDanceIndex);
        AudioTip.Open(focused ? AudioTip.Audio_Click_Normal : AudioTip.Audio_Click_Failed);
    }
    #endregion

    #region 舞曲
    private void RefreshDanceInfo()
    {
        DanceStaticConfig config = curPage.GetDanceInfoByIndex(curDanceIndex);
        if (config == null || config.IsUsb || config.IsMoreDanceBtn)
        {
            danceInfo.ShowInfo(false);
            danceInfo.PausePreview();
            return;
        }
        ShowDanceInfo(config);
    }

    /// <summary>
    /// Fills the details panel with the selected dance.
    /// </summary>
    protected virtual void ShowDanceInfo(DanceStaticConfig config)
    {
        danceInfo.ShowInfo(true);
        danceInfo.SetDanceInfo(config);
    }

    /// <summary>
    /// Selects the tile a grid move returned; false when the move left the grid (index -1).
    /// </summary>
    private bool SelectMovedDance(int index)
    {
        if (index < 0)
        {
            return false;
        }
        curDanceIndex = index;
        RefreshDanceInfo();
        return true;
    }

    /// <summary>
    /// A tile was clicked: it becomes the selection (its menu is opened by the tile).
    /// </summary>
    public void SetSelectIndexByClick(int index)
    {
        if (curPage == null)
        {
            return;
        }
        if (index != curDanceIndex)
        {
            curPage.CloseDanceMenu(curDanceIndex);
        }
        FocusDances(index);
    }

    /// <summary>
    /// Lock states after a membership change.
    /// </summary>
    public void UpdateDanceState()
    {
        foreach (DancePage page in pageList)
        {
            page.UpdateLockState();
        }
    }

    /// <summary>
    /// Starts the dance: VIP songs need a membership, guests have a daily limit; then the dance
    /// scene is loaded through the loading scene.
    /// </summary>
    public void EnterDance(DanceStaticConfig config)
    {
        if (config == null)
        {
            return;
        }

        if (Convert.ToInt32(config.UnlockType) == 1 && GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            string vipClick = ListName + "vip舞曲";
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            MyUmeng.Instance.Point_VipClick(vipClick);
            GameManager.Ins.ShowPayPage(() =>
            {
                danceInfo.PausePreview();
                MenuPayPage pg = GameManager.UIMgr.Add<MenuPayPage>();
                PayManager.Ins.Entrance = vipClick;
                pg.SetBackAction(null);
                pg.SetPageInfo("支付页面", ListName, vipClick);
            });
            return;
        }

        if (GameManager.Ins.CurLoginMode == LoginMode.Guest && GameManager.Ins.CurGameTimes >= GameManager.Ins.GuestLimitGameTimes)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            GameManager.Ins.ShowLogin_WX(string.Format("游客每天只能体验{0}次，微信登录后可畅玩全部舞曲，是否现在登录", GameManager.Ins.GuestLimitGameTimes));
            return;
        }

        AudioTip.Open(AudioTip.Audio_Click_Normal);
        lastTagNo = curPage != null ? curPage.SubTagNo : null;
        lastDanceIndex = curDanceIndex;

        GameManager.Ins.m_CurMode = GameMode.NormalMode;
        GameManager.Ins.CurDanceMatchModel = DanceMatchModel.CommonModel;
        GameManager.m_DanceSelect = config;
        InLoading.m_DanceSelectID = config.NetID ?? string.Empty;
        GameManager.StaticDataMgr.CurBgConfig = GameManager.StaticDataMgr.BgConfigList.GetConfigByMaterialNo(config.Id);

        danceInfo.StopPreview();
        Resources.UnloadUnusedAssets();
        GameManager.SceneAsyncLoading(GameManager.SceneID.S_InGame, () => { }, 1, true);
        GameManager.UIMgr.ClearAll();
    }

    /// <summary>
    /// Favourite: a heart flies from the tile to the favourites tag. Unfavourite on the favourites
    /// page: the page is rebuilt without the song.
    /// </summary>
    public void ShowFavoriteEffect(bool isFavorite)
    {
        if (!HasDances)
        {
            return;
        }
        if (isFavorite)
        {
            Vector3 from = curPage.CurItemDance.transform.position;
            Vector3 to = tagMenu.GetFavTagPos();
            if (favTween != null)
            {
                favTween.Kill();
            }
            favoriteEffect.position = from;
            favoriteEffect.localScale = Vector3.one;
            favoriteEffect.gameObject.SetActive(true);
            favTween = DOTween.To(t =>
            {
                favoriteEffect.position = Vector3.Lerp(from, to, t);
                favoriteEffect.localScale = Vector3.one * (1 - 0.5f * t);
            }, 0, 1, 0.6f).SetEase(Ease.InOutQuad).Play();
            favTween.onComplete = () =>
            {
                favoriteEffect.gameObject.SetActive(false);
            };
        }
        else if (IsFavoritesPage)
        {
            StartCoroutine(DelayResetFavorites(curDanceIndex));
        }
    }

    private IEnumerator DelayResetFavorites(int index)
    {
        // The tile removes the song from the favourites list after ShowFavoriteEffect returns.
        yield return null;
        if (!IsFavoritesPage)
        {
            yield break;
        }
        IsFavChanged = false;
        curPage.ResetDanceList(pageScrollView);
        emptyTip.SetActive(curPage.DanceCount <= 0);
        FocusDancesOrTags(index);
    }

    private void BackToMainPage()
    {
        lastTagNo = null;
        lastDanceIndex = 0;
        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", ListName + "页", ListName + "页_返回");
        GameManager.UIMgr.Close<TMenu>(true);
    }
    #endregion

    #region 方向键输入事件
    public override void NextPage()
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            FocusDancesFromTags();
            return;
        }

        if (!HasDances)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            return;
        }
        ItemDance item = curPage.CurItemDance;
        if (IsOpenDanceMenu)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal);
            item.ExcuteCurBtn();
        }
        else if (item.IsUsbMoreDanceBtn)
        {
            item.onClick();
        }
        else if (item.mConfig != null && item.mConfig.IsUsb)
        {
            EnterDance(item.mConfig);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal);
            IsOpenDanceMenu = true;
        }
    }

    public override void PrePage()
    {
        if (!canExcute) return;
        AudioTip.Open(AudioTip.Audio_Click_Normal);

        if (focusLayer == 0)
        {
            if (IsOpenDanceMenu)
            {
                IsOpenDanceMenu = false;
            }
            else
            {
                FocusTags();
            }
        }
        else
        {
            BackToMainPage();
        }
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1 || IsOpenDanceMenu)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            return;
        }
        if (!SelectMovedDance(curPage.SelectLeft()))
        {
            // The first column leads to the tag list.
            FocusTags();
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal);
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            FocusDancesFromTags();
        }
        else if (IsOpenDanceMenu)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            AudioTip.Open(SelectMovedDance(curPage.SelectRight()) ? AudioTip.Audio_Click_Normal : AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        MoveVertical(true);
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        MoveVertical(false);
    }

    /// <summary>
    /// Up/Down: moves in the tag list (switching the page), in the open tile menu's buttons, or
    /// between the grid's rows.
    /// </summary>
    private void MoveVertical(bool up)
    {
        if (!canExcute || curPage == null) return;

        bool moved;
        if (focusLayer == 1)
        {
            int index = up ? tagMenu.SelectUp() : tagMenu.SelectDown();
            moved = index >= 0;
            if (moved)
            {
                SwitchTag(index);
            }
        }
        else if (IsOpenDanceMenu)
        {
            ItemDance item = curPage.CurItemDance;
            moved = up ? item.SelectUp() : item.SelectDown();
        }
        else
        {
            moved = SelectMovedDance(up ? curPage.SelectUp() : curPage.SelectDown());
        }
        AudioTip.Open(moved ? AudioTip.Audio_Click_Normal : AudioTip.Audio_Click_Failed);
    }
    #endregion
}
