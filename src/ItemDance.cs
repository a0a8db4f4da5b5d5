/*
 * Drives one tile of a dance selection grid. Init fills the tile from a dance config or from a
 * rhythm entry. A dance config sets the cover, name, lock badge, download icon, and
 * library-specific sprites and difficulty. Selected highlights and scales the tile. A small side
 * menu with enter and favorite buttons opens through IsOpenMenu, is stepped with SelectUp and
 * SelectDown, and ExcuteCurBtn runs its current button. Favoriting changes the shared library
 * dictionaries of the static data manager and posts the new state to the server. Clicks go to the
 * children or classic menu, or to the pay page or USB list for the more-dance button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using LitJson;
using UnityEngine.SceneManagement;

public class ItemDance : ItemBase
{
    public DanceStaticConfig mConfig;
    public RhythmDanceCls mRhythmCls;
    /// <summary>
    /// Both grid coordinates stay -1 until SetRowColumn is called; NonSerialized keeps prefab or
    /// scene values from replacing them.
    /// </summary>
    [System.NonSerialized]
    public int RowId = -1;
    [System.NonSerialized]
    public int ColumnId = -1;

    public UISprite lockMsk;
    public GameObject tagGo;
    public GameObject classicSelectAt;
    public GameObject childrenSelectAt;
    public GameObject childrenBg;
    public UISprite childNameBg;
    public UITexture danceTex;
    public UISprite danceStatus;
    public UILabel tagLabel;
    public ScrollLabel danceName;

    public GameObject moreDanceGo;
    public List<UITexture> moreDanceList;
    public UIEventTrigger m_Trigger;
    bool isLocked;
    [System.NonSerialized]
    public GameMode m_ItemMode = GameMode.NormalMode;

    public GameObject m_ObjDownIcon;
    public GameObject m_ObjDownIconChildren;

    public ItemDifficulty difficultyClassic;
    public ItemDifficulty difficultyChildren;
    /// <summary>
    /// Captured by SetOriPosition and restored by ChangePosByServer; DifficultyPosition is the
    /// other stored spot, applied by ChangePosByDifficulty.
    /// </summary>
    [System.NonSerialized]
    public Vector3 OriPosition = Vector3.zero;

    [System.NonSerialized]
    public Vector3 DifficultyPosition = new Vector3();

    /// <summary>
    /// Snapshot of the current library taken in InitDance; Selected uses it rather than the live
    /// value. The rhythm Init does not set it.
    /// </summary>
    DanceLibrary curDanceLib;

    /// <summary>
    /// payRequired and UnlockType are kept after Init so SetLockAR and SetLock can re-evaluate the
    /// lock later without the source data.
    /// </summary>
    public int payRequired;
    public int UnlockType;
    Tweener tween;

    public int NormalSortIndex
    {
        get
        {
            return normalSortIndex;
        }

        set
        {
            normalSortIndex = value;
        }
    }

    /// <summary>
    /// Poetry is checked before English, so a tile with both flags set reports blue; with neither
    /// flag it reports pink.
    /// </summary>
    public Color DanceColor
    {
        get
        {
            if (IsPoetry)
            {
                return blue;
            }
            if (IsEnglish)
            {
                return roseRed;
            }
            return pink;
        }
    }

    Color blue = new Color(0f, 0.72f, 0.94f);
    Color pink = new Color(1f, 0.56f, 0.57f);
    Color roseRed = new Color(1f, 0.42f, 0.93f);


    public Texture CoverTexture
    {
        get
        {
            return danceTex.mainTexture;
        }
    }

    bool isPoetry;
    public bool IsPoetry
    {
        get
        {
            return isPoetry;
        }

        // Only a true value tints the name background. InitDance resets the tint to pink before
        // JudgeDanceType runs, so a false value leaves that pink in place.
        private set
        {
            isPoetry = value;
            if (value)
            {
                childNameBg.color = blue;
            }
        }
    }

    bool isEnglish;
    public bool IsEnglish
    {
        get
        {
            return isEnglish;
        }

        private set
        {
            isEnglish = value;
            if (value)
            {
                childNameBg.color = roseRed;
            }
        }
    }

    int normalSortIndex;

    /// <summary>
    /// Plays the click sound, then either selects this tile in the active library menu or, for the
    /// USB more-dance button, opens the pay or USB list flow.
    /// </summary>
    public void onClick()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        if (!IsUsbMoreDanceBtn)
        {
            // Reads the live library. Libraries other than Children and Classic, or a menu that is
            // not open, make the click do nothing beyond the sound.
            switch (GameManager.Ins.CurDanceLibrary)
            {
                case DanceLibrary.Children:
                    MenuChildrenDance childMenu = GameManager.UIMgr.Get<MenuChildrenDance>();
                    if (childMenu != null)
                    {
                        childMenu.SetSelectIndexByClick(NormalSortIndex);
                        childMenu.IsOpenDanceMenu = true;
                    }

                    break;
                case DanceLibrary.Classic:
                    MenuClassicDance classicMenu = GameManager.UIMgr.Get<MenuClassicDance>();
                    if (classicMenu != null)
                    {
                        classicMenu.SetSelectIndexByClick(NormalSortIndex);
                        classicMenu.IsOpenDanceMenu = true;
                    }
                    break;
            }
        }
        else
        {
            // A user without a VIP type records an analytics point and is sent to the pay page;
            // any other VIP type opens the USB more-dance list with that type.
            VipType vt = GameManager.Ins.AccountMgr.userData.vipType;
            if (vt == VipType.None)
            {
                My_Umeng.MyUmeng.Instance.Point_VipClick("u盘专区更多舞曲");
                GameManager.Ins.ShowPayPage(() =>
                {
                    MenuPayPage pg = GameManager.UIMgr.Add<MenuPayPage>();
                    PayManager.Ins.Entrance = "u盘专区更多舞曲";
                    pg.SetBackAction(null);
                    pg.SetPageInfo("支付页面", "经典舞曲列表", "经典舞曲列表u盘专区更多舞曲");
                });
            }
            else
            {
                MenuUsbMoreDance.OpenIt(MenuUsbMoreDance.ShowTypeId.DanceCountState, vt);
            }
        }
    }
    public bool IsUsbMoreDanceBtn { get; set; }

    /// <summary>
    /// Instantiates a new ItemDance prefab under parent and initializes the new instance's
    /// component, not this one. Both overloads return that new component.
    /// </summary>
    public ItemDance Create(Transform parent, DanceStaticConfig data)
    {
        GameObject go = GameObject.Instantiate(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance"), parent) as GameObject;
        ItemDance item = go.GetComponent<ItemDance>();
        item.Init(data);
        return item;
    }
    public ItemDance Create(Transform parent, RhythmDanceCls data)
    {
        GameObject go = GameObject.Instantiate(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance"), parent) as GameObject;
        ItemDance item = go.GetComponent<ItemDance>();
        item.Init(data);
        return item;
    }
    public void SetRowColumn(int row, int column)
    {
        RowId = row;
        ColumnId = column;
    }
    public void SetOriPosition()
    {
        OriPosition = transform.localPosition;
    }
    public void SetDifficultyPosition(Vector3 diffcultyPos)
    {
        this.DifficultyPosition = diffcultyPos;
    }
    public void ChangePosByDifficulty()
    {
        transform.localPosition = DifficultyPosition;
    }
    public void ChangePosByServer()
    {
        transform.localPosition = OriPosition;
    }
    /// <summary>
    /// All three dance overloads hide the tag object and then run the same InitDance path.
    /// </summary>
    public void Init(DanceStaticConfig _data, int rank)
    {
        tagGo.SetActive(false);

        InitDance(_data);
    }

    public void Init(DanceStaticConfig _data, string tagContent)
    {
        tagGo.SetActive(false);
        InitDance(_data);
    }

    public void Init(DanceStaticConfig _data)
    {
        tagGo.SetActive(false);
        InitDance(_data);
    }

    /// <summary>
    /// Shows the download icon that matches the current library. It then hides both icons if any of
    /// the four video URLs is already cached, so a visible icon means none of them is cached.
    /// </summary>
    private void ContrastDance(DanceStaticConfig _data)
    {
        m_ObjDownIcon.SetActive(false);
        m_ObjDownIconChildren.SetActive(false);

        if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children)
        {
            m_ObjDownIconChildren.SetActive(true);
        }
        else
        {
            m_ObjDownIcon.SetActive(true);

        }
        if (ImiMediaView.Instance.IsVideoCached(_data.mv2kUrl)||ImiMediaView.Instance.IsVideoCached(_data.mvCommonUrl)||ImiMediaView.Instance.IsVideoCached(_data.mv6kUrl)||ImiMediaView.Instance.IsVideoCached(_data.mv8kUrl))
        {
            m_ObjDownIcon.SetActive(false);
            m_ObjDownIconChildren.SetActive(false);
        }
    }
    private void InitDance(DanceStaticConfig _data)
    {
        childrenSelectAt.SetActive(false);
        classicSelectAt.SetActive(false);
        // Download icons appear only when AVPro video is off and the dance is neither a USB entry
        // nor the more-dance button; every other case hides both icons.
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            m_ObjDownIcon.SetActive(false);
            m_ObjDownIconChildren.SetActive(false);
        }
        else if (!_data.IsUsb && !_data.IsMoreDanceBtn)
        {
            ContrastDance(_data);
        }
        else
        {
            m_ObjDownIcon.SetActive(false);
            m_ObjDownIconChildren.SetActive(false);
        }
       
        m_ItemMode = GameMode.NormalMode;
        mConfig = _data;
        danceTex.enabled = true; //NGUI资源释放bug
        danceStatus.gameObject.SetActive(false);
        if (_data.IsMoreDanceBtn)
        {
            danceTex.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceCover, "cover_MoreDanceBg");
            moreDanceGo.SetActive(true);
            // Slots below the exceeded-cover count are shown and the rest hidden. The last slot is
            // shown without loading a cover into it. For example, five slots and seven covers:
            // slots 0 to 3 get covers 0 to 3, slot 4 keeps its prefab texture, and the name reads
            // seven. With two covers, slots 2 to 4 are hidden.
            int moreCount = DanceNetwork.ExceededCoverList.Count;
            for (int i = 0; i < moreDanceList.Count; i++)
            {
                if (i < moreCount)
                {
                    if (i != moreDanceList.Count - 1)
                    {
                        moreDanceList[i].mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceCover, DanceNetwork.ExceededCoverList[i].ToString());
                    }
                    moreDanceList[i].gameObject.SetActive(true);
                }
                else
                {
                    moreDanceList[i].gameObject.SetActive(false);
                }
            }
            danceName.InitScrollLabel("更多舞曲(" + moreCount + "首)");
        }
        else
        {
            btnFavLabel.text = mConfig.IsFavorite ? "取消收藏" : "收藏";
            moreDanceGo.SetActive(false);
            danceTex.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceCover, mConfig.Cover);
            danceName.InitScrollLabel(mConfig.Name);
            UnlockType = Convert.ToInt32(_data.UnlockType);
            // The tile is locked only when UnlockType converts to 1 and the user's vip value is 0;
            // the badge is shown only in that case.
            if (Convert.ToInt32(_data.UnlockType) == 1 && GameManager.Ins.AccountMgr.userData.vip == 0)
            {
                isLocked = true;
                danceStatus.gameObject.SetActive(true);
            }
            else
            {
                isLocked = false;
            }
        }

        // If Difficulty is null or not an integer, TryParse writes 0 into tempDifficulty, so the
        // difficulty widget receives 0 rather than 1.
        int tempDifficulty = 1;
        int.TryParse(_data.Difficulty, out tempDifficulty);

        curDanceLib = GameManager.Ins.CurDanceLibrary;
        // Children tiles get the children button, mask and lock sprites, a pink name background
        // that JudgeDanceType may retint, and the children difficulty. Classic tiles hide the
        // children background. Other libraries leave these visuals as they were.
        switch (curDanceLib)
        {
            case DanceLibrary.Children:
                foreach (var b in btnSpriteList)
                {
                    b.spriteName = "Bg_ChildrenBtn";
                }
                lockMsk.spriteName = "Msk_Children";
                danceStatus.spriteName = "Icon_ChildrenLock";
                danceStatus.MakePixelPerfect();

                childNameBg.color = pink;
                JudgeDanceType(_data.info);
                childrenBg.SetActive(true);
                difficultyChildren.SetDifficulty(tempDifficulty);
                difficultyChildren.gameObject.SetActive(true);
                break;
            case DanceLibrary.Classic:
				foreach (var b in btnSpriteList)
                {
                    b.spriteName = "Bg_ClassicBtn";
                }
                lockMsk.spriteName = "Msk_Classic";
                danceStatus.spriteName = "Icon_ClassicLock";
                danceStatus.MakePixelPerfect();

                childrenBg.SetActive(false);
                difficultyClassic.SetDifficulty(tempDifficulty);
                difficultyClassic.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Reads the text before the first underscore: "S_abc" sets IsPoetry, "Y_abc" sets IsEnglish,
    /// and any other prefix clears both. With no underscore, both flags keep their earlier values.
    /// </summary>
    void JudgeDanceType(string coverName)
    {
        int index = coverName.IndexOf("_");
        if (index != -1)
        {
            string firstStr = coverName.Substring(0, index);
            IsPoetry = firstStr.Equals("S");
            IsEnglish = firstStr.Equals("Y");
        }
    }

    /// <summary>
    /// Rhythm tiles load the cover named "cover_" plus info. They label the name with the localized
    /// difficulty for the locally stored AR difficulty, then lock on payRequired the same way dance
    /// tiles lock on UnlockType.
    /// </summary>
    public void Init(RhythmDanceCls _data)
    {
        m_ItemMode = GameMode.RhythmMode;
        mRhythmCls = _data;

        danceTex.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceCover, "cover_" + mRhythmCls.info);
        danceStatus.gameObject.SetActive(false);
        int arDifficulty = GameManager.Ins.GetLocalArDifficulty(_data.materialNo);
        int score = GameStaticDataMgr.GetARHighestScore(_data,arDifficulty);
        string difficultyStr =Localization.Get("Lb_RhythmDiff_" + arDifficulty);
        danceName.InitScrollLabel( difficultyStr + "  " + mRhythmCls.materialName);

            payRequired = Convert.ToInt32(_data.payRequired);
            if (Convert.ToInt32(_data.payRequired) == 1 && GameManager.Ins.AccountMgr.userData.vip == 0)
            {
                isLocked = true;
                danceStatus.gameObject.SetActive(true);
            }
            else
            {
                isLocked = false;
            }
    }

    /// <summary>
    /// Starts or stops the name scroll and toggles the highlight for the snapshot library. It kills
    /// a scale tween that is still playing before starting the next one, so two tweens never drive
    /// the scale together. A selected tile scales to 1.08 and an unselected one to 1, both over 0.2
    /// seconds.
    /// </summary>
    public void Selected(bool isSelect)
    {
        if (isSelect)
        {
            danceName.PlayScroll();
        }
        else
        {
            danceName.StopScroll();
        }

        switch (curDanceLib)
        {
            case DanceLibrary.Children:
                childrenSelectAt.SetActive(isSelect);
                break;
            case DanceLibrary.Classic:
                classicSelectAt.SetActive(isSelect);
                break;
        }
        if (tween != null && tween.IsPlaying())
        {
            tween.Kill();
        }
        tween = transform.DOScale(isSelect ? 1.08f : 1, 0.2f).SetEase(Ease.InOutQuad).Play();
    }

    public void Close()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Re-applies the lock from the cached UnlockType and the current vip value, for example after
    /// the user's VIP state changes.
    /// </summary>
    public void SetLock()
    {
        danceStatus.gameObject.SetActive(false);
        if (UnlockType == 1 && GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            isLocked = true;
            danceStatus.gameObject.SetActive(true);
        }
        else
        {
            isLocked = false;
            danceStatus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same lock rule as SetLock, using the cached payRequired of a rhythm tile.
    /// </summary>
    public void SetLockAR()
    {
        danceStatus.gameObject.SetActive(false);
        if (payRequired == 1 && GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            isLocked = true;
            danceStatus.gameObject.SetActive(true);
        }
        else
        {
            isLocked = false;
            danceStatus.gameObject.SetActive(false);
        }
    }

    #region 自定义菜单 
    /// <summary>
    /// btnSpriteList is retinted per library in InitDance. The positions in btnList must match the
    /// DanceMenu values that ExcuteCurBtn switches on.
    /// </summary>
    [SerializeField]
    List<UISprite> btnSpriteList;

    [SerializeField]
    UILabel btnFavLabel;

    [SerializeField]
    UIWidget btnRoot;

    [SerializeField]
    List<ItemBtnAttr> btnList;
    /// <summary>
    /// Index into btnList of the highlighted menu button. SelectUp and SelectDown keep it within
    /// the list.
    /// </summary>
    int curBtnIndex = 0;
    bool isOpenMenu;
    public enum DanceMenu
    {
        EnterDance,
        Favorite,
    }
    /// <summary>
    /// Setting the property animates the menu in or out. Opening always highlights the first
    /// button, so the menu starts on enter dance.
    /// </summary>
    public bool IsOpenMenu
    {
        get
        {
            return isOpenMenu;
        }

        set
        {
            isOpenMenu = value;
            ShowMenu(isOpenMenu);
            if (isOpenMenu)
            {
                SelectBtn(0);
            }
        }
    }

    /// <summary>
    /// Puts the menu into the collapsed state that closing ends in: zero x scale and zero alpha.
    /// </summary>
    public void ResetMenuState()
    {
        btnRoot.transform.localScale = new Vector3(0, 1, 1);
        btnRoot.alpha = 0;
    }
    void ShowMenu(bool state)
    {
        if (state)
        {
            btnFavLabel.text = mConfig.IsFavorite ? "取消收藏" : "收藏";
        }
        // One tween drives alpha and x scale from the current alpha to 1 or 0 over 0.3 seconds.
        // OutBack overshoots on open and InBack pulls back on close.
        DOTween.To(() => btnRoot.alpha, (value) =>
        {
            btnRoot.transform.localScale = new Vector3(value, 1, 1);
            btnRoot.alpha = value;
        }, state ? 1 : 0, 0.3f).SetEase(state ? Ease.OutBack : Ease.InBack).Play();
    }

    /// <summary>
    /// Returns false when already on the first button, so the caller can tell that focus did not
    /// move.
    /// </summary>
    public bool SelectUp()
    {
        if (curBtnIndex > 0)
        {
            SelectBtn(curBtnIndex - 1);
            return true;
        }
        return false;
    }

    public bool SelectDown()
    {
        if (curBtnIndex < btnList.Count - 1)
        {
            SelectBtn(curBtnIndex + 1);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the current highlight first. An out-of-range index leaves no button highlighted and
    /// curBtnIndex unchanged.
    /// </summary>
    void SelectBtn(int index)
    {
        btnList[curBtnIndex].Select(false);
        if (index >= 0 && index < btnList.Count)
        {
            btnList[curBtnIndex = index].Select(true);
        }
        
    }

    public void BtnEnterDance()
    {
        EnterDance();
    }

    /// <summary>
    /// Hands this tile's config to the menu of the live library; nothing happens if that menu is
    /// not open.
    /// </summary>
    void EnterDance()
    {
        switch (GameManager.Ins.CurDanceLibrary)
        {
            case DanceLibrary.Children:
                MenuChildrenDance childrenMenu = GameManager.UIMgr.Get<MenuChildrenDance>();
                if (childrenMenu != null)
                {
                    childrenMenu.EnterDance(mConfig);
                }
                break;
            case DanceLibrary.Classic:
                MenuClassicDance classicMenu = GameManager.UIMgr.Get<MenuClassicDance>();
                if (classicMenu != null)
                {
                    classicMenu.EnterDance(mConfig);
                }
                break;
        }
    }
    /// <summary>
    /// Guests get a login prompt and the favorite state stays unchanged. Otherwise the flag is
    /// flipped, the label and menu effect follow it, and the config is added to or removed from the
    /// "favorites" list. Matching entries under each dance type are synced, and the server and
    /// analytics receive the new state.
    /// </summary>
    public void BtnFavorite()
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            GameManager.Ins.ShowLogin_WX("收藏功能需要微信登录，是否现在登录");
            return;
        }
        mConfig.IsFavorite = !mConfig.IsFavorite;
        if (mConfig.IsFavorite)
        {
            btnFavLabel.text = "取消收藏";
            switch (GameManager.Ins.CurDanceLibrary)
            {
                case DanceLibrary.Children:

                    GameManager.Ins.IsChildrenFavChanged = true;
                    MenuChildrenDance childrenMenu = GameManager.UIMgr.Get<MenuChildrenDance>();
                    if (childrenMenu != null)
                    {
                        childrenMenu.ShowFavoriteEffect(true);
                    }

                    // The "favorites" key must exist in the dictionary, or the indexer throws. The
                    // Contains check keeps the config from being added twice.
                    if (!GameManager.StaticDataMgr.ChildrenLibDict["favorites"].Contains(mConfig))
                    {
                        GameManager.StaticDataMgr.ChildrenLibDict["favorites"].Add(mConfig);
                    }

                    SyncDanceConfig(mConfig.DanceType, ref GameManager.StaticDataMgr.ChildrenLibDict, true);

                    break;
                case DanceLibrary.Classic:

                    GameManager.Ins.IsClassicFavChanged = true;

                    MenuClassicDance classicMenu = GameManager.UIMgr.Get<MenuClassicDance>();
                    if (classicMenu != null)
                    {
                        classicMenu.ShowFavoriteEffect(true);
                    }

                    if (!GameManager.StaticDataMgr.ClassicLibDict["favorites"].Contains(mConfig))
                    {
                        GameManager.StaticDataMgr.ClassicLibDict["favorites"].Add(mConfig);
                    }

                    SyncDanceConfig(mConfig.DanceType, ref GameManager.StaticDataMgr.ClassicLibDict, true);

                    break;
            }
        }
        else
        {
            btnFavLabel.text = "收藏";
            switch (GameManager.Ins.CurDanceLibrary)
            {
                case DanceLibrary.Children:

                    GameManager.Ins.IsChildrenFavChanged = true;
                    MenuChildrenDance childrenMenu = GameManager.UIMgr.Get<MenuChildrenDance>();
                    if (childrenMenu != null)
                    {
                        childrenMenu.ShowFavoriteEffect(false);
                    }

                    if (GameManager.StaticDataMgr.ChildrenLibDict["favorites"].Contains(mConfig))
                    {
                        GameManager.StaticDataMgr.ChildrenLibDict["favorites"].Remove(mConfig);
                    }

                    SyncDanceConfig(mConfig.DanceType, ref GameManager.StaticDataMgr.ChildrenLibDict, false);

                    break;
                case DanceLibrary.Classic:

                    GameManager.Ins.IsClassicFavChanged = true;

                    MenuClassicDance classicMenu = GameManager.UIMgr.Get<MenuClassicDance>();
                    if (classicMenu != null)
                    {
                        classicMenu.ShowFavoriteEffect(false);
                    }

                    if (GameManager.StaticDataMgr.ClassicLibDict["favorites"].Contains(mConfig))
                    {
                        GameManager.StaticDataMgr.ClassicLibDict["favorites"].Remove(mConfig);
                    }

                    SyncDanceConfig(mConfig.DanceType, ref GameManager.StaticDataMgr.ClassicLibDict, false);

                    break;
            }
        }
        // The server call is made only when NetID parses as an integer; otherwise only an error is
        // logged, and the local change remains.
        int id = 0;
        if (int.TryParse(this.mConfig.NetID, out id))
        {
            WebRequest.Ins.Post_SetFavorite(id, this.mConfig.IsFavorite);
        }
        else
        {
            Debug.LogError("ItemDance   the id is not integer: " + this.mConfig.NetID);
        }
        My_Umeng.MyUmeng.Instance.Point_DanceFavorite(mConfig.Name, mConfig.Id, mConfig.playModel, mConfig.IsFavorite);
        
    }

    /// <summary>
    /// For each of the dance's types that exists as a key, every config with the same Id gets the
    /// new flag. Matching by Id also updates entries that are separate objects from mConfig.
    /// </summary>
    void SyncDanceConfig(List<string> danceType,ref Dictionary<string, List<DanceStaticConfig>> libDict,bool isFavorite)
    {
        foreach (string dType in danceType)
        {
            if (libDict.ContainsKey(dType))
            {
                foreach (DanceStaticConfig config in libDict[dType])
                {
                    if (config.Id.Equals(mConfig.Id))
                    {
                        config.IsFavorite = isFavorite;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Index 0 enters the dance and 1 toggles the favorite; any other index logs an error and
    /// enters the dance.
    /// </summary>
    public void ExcuteCurBtn()
    {

        switch (curBtnIndex)
        {
            case (int)DanceMenu.EnterDance:
                BtnEnterDance();
                break;
            case (int)DanceMenu.Favorite:
                BtnFavorite();
                break;
            default:
                BtnEnterDance();
                Debug.LogError("ItemDance_  btnIndex is wrong:" + curBtnIndex);
                break;
        }
    }
    #endregion

}
