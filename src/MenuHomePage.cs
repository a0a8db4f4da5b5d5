/*
 * Home screen that shows one sub-panel at a time (main page, calorie, medal, dance library or
 * rhythm) and highlights the matching bottom button. The remote's up, down and right handlers each
 * return early unless isCurLayer holds. Up and down move curSelected by one within its bounds and
 * call select, which highlights homeBtn[curSelected] and swaps panels; right also calls
 * EnterRightMenu to step into that panel. curSelected, homeBtn and GameManager.UIMgr.awakeLayer
 * are the state these paths share. Separately, UpdateMedalIcon rebuilds the medal badge from
 * account data, and UpDateEventRed toggles red dots from the calorie task list.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MenuHomePage : BaseUI
{
    //UI背景左上角提示
    public UILabel Lb_Tip;
    //二维码图片链接
    public UITexture QRCode;

    //下部按钮
    public ItemHomeBtn mBtnMainMenu;
    public ItemHomeBtn mBtnCalorie;
    public ItemHomeBtn mBtnMedal;

    //头像及名称
    public UITexture headIcon;
    public GameObject headVip;
    public ScrollLabel headName;
    public GameObject m_Waiting;
    /// <summary>
    /// Each panel switch below calls Show or Hide on these panels, so the panel that is visible
    /// depends only on the last switch made.
    /// </summary>
    private MenuDanceChoose m_Music;
    private MenuCaloriePage m_Calorie;
    private MenuRhythmChoose m_Rhythm;

    //券按钮显示红点
    public GameObject m_EventRed;
    public GameObject m_EventRedSelect;
    public GameObject m_EventRedWait;



    private MenuMedalPage m_Medal;
    private MenuMainPage m_MenuMain;
    //下部按钮被选中的状态

    private List<ItemHomeBtn> homeBtn = new List<ItemHomeBtn>();

    /// <summary>
    /// Index of the highlighted button and its panel; it starts at 1, so SetSelected opens the
    /// calorie panel unless something changed it first.
    /// </summary>
    public int curSelected = 1;
    /// <summary>
    /// Upper bound for down moves: once curSelected equals this value, a further down press shakes
    /// the camera and does not advance.
    /// </summary>
    private int curSelectCount = 0;


    public void UpdateMedalIcon()
    {
        // With no medal resource, all three badge objects are hidden and no effects are touched.
        if (GameManager.Ins.AccountMgr.userData.resourceName == null)
        {
            m_texMedalMain.gameObject.SetActive(false);
            m_texMedalIcon.gameObject.SetActive(false);
            m_texMedalIconBack.gameObject.SetActive(false);
        }
        else
        {
            //背景图片设置
            if (GameManager.Ins.AccountMgr.userData.resourceName != null)
            {
                Debug.Log("设置头像！！！！！！！！！！！！！！！");

                // For example, "a,b" sets the icon sprite to a and its back sprite to b, and shows
                // all three objects; a value without a comma changes nothing here, including
                // visibility.
                string[] strdata = GameManager.Ins.AccountMgr.userData.resourceName.Split(',');
                if (strdata.Length > 1)
                {
                    m_texMedalMain.gameObject.SetActive(true);
                    m_texMedalIcon.gameObject.SetActive(true);
                    m_texMedalIconBack.gameObject.SetActive(true);

                    m_texMedalIcon.spriteName = strdata[0];
                    m_texMedalIconBack.spriteName = strdata[1];
                }
            }

            //清除特效
            if (m_objMedalEffectList == null)
            {
                m_objMedalEffectList = new List<GameObject>();
            }
            // Destroying the earlier effect instances before Clear keeps repeated calls from
            // stacking effects under m_texMedalMain.
            for (int i = 0; i < m_objMedalEffectList.Count; ++i)
            {
                if (m_objMedalEffectList[i] != null)
                {
                    Object.Destroy(m_objMedalEffectList[i]);
                    m_objMedalEffectList[i] = null;
                }
            }
            m_objMedalEffectList.Clear();
            //新建特效播放：
            if (GameManager.Ins.AccountMgr.userData.specialResource != null)
            {
                // Only the text before the first colon is used, and only when a colon exists:
                // "e1,e2:x" loads the effect assets e1 and e2 and instantiates each as a child of
                // m_texMedalMain; a name that fails to load is logged and skipped.
                string[] speData = GameManager.Ins.AccountMgr.userData.specialResource.Split(':');
                if (speData.Length > 1)
                {
                    string[] efData = speData[0].Split(',');
                    for (int i = 0; i < efData.Length; ++i)
                    {
                        Debug.Log(efData[i]);
                        GameObject obj = GameAssetMgr.LoadAsset<GameObject>(EAssetType.Effect, efData[i]);

                        if (obj == null)
                        {
                            Debug.LogError("勋章特效数据有问题！！！！！！");
                            continue;
                        }
                        m_objMedalEffectList.Add(GameObject.Instantiate(obj,m_texMedalMain.transform));
                    }
                }
            }
        }

    }

    public GameObject m_texMedalMain;
    public UISprite m_texMedalIcon;            //按钮图标
    public UISprite m_texMedalIconBack;            //按钮图标
    public List<GameObject> m_objMedalEffectList;


    //临时填充
    public override void Init()
    {
    }

    /// <summary>
    /// Downloads the image at userData.icon with WWW and assigns it to headIcon once the download
    /// has finished.
    /// </summary>
    IEnumerator SetWXIcon()
    {
        WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon);
        yield return www;
        headIcon.mainTexture = www.texture;
    }

    /// <summary>
    /// Index 0 opens the dance library panel. Index 1 goes to SelectDanceLibrary, which for 1 only
    /// highlights button 0. Index 2 selects the calorie button in its entered state and steps into
    /// that panel.
    /// </summary>
    public void OpenMenuByIndex(int index)
    {
        switch (index)
        {
            case 0:
                SelectDanceLibrary(0);
                break;
            case 1:
                SelectDanceLibrary(1);
                break;
            case 2:
                select(1, true);
                EnterRightMenu(1);
                break;
        }
    }

    /// <summary>
    /// Each valid index sets awakeLayer to 0 and plays the click sound; 1 also calls the calorie
    /// panel's TitleSelected, and 2 calls the medal panel's SelectUpGradeBtn. Any other index logs
    /// an error, shakes the main camera left and right, and plays the failure sound.
    /// </summary>
    private void EnterRightMenu(int index)
    {
        switch (index)
        {
            case 0:
                GameManager.UIMgr.awakeLayer = 0;
                 AudioTip.Open(AudioTip.Audio_Click_Normal);
                break;
            case 1:
                GameManager.UIMgr.awakeLayer = 0;
                m_Calorie.TitleSelected();
                AudioTip.Open(AudioTip.Audio_Click_Normal);
                break;
            case 2:
                GameManager.UIMgr.awakeLayer = 0;
                m_Medal.SelectUpGradeBtn();
                AudioTip.Open(AudioTip.Audio_Click_Normal);
                break;
            default:
                Debug.LogError("???");
                CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.LeftRight);
                AudioTip.Open(AudioTip.Audio_Click_Failed);
                break;
        }
    }


    /// <summary>
    /// Hides the rhythm panel (the Classic variant hides the music panel instead) and shows the
    /// main panel before the waiting overlay is closed on the next frame.
    /// </summary>
    public void OpenMainMenuByRhythm()
    {
        m_Calorie.Hide();
        m_Medal.Hide();
        m_Rhythm.Hide();
        m_MenuMain.Show();
        StartCoroutine(DelayCloseWaiting());
    }

    public void OpenMainMenuByClassic(System.Action openAnnouncement)
    {
        m_Calorie.Hide();
        m_Medal.Hide();
        m_Music.Hide();

        m_MenuMain.Show();
        StartCoroutine(DelayCloseWaiting(openAnnouncement));
    }

    /// <summary>
    /// Waits one frame after the caller has shown the main panel, then closes MenuWaitingData; the
    /// optional callback runs only after the overlay is closed.
    /// </summary>
    private IEnumerator DelayCloseWaiting(System.Action openAnnouncement = null)
    {
        yield return null;
        MenuWaitingData.CloseIt();
        openAnnouncement?.Invoke();
    }

    /// <summary>
    /// 隐藏曲库界面
    /// </summary>
    /// <param name="index"></param>
    public void HideDanceLibrary(int index)
    {
        // Only indexes 0 and 1 hide a panel; any other value does nothing.
        switch (index)
        {
            case 0:
                m_Music.Hide();
                break;
            case 1:
                m_Rhythm.Hide();
                break;
        }
    }

    //选出默认菜单 index=1
    public void SetSelected()
    {
        StartCoroutine(delayChangeLayer());
    }

    /// <summary>
    /// Runs one frame after SetSelected: it reapplies the current selection, then sets awakeLayer
    /// to 1.
    /// </summary>
    private IEnumerator delayChangeLayer()
    {
        yield return null;
        select(curSelected);
        GameManager.UIMgr.awakeLayer = 1;
    }

    /// <summary>
    /// homeBtn[index] gets Selected when entering and SelectAt otherwise, and every other button is
    /// unselected; the switch then shows the panel for the index.
    /// </summary>
    private void select(int index, bool isEnter = false)
    {
        curSelected = index;
        for (int i = 0; i < homeBtn.Count; ++i)
        {
            if (i == index)
            {
                if (isEnter)
                {
                    homeBtn[i].Selected();
                }
                else
                {
                    homeBtn[i].SelectAt();
                }
            }
            else
            {
                homeBtn[i].UnSelect();
            }
        }


        // Index 10 hides both library panels and shows m_Waiting; 0 shows the main panel, 1 the
        // calorie panel and 2 the medal panel; any other index falls back to the calorie panel and
        // logs an error. Each analytics event is sent only when its panel was not already active,
        // so reselecting the same entry does not send it again.
        switch (index)//更换菜单状态，舞库，节奏，视屏
        {
            case 10:
                m_Music.Hide();
                m_Rhythm.Hide();
                m_Waiting.SetActive(true);
                break;
            case 0:
                if (!m_MenuMain.gameObject.activeSelf)
                {
                    At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiMain");
                }
                m_Calorie.Hide();
                m_Medal.Hide();
                // Leaving the medal panel also clears its level-up effect; case 2 shows the medal
                // panel without clearing it.
                m_Medal.ClearEffectLvUp();
                m_MenuMain.Show();
                m_Music.Hide();
                m_Rhythm.Hide();
                m_Waiting.SetActive(false);

                break;
            case 1:
                if (!m_Calorie.gameObject.activeSelf)
                {
                    At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiKcal");
                }

                m_Music.Hide();
                m_Rhythm.Hide();
                m_Medal.Hide();
                m_Medal.ClearEffectLvUp();
                m_MenuMain.Hide();
                m_Calorie.Show();
                break;
            case 2:
                if (!m_Medal.gameObject.activeSelf)
                {
                    At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiMedal");
                }
                m_Music.Hide();
                m_Rhythm.Hide();
                m_Calorie.Hide();
                m_MenuMain.Hide();
                m_Medal.Show();

                break;
            default:
                m_Music.Hide();
                m_Rhythm.Hide();
                m_Medal.Hide();
                m_Medal.ClearEffectLvUp();
                m_MenuMain.Hide();
                m_Calorie.Show();
                UnityEngine.Debug.LogError("???");
                break;
        }
    }
    //专门处理曲库界面选择的方法
    /// <summary>
    /// 舞曲界面
    /// </summary>
    /// <param name="index">进入选项【 0 进舞曲界面】 </param>
    public void SelectDanceLibrary(int index)
    {
        // Button 0 is highlighted whatever the index is.
        for (int i = 0; i < homeBtn.Count; ++i)
        {
            if (i == 0)
            {
                homeBtn[i].Selected();
            }
            else
            {
                homeBtn[i].UnSelect();
            }
        }


        switch (index)//更换菜单状态，舞曲，节奏
        {
            case 0:
                if (!m_Music.gameObject.activeSelf)
                {
                    At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiDance");
                }
                m_Rhythm.Hide();
                m_Calorie.Hide();
                m_Medal.Hide();
                m_MenuMain.Hide();
                m_Music.Show();
                m_Waiting.SetActive(false);
                // awakeLayer 0 plus m_Music.Selected moves the focus into the music panel right
                // away.
                GameManager.UIMgr.awakeLayer = 0;
                m_Music.Selected();
                AudioTip.Open(AudioTip.Audio_Click_Normal);
                break;
            case 1:
                // Index 1 gets only the highlight above; no panel changes.
                break;
        }
    }

    /// <summary>
    /// 对上部down按钮进行回调
    /// </summary>
    public override void NextPage()
    {
        if (isCurLayer == false)
        {
            return;
        }
        // When this layer is current, the down-page input has no action here and only plays the
        // failure sound.
        AudioTip.Open(AudioTip.Audio_Click_Failed);
    }
    /// <summary>
    /// 对上部up按钮进行回调
    /// </summary>
    public override void PrePage()
    {
        if (isCurLayer == false)
        {
            return;
        }

        // All three highlights are cleared while the quit prompt is open; cancelling calls
        // select(curSelected), which restores both the highlight and the panel.
        mBtnMainMenu.UnSelect();
        mBtnCalorie.UnSelect();
        mBtnMedal.UnSelect();
        MenuPopupBox.OpenIt("是否退出应用？", 11, () =>
        {
            // Confirming clears every UI before quitting the application.
            GameManager.UIMgr.ClearAll();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
            ApplicationQuit.QuitGame();
            Debug.LogError("App Quit");
        }, () =>
        {
            Debug.LogError("App BACK");
            select(curSelected);
        });
    }


    protected override void Ins_DownBtnEvent(object sender, System.EventArgs e)
    {
        if (isCurLayer == false)
        {
            return;
        }
        Tip(string.Empty);
        // The tip is cleared first; at the bound, the index stays put and the camera shakes with
        // the failure sound.
        if (curSelected == curSelectCount)
        {
            CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown);
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        // For example, 0 with a bound of 2 becomes 1, while 2 stays 2.
        curSelected = curSelected == curSelectCount ? curSelectCount : ++curSelected;
        select(curSelected);
    }

    protected override void Ins_UpBtnEvent(object sender, System.EventArgs e)
    {
        if (isCurLayer == false)
        {
            return;
        }
        Tip(string.Empty);
        // Up stops at 0 with a shake and the failure sound; otherwise 2 becomes 1.
        if (curSelected == 0)
        {
            CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown);
            AudioTip.Open(AudioTip.Audio_Click_Failed);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        curSelected = curSelected == 0 ? 0 : --curSelected;
        select(curSelected);
    }

    protected override void Ins_RightBtnEvent(object sender, System.EventArgs e)
    {
        if (isCurLayer == false)
        {
            return;
        }
        Tip(string.Empty);
        // Entering marks the button Selected rather than SelectAt; EnterRightMenu then steps into
        // the panel for the same index.
        select(curSelected, true);//对右侧btn的响应
        EnterRightMenu(curSelected);
    }

    /// <summary>
    /// Highlights homeBtn[curSelected] with SelectAt when isEnter is true and with Selected
    /// otherwise, and unselects the rest; the panels are left as they are.
    /// </summary>
    private void ShowCurSelect(bool isEnter)
    {
        for (int i = 0; i < homeBtn.Count; ++i)
        {
            if (i == curSelected)
            {
                if (isEnter)
                {
                    homeBtn[i].SelectAt();
                }
                else
                {
                    homeBtn[i].Selected();
                }
            }
            else
            {
                homeBtn[i].UnSelect();
            }
        }
    }

    public void Tip(string info)
    {
        Lb_Tip.text = info;
    }

    private IEnumerator WaitToMedalPage()
    {
        yield return null;
    }
    public void ToDanceMusicPage()
    {
        GameManager.UIMgr.awakeLayer = 0;
        // curSelected is reset to 0 so that later up and down moves start from the first button.
        curSelected = 0;
        SelectDanceLibrary(0);
    }
    //处理券的图标红点显示
    public bool isOpenEventRed()
    {
        // Returns true as soon as any task's reachStatus parses to 1. A null list, a null TaskList
        // or null statuses yield false. A status that is not an integer string makes int.Parse
        // throw.
        if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList != null && GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList != null)
        {
            for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList.Count; i++)
            {
                if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].reachStatus != null && int.Parse(GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].reachStatus) == 1)//已完成，可领取
                {
                    return true;
                }
            }
        }
        return false;
    }
    public void UpDateEventRed()
    {
        // All three dots are hidden first and then shown together only when a task is ready, so
        // they always match.
        m_EventRed.SetActive(false);
        m_EventRedSelect.SetActive(false);
        m_EventRedWait.SetActive(false);
        if (isOpenEventRed())
        {
            m_EventRed.SetActive(true);
            m_EventRedSelect.SetActive(true);
            m_EventRedWait.SetActive(true);
        }
    }

    public GameObject m_CalRed;
    public GameObject m_CalRedSelect;
    public GameObject m_CalRedWait;
    public GameObject m_LoadBack;
    public UILabel headID;
}
