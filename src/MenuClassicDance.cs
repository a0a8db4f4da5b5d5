using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using My_Umeng;
using UnityEngine;

/// <summary>
/// Classic dance list: the tag list on the left (ItemTagMenu), one page of dance tiles per sub-tag
/// (ItemClassicPage) and the details panel of the selected dance (ItemDanceInfo). Focus layer 0 is
/// the dance grid, layer 1 the tag list; a tile's own menu (enter / favourite) opens on Confirm.
/// </summary>
public class MenuClassicDance : BaseUI
{
    public ItemTagMenu tagMenu;
    public ItemDanceInfo danceInfo;
    public Transform pageRoot;
    public UIScrollView pageScrollView;
    public UILabel tagTitle;
    public GameObject emptyTip;
    public Transform favoriteEffect;

    private List<ItemClassicPage> pageList = new List<ItemClassicPage>();
    private ItemClassicPage curPage;
    private int curTagIndex = -1;
    private int curDanceIndex;
    private int focusLayer = 1;
    private bool isClosed;
    private Tweener favTween;

    // The tag and dance that were entered, so the list opens on them again after the game.
    private static string lastTagNo;
    private static int lastDanceIndex;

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
            return curPage != null && curPage.IsInit && curPage.DanceCount > 0 && curPage.IsOpenDanceMenu;
        }
        set
        {
            if (curPage != null && curPage.IsInit && curPage.DanceCount > 0)
            {
                curPage.IsOpenDanceMenu = value;
            }
        }
    }

    #region 初始化页面
    public override void Init()
    {
        base.Init();
        MyUmeng.Instance.StartPagePoint("经典舞曲列表页", GetType().ToString());

        // Tags and tiles read the library when they are built.
        GameManager.Ins.CurDanceLibrary = DanceLibrary.Classic;
        GameManager.VideoMgr.SetPreviewVideoConfig();

        danceInfo.AddMessageListener();
        danceInfo.ShowInfo(false);
        favoriteEffect.gameObject.SetActive(false);

        tagMenu.InitMainTag(GameManager.StaticDataMgr.ClassicMainTagList);
        InitPages();

        if (pageList.Count == 0)
        {
            emptyTip.SetActive(true);
            return;
        }

        int tagIndex = FindTagIndex(lastTagNo);
        if (tagIndex >= 0)
        {
            SwitchTag(tagIndex);
            if (!FocusDances(lastDanceIndex))
            {
                FocusTags();
            }
        }
        else
        {
            SwitchTag(Mathf.Clamp(GameManager.Ins.ClassicTagIndex, 0, pageList.Count - 1));
            if (!FocusDances(0))
            {
                FocusTags();
            }
        }
    }

    /// <summary>
    /// One page per sub-tag, in the flat order of the tag buttons; tiles are built when a page is
    /// first shown.
    /// </summary>
    private void InitPages()
    {
        GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemClassicPage");
        foreach (string mainTag in GameManager.StaticDataMgr.ClassicMainTagList)
        {
            foreach (SubTagInfo subTag in GameManager.StaticDataMgr.ClassicSubTagDict[mainTag])
            {
                ItemClassicPage page = Instantiate(prefab, pageRoot).GetComponent<ItemClassicPage>();
                List<DanceStaticConfig> configs;
                GameManager.StaticDataMgr.ClassicLibDict.TryGetValue(subTag.recNo, out configs);
                if (subTag.recNo.Equals(GameManager.UsbTagInfo.recNo))
                {
                    page.InitUsbDance(configs, DanceNetwork.UsbDanceCount > GameManager.Ins.AccountMgr.userData.materialNum);
                }
                else
                {
                    page.InitDance(subTag, configs, pageScrollView);
                }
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
            foreach (ItemClassicPage page in pageList)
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
            curPage.ShowPage(false);
        }

        curTagIndex = index;
        curPage = pageList[index];

        // Favourites changed elsewhere: the page is rebuilt from the favourites list.
        if (curPage.SubTagNo.Equals(GameManager.FavoritesTagInfo.recNo) && GameManager.Ins.IsClassicFavChanged)
        {
            GameManager.Ins.IsClassicFavChanged = false;
            curPage.ResetDanceList(pageScrollView);
        }

        curPage.ShowPage(true);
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
        danceInfo.ShowInfo(true);
        danceInfo.SetDanceInfo(config);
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
        foreach (ItemClassicPage page in pageList)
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
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            MyUmeng.Instance.Point_VipClick("经典舞曲列表vip舞曲");
            GameManager.Ins.ShowPayPage(() =>
            {
                danceInfo.PausePreview();
                MenuPayPage pg = GameManager.UIMgr.Add<MenuPayPage>();
                PayManager.Ins.Entrance = "经典舞曲列表vip舞曲";
                pg.SetBackAction(null);
                pg.SetPageInfo("支付页面", "经典舞曲列表", "经典舞曲列表vip舞曲");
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
        if (curPage == null || !curPage.IsInit || curPage.DanceCount <= 0)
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
        else if (curPage.SubTagNo.Equals(GameManager.FavoritesTagInfo.recNo))
        {
            StartCoroutine(DelayResetFavorites(curDanceIndex));
        }
    }

    private IEnumerator DelayResetFavorites(int index)
    {
        // The tile removes the song from the favourites list after ShowFavoriteEffect returns.
        yield return null;
        if (curPage == null || !curPage.SubTagNo.Equals(GameManager.FavoritesTagInfo.recNo))
        {
            yield break;
        }
        GameManager.Ins.IsClassicFavChanged = false;
        curPage.ResetDanceList(pageScrollView);
        emptyTip.SetActive(curPage.DanceCount <= 0);
        if (!FocusDances(index))
        {
            FocusTags();
        }
    }

    private void BackToMainPage()
    {
        lastTagNo = null;
        lastDanceIndex = 0;
        GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "经典舞曲列表页", "经典舞曲列表页_返回");
        GameManager.UIMgr.Close<MenuClassicDance>(true);
    }
    #endregion

    #region 方向键输入事件
    public override void NextPage()
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            if (FocusDances(curPage.IsInit ? curPage.RecoverCurSelect() : curDanceIndex))
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed);
            }
            return;
        }

        if (!curPage.IsInit || curPage.DanceCount <= 0)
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

        if (focusLayer == 0)
        {
            if (IsOpenDanceMenu)
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed);
                return;
            }
            int index = curPage.SelectLeft();
            if (index >= 0)
            {
                curDanceIndex = index;
                RefreshDanceInfo();
            }
            else
            {
                // The first column leads to the tag list.
                FocusTags();
            }
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            if (FocusDances(curPage.IsInit ? curPage.RecoverCurSelect() : curDanceIndex))
            {
                AudioTip.Open(AudioTip.Audio_Click_Normal);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed);
            }
            return;
        }

        if (IsOpenDanceMenu)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            return;
        }
        int index = curPage.SelectRight();
        if (index >= 0)
        {
            curDanceIndex = index;
            RefreshDanceInfo();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            int index = tagMenu.SelectUp();
            if (index >= 0)
            {
                SwitchTag(index);
                AudioTip.Open(AudioTip.Audio_Click_Normal);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed);
            }
            return;
        }

        if (IsOpenDanceMenu)
        {
            AudioTip.Open(curPage.CurItemDance.SelectUp() ? AudioTip.Audio_Click_Normal : AudioTip.Audio_Click_Failed);
            return;
        }
        int danceIndex = curPage.SelectUp();
        if (danceIndex >= 0)
        {
            curDanceIndex = danceIndex;
            RefreshDanceInfo();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (!canExcute || curPage == null) return;

        if (focusLayer == 1)
        {
            int index = tagMenu.SelectDown();
            if (index >= 0)
            {
                SwitchTag(index);
                AudioTip.Open(AudioTip.Audio_Click_Normal);
            }
            else
            {
                AudioTip.Open(AudioTip.Audio_Click_Failed);
            }
            return;
        }

        if (IsOpenDanceMenu)
        {
            AudioTip.Open(curPage.CurItemDance.SelectDown() ? AudioTip.Audio_Click_Normal : AudioTip.Audio_Click_Failed);
            return;
        }
        int danceIndex = curPage.SelectDown();
        if (danceIndex >= 0)
        {
            curDanceIndex = danceIndex;
            RefreshDanceInfo();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
    }
    #endregion
}
