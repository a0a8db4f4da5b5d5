/*
 * Runs the main menu page: two layers of buttons moved through with the direction keys and Enter.
 * Layer 0 has a row of buttons 0–1 and a row of buttons 2–4 below it, and layer 1 sits above layer
 * 0. Init builds the button state and may start the first-run guide. It then shows announcements
 * and, through OnNoticeFinish, may request a coupon for non-VIP users; OnGetCoupon handles the
 * reply. Selected is the single place that moves the highlight, records the last index per layer
 * and picks the background music. Leaving through ClosePage saves the selection to
 * GameManager.Ins.MainSelectedItem, and InitBtnState restores it the next time the page opens.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;


using LitJson;

using System;
using DG.Tweening;
using My_Umeng;

/// <summary>
/// Overrides BaseUI's Close, Init and key hooks to drive this page.
/// </summary>
public class MenuMainPage : BaseUI
{
    /// <summary>
    /// Scrolling tip text, filled from GameManager.Ins.VipTitleTip in InitBtnState.
    /// </summary>
    public ScrollLabel vipTipLabel;
    /// <summary>
    /// Index 0 is the lower layer, whose five actions NextPage maps by index; index 1 is the upper
    /// layer, from which InitBtnState may remove buttons at runtime.
    /// </summary>
    public List<ItemBtnList> btnsList;
    /// <summary>
    /// Mask faded in during the first-run guide, to black at 0.7 alpha over 1.2 seconds.
    /// </summary>
    public UISprite guideMsk;
    /// <summary>
    /// Hidden on each Init and shown only when the guide mask fade completes.
    /// </summary>
    public GameObject guideGo;
    public UILabel vipBtnLabel;
    /// <summary>
    /// Grayed on the YDOTT sub channel, where BtnNoviceGuide shows an unsupported-device popup
    /// instead of opening the guide.
    /// </summary>
    public UITexture guidIcon;

    /// <summary>
    /// Either 0 or 1; together with btnIndexList it locates the highlighted button.
    /// </summary>
    private int curBtnLayer;
    /// <summary>
    /// Set while the coupon request is in flight; every key handler returns early until OnGetCoupon
    /// clears it.
    /// </summary>
    private bool isGettingCoupon;
    /// <summary>
    /// True during the forced first guide. Click handlers then return at once, the direction and
    /// Back keys play the failure sound, and Enter opens MenuNoviceGuide.
    /// </summary>
    private bool isNoviceGuide;
    /// <summary>
    /// Lets Selected avoid restarting mainBGM_nochild when the highlight moves between buttons that
    /// share that track.
    /// </summary>
    private bool isPlayingNormalBgm;

    /// <summary>
    /// One entry per layer holding the last selected index in that layer, so moving back to a layer
    /// lands where its highlight was.
    /// </summary>
    private List<int> btnIndexList = new List<int>();
    // Layer 1 as the prefab lays it out, before InitBtnState removes hidden buttons.
    private List<ItemBtnAttr> layer1Buttons;

    #region 初始化页面
    public override void Close()
    {
        // Removes the listener added in Init so a closed page no longer reacts to
        // Menu_AllNoticeFinish.
        Messenger.RemoveListener(MessageId.Menu_AllNoticeFinish.ToString(), OnNoticeFinish);

        base.Close();
    }

    public override void Init()
    {
        // The notice-finished message triggers OnNoticeFinish, the coupon check; OpenAnnouncement
        // may also call it directly.
        Messenger.AddListener(MessageId.Menu_AllNoticeFinish.ToString(), OnNoticeFinish);

        MyUmeng.Instance.StartPagePoint("主页面", GetType().ToString());
        UniqueIdentifier.CanPopupBox = true;

        // InitBtnState must run before ShowNoviceGuide because Selected reads btnIndexList, which
        // InitBtnState fills. The guide then replaces the restored selection with layer 0 button
        // 2.
        InitBtnState();
        ShowNoviceGuide();

        // During the first-run guide, announcements are skipped, and with them the direct coupon
        // check.
        if (!isNoviceGuide)
        {
            OpenAnnouncement();
        }

        WebRequest.Ins.Get_UpdateVipInfo();

        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT)
        {
            guidIcon.color = Color.gray;
        }
    }

    /// <summary>
    /// Requests a coupon only for users with vip 0 who have no stored CouponInfoKey. Once
    /// OnGetCoupon saves a coupon, the request is not repeated on later visits. The coupon id comes
    /// from remote config, and -1 means nothing is sent.
    /// </summary>
    private void OnNoticeFinish()
    {
        bool canGetCoupon = false;
        if (GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            if (!PlayerPrefs.HasKey("CouponInfoKey"))
            {
                canGetCoupon = true;
            }
        }

        Debug.Log("canGetCoupon:" + canGetCoupon);

        if (canGetCoupon)
        {
            int couponId = HuaweiAnalytics.Ins.GetRemoteDataInt(RemoteParamKey.Coupons_Issue);
            if (couponId != -1)
            {
                // Set before posting so key input stays blocked until the reply is handled.
                isGettingCoupon = true;
                WebRequest.Ins.Post_GetCoupon(couponId, OnGetCoupon);
            }
        }
    }

    /// <summary>
    /// Handles the coupon reply. On code 0 with a couponId other than -1, it stores the id and end
    /// time under CouponInfoKey, then opens MenuGetCoupon with the type, type name, intensity and
    /// days left.
    /// </summary>
    private void OnGetCoupon(UnityEngine.Networking.UnityWebRequest wr)
    {
        // Cleared first so input is released even when the reply is empty, not successful or fails
        // to parse.
        isGettingCoupon = false;

        if (wr.downloadHandler != null && wr.downloadHandler.text != null)
        {
            try
            {
                JsonData tmp;
                tmp = JsonMapper.ToObject(wr.downloadHandler.text);
                if (tmp != null && tmp["data"] != null)
                {
                    if (tmp["code"].Equals(0))
                    {
                        int couponId = -1;
                        int.TryParse(tmp["data"]["couponId"].ToString(), out couponId);

                        int leftDay = 0;
                        int.TryParse(tmp["data"]["leftDay"].ToString(), out leftDay);

                        if (couponId != -1)
                        {
                            // endTime is parsed by Convert.ToDateTime with the current culture and
                            // rewritten as yyyy-MM-dd HH:mm:ss. Coupon 12 is therefore stored as
                            // "12_" followed by that formatted time.
                            DateTime dt = Convert.ToDateTime(tmp["data"]["endTime"].ToString());
                            string cdt = dt.ToString("yyyy-MM-dd HH:mm:ss");
                            Debug.Log("CE_Day:  " + cdt);

                            PlayerPrefs.SetString("CouponInfoKey", couponId + "_" + cdt);
                            // Writes the key to storage at once instead of waiting for the
                            // application to quit.
                            PlayerPrefs.Save();

                            MenuGetCoupon.OpenIt(tmp["data"]["couponType"].ToString(), tmp["data"]["couponTypeName"].ToString(),
                                tmp["data"]["intensity"].ToString(), leftDay);
                        }
                    }
                    else
                    {
                        Debug.Log("OnGetC   code:" + tmp["code"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading the JSON fields is logged and the popup is skipped;
                // isGettingCoupon is already cleared.
                Debug.LogException(ex);
            }
        }
    }
    #endregion

    #region 新手引导页面
    /// <summary>
    /// 检测是否是新手引导界面
    /// </summary>
    private void ShowNoviceGuide()
    {
        guideGo.SetActive(false);

        if (GameManager.Ins.NeedFirstGuide)
        {
            // Button 2 of layer 0 is the novice guide entry in NextPage's mapping, so the
            // highlight rests on it during the forced guide.
            Selected(0, 2);

            isNoviceGuide = true;
            guideMsk.alpha = 0;
            // ToAlpha keeps the black from the getter and tweens only alpha, from 0 to 0.7 over
            // 1.2 seconds; guideGo appears only when the tween completes.
            DOTween.ToAlpha(() => new Color(0, 0, 0, 0), color => guideMsk.color = color, 0.7f, 1.2f).Play().onComplete = () =>
            {
                guideGo.SetActive(true);
            };
        }
        else
        {
            isNoviceGuide = false;
        }
    }

    /// <summary>
    /// 打开公告
    /// </summary>
    private void OpenAnnouncement()
    {
        // Announcements appear only for WeChat logins and only when enterMainPageTimes reaches 1.
        // Guests and later entries never call OnNoticeFinish from here.
        if (GameManager.Ins.CurLoginMode == LoginMode.WeiXin)
        {
            GameManager.Ins.enterMainPageTimes++;
            if (GameManager.Ins.enterMainPageTimes == 1)
            {
                if (GameManager.Ins.AccountMgr.userAnnouncement.GetShowStatus())
                {
                    bool isUpdateShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_Upgrade);
                    bool isStopServerShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_StopServer);
                    bool isMaintainShow = HuaweiAnalytics.Ins.GetRemoteDataBool(RemoteParamKey.Switch_Maintain);
                    // If none of the three remote switches is on, or the announcement is not due,
                    // OnNoticeFinish runs directly because no notice is shown.
                    if (isUpdateShow || isStopServerShow || isMaintainShow)
                    {
                        MenuAnnouncement.OpenIt(isUpdateShow, isStopServerShow, isMaintainShow);
                    }
                    else
                    {
                        OnNoticeFinish();
                    }
                }
                else
                {
                    OnNoticeFinish();
                }
            }
        }
    }
    #endregion

    #region 初始化按钮状态
    /// <summary>
    /// Sets the labels, drops the layer 1 buttons that config hides, then restores the highlight
    /// from MainSelectedItem.
    /// </summary>
    private void InitBtnState()
    {
        vipTipLabel.InitScrollLabel(GameManager.Ins.VipTitleTip);
        // The VIP button reads 续费VIP for users who have been VIP and 开通VIP otherwise.
        vipBtnLabel.text = GameManager.Ins.AccountMgr.userData.hadBeenVip ? "续费VIP" : "开通VIP";
        // Copied before any RemoveAt, so it keeps the prefab order that NextPage maps against.
        layer1Buttons = new List<ItemBtnAttr>(btnsList[1].BtnList);

        // Index 3, the customer service button in NextPage's mapping, is removed before index 1.
        // In the other order that button would shift to index 2, and RemoveAt(3) would hit a
        // different button or go out of range.
        if (!GlobalGameConfig.Ins.IsOpenServicer)
        {
            int index = 3;

            // SetActive hides the button, and RemoveAt keeps left/right navigation from landing on
            // it.
            btnsList[1].BtnList[index].gameObject.SetActive(false);
            btnsList[1].BtnList.RemoveAt(index);
        }

        if (GlobalGameConfig.Ins.IsLockVIP)
        {
            int index = 1;

            // NextPage maps layer 1 buttons by their place in this original layout, so the
            // buttons after a removed one keep their actions.
            btnsList[1].BtnList[index].gameObject.SetActive(false);
            btnsList[1].BtnList.RemoveAt(index);
        }

        // Reset so the Selected call below starts mainBGM_nochild whenever the restored button
        // needs it.
        isPlayingNormalBgm = false;

        // Clears every highlight so only the button picked below is lit.
        UnSelectAllTitle();

        // Every layer's remembered index starts at 0 each time the page is built.
        btnIndexList.Clear();
        for (int i = 0; i < btnsList.Count; i++)
        {
            btnIndexList.Add(0);
        }

        // MainSelectedItem is the flat index written by ClosePage: values below the layer 0 count
        // are layer 0 buttons, and larger values are layer 1. With five layer 0 buttons, 6 becomes
        // layer 1 index 1, and a negative value falls back to layer 0 index 0.
        int index2 = GameManager.Ins.MainSelectedItem;
        if (index2 < 0)
        {
            curBtnLayer = 0;
            index2 = 0;
        }
        else if (index2 < btnsList[0].BtnList.Count)
        {
            curBtnLayer = 0;
        }
        else
        {
            curBtnLayer = 1;
            index2 -= curBtnLayer * btnsList[0].BtnList.Count;
        }

        Selected(curBtnLayer, index2);

    }
    #endregion

    #region 用户中心
    /// <summary>
    /// 填写玩家信息
    /// </summary>
    private void InitUserInfo()
    {
        // Loads the portrait only when none is cached on userData and an icon address is set; an
        // empty address is logged as an error instead.
        if (GameManager.Ins.AccountMgr.userData != null)
        {
            GameUserData userData = GameManager.Ins.AccountMgr.userData;

            if (userData.userPortrait == null)
            {
                if (!userData.icon.Equals(string.Empty))
                {
                    StartCoroutine(SetWXIcon());
                }
                else
                {
                    Debug.LogError("==玩家头像的地址是空");
                }
            }
        }
    }

    /// <summary>
    /// Downloads the icon address with WWW, yields until the request finishes and caches the
    /// texture on userData so later calls skip the download. The using block disposes the request.
    /// </summary>
    IEnumerator SetWXIcon()
    {
        using (WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon))
        {
            yield return www;

            GameManager.Ins.AccountMgr.userData.userPortrait = www.texture;
        }
    }
    #endregion

    #region 选中按钮
    /// <summary>
    /// 选中按钮
    /// </summary>
    public void Selected(int layerIndex, int btnIndex)
    {
        // Layer 0 button 1 (children) and button 4 (world) have their own tracks, restarted on
        // each selection. Any other button plays mainBGM_nochild only if it is not already
        // playing.
        if (layerIndex == 0 && btnIndex == 1)
        {
            // Cleared so that moving back to an ordinary button restarts mainBGM_nochild.
            isPlayingNormalBgm = false;

            AudioBg.Inst.PlayMusic("mainBGM_child", true);
        }
        else if (layerIndex == 0 && btnIndex == 4)
        {
            isPlayingNormalBgm = false;

            AudioBg.Inst.PlayMusic("world_BGM", true);
        }
        else
        {
            if (!isPlayingNormalBgm)
            {
                isPlayingNormalBgm = true;
                AudioBg.Inst.PlayMusic("mainBGM_nochild", true);
            }
        }

        // Deselects using the old curBtnLayer and its remembered index, so this must run before
        // curBtnLayer and btnIndexList change below.
        btnsList[curBtnLayer].BtnList[btnIndexList[curBtnLayer]].Select(false);

        // Callers must pass an index inside the layer's current BtnList, which may be shorter
        // after InitBtnState's removals.
        btnsList[layerIndex].BtnList[btnIndex].Select(true);
        btnIndexList[layerIndex] = btnIndex;
        curBtnLayer = layerIndex;
    }

    public void UnSelectAllTitle()
    {
        foreach (ItemBtnList item in btnsList)
        {
            foreach (ItemBtnAttr btn in item.BtnList)
            {
                btn.Select(false);
            }
        }
    }
    #endregion

    #region 事件
    private void ClosePage()
    {
        // Encodes the selection as layer times the layer 0 count plus index. With five layer 0
        // buttons, layer 1 index 2 is saved as 7, which InitBtnState decodes back.
        GameManager.Ins.MainSelectedItem = curBtnLayer * btnsList[0].BtnList.Count + btnIndexList[curBtnLayer];
        GameManager.UIMgr.Close<MenuMainPage>();
    }

    #region 上排按钮

    /// <summary>
    /// 用户中心
    /// </summary>
    public void BtnUserCenter()
    {
        // Click handlers do nothing during the forced guide, because Enter there goes straight to
        // MenuNoviceGuide.
        if (isNoviceGuide) return;

        MyUmeng.Instance.Point_MainMenuBtnClick("用户中心");
        GameManager.UIMgr.Add<MenuUserCenter>().SetPageInfo("用户中心", "主页面", "主页面_用户中心");
        ClosePage();
    }

    /// <summary>
    /// 观看历史
    /// </summary>
    public void BtnHistory()
    {
        if (isNoviceGuide) return;
    }

    /// <summary>
    /// 个人收藏
    /// </summary>
    public void BtnFavorite()
    {
        if (isNoviceGuide) return;
    }
    #endregion

    #region 个人中心
    /// <summary>
    /// 开通会员
    /// </summary>
    public void BtnVip()
    {
        if (isNoviceGuide) return;

        // Guests get a WeChat login prompt instead of the pay page.
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            GameManager.Ins.ShowLogin_WX("会员相关功能需要微信登录，是否现在登录");
        }
        else
        {
            MyUmeng.Instance.Point_VipClick("主界面标题栏", false);
            MyUmeng.Instance.Point_MainMenuBtnClick("标题栏vip");
            // The pay page is built inside the ShowPayPage callback, so this page closes only if
            // that callback runs.
            GameManager.Ins.ShowPayPage(() =>
            {
                AudioBg.Inst.StopMusic();
                MenuPayPage payPage = GameManager.UIMgr.Add<MenuPayPage>();
                PayManager.Ins.Entrance = "主界面标题栏";
                // Back from the pay page opens a new MenuMainPage, whose InitBtnState restores the
                // selection saved by ClosePage below.
                payPage.SetBackAction(() =>
                {
                    GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "支付页面", "支付页面_返回");
                });
                payPage.SetPageInfo("支付页面", "主页面", "主页面_标题vip按钮");
                ClosePage();
            });
        }
    }
    #endregion

    #region 下排按钮

    /// <summary>
    /// 舞力全开
    /// </summary>
    public void BtnClassicDance()
    {
        if (isNoviceGuide) return;

        // Without storage permission, the popup's confirm action asks for it again and this page
        // stays open.
        if (!GlobalGameConfig.Ins.StoragePermission)
        {
            MenuPopupBox.OpenItBackClose("存储权限获取失败，请卸载重新安装并同意所有权限", 11, () =>
            {
                GlobalGameConfig.Ins.GetPermission(GlobalGameConfig.PermissionType.Storage);
            }, null, "确定", "取消", 3090, false);
        }
        else
        {
            MyUmeng.Instance.Point_MainMenuBtnClick("经典舞曲");
            AudioBg.Inst.StopMusic();
            GameManager.UIMgr.Add<MenuClassicDance>().SetPageInfo("经典舞曲列表页", "主页面", "主页面_舞力全开");
            ClosePage();
            // Called after ClosePage so assets released by closing this page can be unloaded.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 哈比型动
    /// </summary>
    public void BtnChildren()
    {
        if (isNoviceGuide) return;

        if (!GlobalGameConfig.Ins.StoragePermission)
        {
            MenuPopupBox.OpenItBackClose("[000000FF]您在安装过程中拒绝储权限授权，\n无法下载舞曲:\n请卸载【热舞型动】并重新进行安装，[-]\n[FF0000FF]注意安装过程中请同意所有权限[-]", 11, () =>
            {
                GlobalGameConfig.Ins.GetPermission(GlobalGameConfig.PermissionType.Storage);
            }, null, "确定", "取消", 3070, true);
        }
        else
        {
            MyUmeng.Instance.Point_MainMenuBtnClick("儿童舞曲");
            AudioBg.Inst.StopMusic();
            GameManager.UIMgr.Add<MenuChildrenDance>().SetPageInfo("儿童舞曲列表页", "主页面", "主页面_哈比型动");
            ClosePage();
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// 世界舞池
    /// </summary>
    public void BtnWorld()
    {
        // Unlike most entries, this opens MenuWorldMatch over this page without ClosePage or
        // stopping music, so the page stays open and MainSelectedItem is not updated.
        if (isNoviceGuide) return;

        MyUmeng.Instance.Point_MainMenuBtnClick("世界舞池");
        GameManager.UIMgr.Add<MenuWorldMatch>().SetPageInfo("世界舞池", "主页面", "主页面_世界舞池");
    }

    /// <summary>
    /// 健康生活
    /// </summary>
    public void BtnHealthyLife()
    {
        if (isNoviceGuide) return;

        // Logged before the guest check, so guest clicks are counted too.
        MyUmeng.Instance.Point_MainMenuBtnClick("健康生活");

        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            GameManager.Ins.ShowLogin_WX("健康生活功能需要微信登录，才能正常使用");
        }
        else
        {
            AudioBg.Inst.StopMusic();
            GameManager.UIMgr.Add<MenuCaloriePage>().SetPageInfo("健康生活页面", "主页面", "主页面_健康生活");
            ClosePage();
        }
    }

    /// <summary>
    /// 抽奖
    /// </summary>
    public void BtnLottery()
    {
        if (isNoviceGuide) return;

        // The lottery also opens over this page without closing it or saving the selection.
        GameManager.UIMgr.Add<MenuLottery>().SetPageInfo("抽奖页面", "主页面", "主页面_抽奖");
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    public void BtnNoviceGuide()
    {
        // Has no isNoviceGuide check; during the forced guide, NextPage opens the same page
        // through its own path.
        if (GlobalGameConfig.Ins.CurSubChannel == SubChannel.YDOTT)
        {
            MenuPopupBox.OpenItWithoutBack("检测到您的机顶盒暂未开放互动接口，不支持互动能力", 10, () =>
            {

            }, "确认", 3090);
        }
        else
        {
            AudioBg.Inst.StopMusic();
            MyUmeng.Instance.Point_MainMenuBtnClick("新手引导");
            // ClosePage runs before the guide page is added, whereas the other entries add their
            // page first.
            ClosePage();
            GameManager.UIMgr.Add<MenuNoviceGuide>().SetPageInfo("新手引导页面", "主页面", "主页面_新手引导");
        }
    }

    /// <summary>
    /// AR模式
    /// </summary>
    public void BtnAR()
    {
        // Guests get no AR list (MenuGuestLoading) and InLoading fetches only classic dance details for them.
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            GameManager.Ins.ShowLogin_WX("AR模式需要微信登录，是否现在登录");
            return;
        }
        // Selects the first rhythm config under key 1001 and copies the selected id to InLoading.
        // It then closes this page directly, without saving the selection, and loads the AR scene
        // asynchronously.
        GameManager.Ins.m_CurMode = GameMode.RhythmMode;
        GameManager.Ins.SelectRhythmConfig(GameManager.StaticDataMgr.RhythmConfigs["1001"][0]);
        InLoading.m_RhythmSelectID = GameManager.m_RhythmSelect.id.ToString();
        GameManager.UIMgr.Close<MenuMainPage>();
        GameManager.SceneAsyncLoading(GameManager.SceneID.S_ArInGame, () =>
        {
        }, 2, false);
    }
    #endregion

    #region 辅助按钮
    /// <summary>
    /// Opens the customer service page over this one, which stays open.
    /// </summary>
    public void BtnCustomerService()
    {
        MyUmeng.Instance.Point_MainMenuBtnClick("联系客服");
        GameManager.UIMgr.Add<MenuAddServicer>();
    }

    public void BtnHelp()
    {
        // Shows the help QR code from HelpQrCodeAddress; this page stays open.
        MenuShowNetTexture.OpenIt("常见问题请扫码查看", GlobalGameConfig.Ins.HelpQrCodeAddress);
    }
    #endregion
    #endregion



    #region 方向键输入事件
    /// <summary>
    /// 下一页 (Enter) 
    /// </summary>
    public override void NextPage()
    {
        // During the forced guide, Enter is the only working key: it stops the music and replaces
        // this page with MenuNoviceGuide.
        if (isNoviceGuide)
        {
            AudioBg.Inst.StopMusic();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
            GameManager.UIMgr.Close<MenuMainPage>();
            GameManager.UIMgr.Add<MenuNoviceGuide>().SetPageInfo("新手引导页面", "主页面", "主页面_首次强制新手引导");
        }
        else
        {
            if (isGettingCoupon) return;

            // Input is ignored while canExcute is false.
            if (!canExcute) return;

            AudioTip.Open(AudioTip.Audio_Click_Normal);

            switch (curBtnLayer)
            {
                case 0:
                    // Layer 0 index to action: 0 classic dance, 1 children, 2 novice guide, 3
                    // healthy life, 4 world.
                    switch (btnIndexList[0])
                    {
                        case 0:
                            BtnClassicDance();
                            break;
                        case 1:
                            BtnChildren();
                            break;
                        case 2:
                            BtnNoviceGuide();
                            break;
                        case 3:
                            BtnHealthyLife();
                            break;
                        case 4:
                            BtnWorld();
                            break;
                        default:
                            Debug.LogError("MenuMainPage_  NextPage_  layer: 0    btnIndex is wrong: " + btnIndexList[0]);
                            break;
                    }
                    break;
                case 1:
                    // Translates the current index back to the prefab position. For example, with
                    // VIP locked and customer service shown, the list is user center, help,
                    // customer service, so index 1 maps to position 2 and runs BtnHelp.
                    switch (layer1Buttons.IndexOf(btnsList[1].BtnList[btnIndexList[1]]))
                    {
                        case 0:
                            BtnUserCenter();
                            break;
                        case 1:
                            BtnVip();
                            break;
                        case 2:
                            BtnHelp();
                            break;
                        case 3:
                            BtnCustomerService();
                            break;
                        default:
                            Debug.LogError("MenuMainPage_  NextPage_  layer: 1  btnIndex is wrong: " + btnIndexList[1]);
                            break;
                    }
                    break;
                default:
                    Debug.LogError("MenuMainPage_  NextPage_  curBtnLayer is wrong: " + curBtnLayer);
                    break;
            }
        }
    }

    /// <summary>
    /// 上一页 (Back) 
    /// </summary>
    public override void PrePage()
    {
        if (isNoviceGuide)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            if (isGettingCoupon) return;

            if (!canExcute) return;

            AudioTip.Open(AudioTip.Audio_Click_Normal);

            // Back asks whether to quit. Confirming clears all UI and quits; cancel does nothing.
            MenuPopupBox.OpenIt("是否退出应用？", 11, () =>
            {
                GameManager.UIMgr.ClearAll();
                AudioTip.Open(AudioTip.Audio_Click_Normal);

                GlobalGameConfig.Ins.QuitGame();
            }, () =>
            {
            }, "确定", "取消", 3090);
        }
    }
    /// <summary>
    /// 向左按键事件
    /// </summary>
    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (isNoviceGuide)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            if (isGettingCoupon) return;

            if (!canExcute) return;

            // Each layer keeps its own index, so left and right move only within the current
            // layer.
            int curBtnIndex = btnIndexList[curBtnLayer];
            switch (curBtnLayer)
            {
                case 0:
                    // Index 2 starts layer 0's lower row (2–4), so left stops there as it does at
                    // 0.
                    if (curBtnIndex > 0 && curBtnIndex != 2)
                    {
                        Selected(0, curBtnIndex - 1);
                        AudioTip.Open(AudioTip.Audio_Click_Normal);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed);
                    }
                    break;
                case 1:
                    // Bounds follow layer 1's current list, after InitBtnState's removals.
                    if (curBtnIndex > 0)
                    {
                        Selected(curBtnLayer, curBtnIndex - 1);
                        AudioTip.Open(AudioTip.Audio_Click_Normal);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed);
                    }
                    break;
                default:
                    Debug.LogError("MenuMainPage_  Ins_LeftBtnEvent_  curBtnLayer is wrong: " + curBtnLayer);
                    break;
            }
        }
    }

    /// <summary>
    /// 向右按键事件
    /// </summary>
    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (isNoviceGuide)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            if (isGettingCoupon) return;

            if (!canExcute) return;

            int curBtnIndex = btnIndexList[curBtnLayer];
            switch (curBtnLayer)
            {
                case 0:
                    // Index 1 ends layer 0's upper row (0–1), so right stops there as well as at
                    // the last button.
                    if (curBtnIndex < btnsList[0].BtnList.Count - 1 && curBtnIndex != 1)
                    {
                        Selected(0, curBtnIndex + 1);
                        AudioTip.Open(AudioTip.Audio_Click_Normal);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed);
                    }
                    break;
                case 1:
                    if (curBtnIndex < btnsList[1].BtnList.Count - 1)
                    {
                        Selected(curBtnLayer, curBtnIndex + 1);
                        AudioTip.Open(AudioTip.Audio_Click_Normal);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed);
                    }
                    break;
                default:
                    Debug.LogError("MenuMainPage_  Ins_RightBtnEvent_  curBtnLayer is wrong: " + curBtnLayer);
                    break;
            }
        }
    }

    /// <summary>
    /// 向上按键事件
    /// </summary>
    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (isNoviceGuide)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            if (isGettingCoupon) return;

            if (!canExcute) return;

            switch (curBtnLayer)
            {
                case 0:
                    // From layer 0's upper row, up goes to layer 1 at its remembered index. From
                    // the lower row it goes to the button above; for button 3 that button depends
                    // on the Huawei platform.
                    switch (btnIndexList[0])
                    {
                        case 0:
                        case 1:
                            Selected(1, btnIndexList[1]);
                            break;
                        case 2:
                            Selected(0, 0);
                            break;
                        case 3:
                            if (GlobalGameConfig.Ins.PlatformMode == PlatformType.huawei)
                            {
                                Selected(0, 1);
                            }
                            else
                            {
                                Selected(0, 0);
                            }
                            break;
                        case 4:
                            Selected(0, 1);
                            break;
                    }
                    // The normal click plays for every layer 0 index, including any without a case
                    // above.
                    AudioTip.Open(AudioTip.Audio_Click_Normal);
                    break;
                case 1:
                    // Up from the top row opens the AR mode where it is on.
                    if (GlobalGameConfig.Ins.IsOpenArMode)
                    {
                        BtnAR();
                    }
                    else
                    {
                        // Without AR mode, up from layer 1 only plays the failure sound.
                        AudioTip.Open(AudioTip.Audio_Click_Failed);
                    }
                    break;
                default:
                    Debug.LogError("MenuMainPage_  Ins_UpBtnEvent_  curBtnLayer is wrong: " + curBtnLayer);
                    break;
            }
        }
    }

    /// <summary>
    /// 向下按键事件
    /// </summary>
    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (isNoviceGuide)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            if (isGettingCoupon) return;

            if (!canExcute) return;

            switch (curBtnLayer)
            {
                case 0:
                    // Down works only from buttons 0 and 1; the lower row (2–4) is the bottom edge
                    // and plays the failure sound.
                    switch (btnIndexList[0])
                    {
                        case 0:
                            Selected(0, 2);
                            AudioTip.Open(AudioTip.Audio_Click_Normal);
                            break;
                        case 1:
                            // On Huawei, button 3 sits below button 1, elsewhere button 4 does;
                            // the Up handler mirrors this for button 3.
                            if (GlobalGameConfig.Ins.PlatformMode == PlatformType.huawei)
                            {
                                Selected(0, 3);
                            }
                            else
                            {
                                Selected(0, 4);
                            }
                            AudioTip.Open(AudioTip.Audio_Click_Normal);
                            break;
                        default:
                            AudioTip.Open(AudioTip.Audio_Click_Failed);
                            break;
                    }
                    break;
                case 1:
                    // Down from layer 1 returns to the layer 0 button last selected there.
                    Selected(0, btnIndexList[0]);
                    AudioTip.Open(AudioTip.Audio_Click_Normal);
                    break;
                default:
                    Debug.LogError("MenuMainPage_  Ins_UpBtnEvent_  curBtnLayer is wrong: " + curBtnLayer);
                    break;
            }
        }
    }
    #endregion
}
