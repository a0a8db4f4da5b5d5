using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First screen of the dance scene: the chosen dance's details with its video quality and speed,
/// the players standing in front of the camera, and two buttons: settings (MenuVideoConfig, hidden
/// when neither quality nor speed may be set) and start. Start plays the dance when the device is
/// connected, otherwise MenuDetectConnect asks for it and closes this page itself.
/// </summary>
public class MenuReadyPage : BaseUI
{
    [SerializeField]
    private ItemReadyInfo readyInfo;

    private List<ItemBtnAttr> btnList;
    private int curSelectIndex;
    private bool isCloseConfig;

    public override void Init()
    {
        base.Init();
        // The scene's first screen takes the base layer; the settings and connect pages above it
        // give it back when they close.
        layer = 0;
        GameManager.UIMgr.awakeLayer = layer;
        // The menu stops the phone's skeleton; the dance scene starts it again, as the AR ready page does.
        GlobalGameConfig.IsCalculateSkeleton = true;

        bool isOpenQuality = GlobalGameConfig.Ins.Switch_QualityConfig && GlobalGameConfig.Ins.IsOpenQualityConfig;
        bool isOpenSpeed = GlobalGameConfig.Ins.Switch_SpeedConfig && GlobalGameConfig.Ins.IsOpenSpeedConfig;
        isCloseConfig = !isOpenQuality && !isOpenSpeed;

        int speedIndex = LoadConfig();
        readyInfo.InitInfo((int)GameManager.Ins.VideoQualityClassic, speedIndex, isCloseConfig);
        btnList = readyInfo.GetBtnList(isCloseConfig);
        for (int i = 0; i < btnList.Count; i++)
        {
            btnList[i].Select(false);
        }
        // Focus starts on the start button, the last one.
        curSelectIndex = btnList.Count - 1;
        SelectBtn(curSelectIndex);
    }

    /// <summary>
    /// Puts the settings saved by MenuVideoConfig into GameManager: the quality is shared by all
    /// dances, the speed is kept per dance. A quality that needs membership (ultra, HD) falls
    /// back to standard (Fast) when the player is no longer allowed it. Returns the speed index.
    /// </summary>
    private int LoadConfig()
    {
        if (PlayerPrefs.HasKey("QualityConfigClassic_"))
        {
            GameManager.Ins.VideoQualityClassic = (VideoQuality)PlayerPrefs.GetInt("QualityConfigClassic_");
        }
        bool isVip = GameManager.Ins.AccountMgr.userData.vipType != VipType.Level_0;
        VideoQuality quality = GameManager.Ins.VideoQualityClassic;
        if ((quality == VideoQuality.Best && !GameManager.Ins.QualityUltraPermission && !isVip)
            || (quality == VideoQuality.Normal && !GameManager.Ins.QualityHDPermission && !isVip))
        {
            GameManager.Ins.VideoQualityClassic = VideoQuality.Fast;
        }

        int speedIndex = PlayerPrefs.GetInt("SpeedFrontKey_" + GameManager.m_DanceSelect.Id, MenuVideoConfig.NormalSpeedIndex);
        if (speedIndex < 0 || speedIndex >= GameManager.ConfigSpeedLevel.Length)
        {
            speedIndex = Array.IndexOf(GameManager.ConfigSpeedLevel, 1f);
        }
        GameManager.Ins.VideoSpeedClassic = speedIndex >= 0 ? GameManager.ConfigSpeedLevel[speedIndex] : 1f;
        return speedIndex;
    }

    /// <summary>
    /// Shows the quality and the speed (an index into GameManager.ConfigSpeedLabel) that the
    /// settings page has just chosen.
    /// </summary>
    public void UpdateConfig(VideoQuality quality, int speedIndex)
    {
        readyInfo.danceDetail.SetConfig(quality, speedIndex);
    }

    private void SelectBtn(int index)
    {
        if (index >= 0 && index < btnList.Count)
        {
            btnList[curSelectIndex].Select(false);
            btnList[curSelectIndex = index].Select(true);
        }
    }

    private bool IsConfigBtn(int index)
    {
        return !isCloseConfig && index == 0;
    }

    #region 按钮
    public void BtnConfig()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        GameManager.UIMgr.Add<MenuVideoConfig>();
    }

    public void BtnStart()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        if (DeviceController.Instance.HasDeviceConnected())
        {
            GameManager.Ins.PlayDanceVideo();
            GameManager.UIMgr.Close<MenuReadyPage>(true);
        }
        else
        {
            // The connect page closes this page when the dance starts.
            GameManager.UIMgr.Add<MenuDetectConnect>();
        }
    }
    #endregion

    #region 按键
    public override void NextPage()
    {
        if (IsConfigBtn(curSelectIndex))
        {
            BtnConfig();
        }
        else
        {
            BtnStart();
        }
    }

    public override void PrePage()
    {
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        GameManager.ProcessMgr.comparers.Clear();
        GameManager.LoadScene(GameManager.SceneID.S_InMenu);
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (curSelectIndex > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex - 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (curSelectIndex < btnList.Count - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex + 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }
    #endregion
}
