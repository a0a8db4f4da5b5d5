using System;
using System.Collections;
using At.Networking;
using My_Umeng;
using UnityEngine;

// Token: 0x020002B0 RID: 688
public class MenuIdentifyingPlayer : BaseUI
{
	// Token: 0x0600106B RID: 4203 RVA: 0x00084BE4 File Offset: 0x00082DE4
	public override void Init()
	{
		// Throws if the child path ui/LbKbs is absent, since Find returns null.
		this.LbKbs = base.transform.Find("ui/LbKbs").GetComponent<UILabel>();
        AudioBg.Inst.PlayMusic();
        this.m_songItem.Set(GameManager.m_DanceSelect);
		// Must run before InitDanceLogic, which takes the AreaNum computed here.
		this.GetConfigData();
		IMICustom.Ins.InitDanceLogic(3, this.AreaNum);
		IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
		this.m_dancer = ItemIdentifyDancer.OpenIt(GameManager.StaticDataMgr.CurBgConfig, base.gameObject);
		this.m_dancer.Init(GameManager.m_DanceSelect);
		IMIMainDepthTex.Open(true).ShowBackTip(true);
		this.m_BtnNext.gameObject.SetActive(true);
		this.m_BtnNext.eventTrigger.onClick.Add(new EventDelegate(new EventDelegate.Callback(this.EnterGame)));
		this.m_BtnNext.OnHoverOver();
		GameManager.UIMgr.awakeLayer = 0;
		BuryingPointMgr.BuryingPointMenu("UiEvent", "UiDReady");
		// With config off, the panel is hidden, Up/Down do nothing, and Left/Right give only the
		// failure sound.
		if (this.isOpenConfig)
		{
			this.danceConfig.SetBackMaskOnClick(new EventDelegate(new EventDelegate.Callback(this.SwitchConfigBtn)));
			this.danceConfig.SetSwitchOnClick(new EventDelegate(new EventDelegate.Callback(this.SwitchConfigBtn)));
		}
		else
		{
			this.danceConfig.gameObject.SetActive(false);
		}
		if (this.isOpenTeaching)
		{
			// Opening the tutorial can block input through CanEnter until it closes.
			this.ShowTeachingPage();
		}
        // Only songs from USB are watched for removal in Update.
        isUsbDance = GameManager.m_DanceSelect.IsUsb;
	}

	// Token: 0x0600106C RID: 4204 RVA: 0x00084D34 File Offset: 0x00082F34
	private void GetConfigData()
	{
		// AreaNum is the dancer count times the per-dancer area count for that number of dancers.
		// For example, 2 dancers with TwoPerAreas 3 give 6. Counts other than 2, 3 and 4 use
		// OnePerAreas.
		this.DancerNum = Convert.ToInt32(GameManager.m_DanceSelect.Dancers);
		switch (this.DancerNum)
		{
		case 2:
			this.AreaNum = this.DancerNum * Convert.ToInt32(GameStaticDataMgr.GetDanceGlobalConfig().TwoPerAreas);
			return;
		case 3:
			this.AreaNum = this.DancerNum * Convert.ToInt32(GameStaticDataMgr.GetDanceGlobalConfig().ThreePerAreas);
			return;
		case 4:
			this.AreaNum = this.DancerNum * Convert.ToInt32(GameStaticDataMgr.GetDanceGlobalConfig().FourPerAreas);
			return;
		default:
			this.AreaNum = this.DancerNum * Convert.ToInt32(GameStaticDataMgr.GetDanceGlobalConfig().OnePerAreas);
			return;
		}
	}

	// Token: 0x0600106D RID: 4205 RVA: 0x00084DE2 File Offset: 0x00082FE2
	private void ShowTeachingPage()
	{
		// Input is blocked only when OpenIt returns true; CanEnterDance is handed over to lift the
		// block when the tutorial ends.
		CanEnter = !MenuTeaching.OpenIt(new Action(CanEnterDance));
	}

    public void CanEnterDance()
    {
        StartCoroutine(SetCanEnter(true));
    }

    private IEnumerator SetCanEnter(bool flag)
    {
        // 关闭的延迟1帧，避免连续再次进来
        yield return null;
        CanEnter = flag;
    }

	// Token: 0x0600106E RID: 4206 RVA: 0x00084E0C File Offset: 0x0008300C
	public override void PrePage()
	{
		// After USB removal, only the popup's confirm may leave this screen.
		if (this.isUninstallUsb)
		{
			return;
		}
		if (this.CanEnter)
		{
			// Clears comparers and saves dance settings before returning to the menu, as the USB
			// popup's confirm also does.
			GameManager.ProcessMgr.comparers.Clear();
			this.danceConfig.SaveConfigs();
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			GameManager.LoadScene(GameManager.SceneID.S_InMenu);
		}
	}

	// Token: 0x0600106F RID: 4207 RVA: 0x00084E60 File Offset: 0x00083060
	public override void NextPage()
	{
		if (this.isUninstallUsb)
		{
			return;
		}
		if (this.CanEnter)
		{
			// curSelectItem 0 is the next button and 1 the settings panel; on the panel, confirm
			// applies the selected option.
			if (this.isOpenConfig)
			{
				if (this.curSelectItem == 0)
				{
					this.EnterGame();
					return;
				}
				this.danceConfig.Select(this.danceConfig.curSelectIndex);
				this.danceConfig.ConfigOnClick();
				return;
			}
			else
			{
				this.EnterGame();
			}
		}
	}

	// Token: 0x06001070 RID: 4208 RVA: 0x00084ED0 File Offset: 0x000830D0
	private void EnterGame()
	{
		if (this.isOpenConfig)
		{
			this.danceConfig.SaveConfigs();
		}
		else
		{
			// Without the settings panel, video quality is forced to Fast.
			GameManager.Ins.VideoQualityClassic = VideoQuality.Fast;
		}
		// The state change, sound and video reset come before this UI is torn down and MenuInGame
		// is added.
		GameManager.Ins.ChangeState(GameStatus.Playing);
        AudioTip.Open(AudioTip.Audio_Click_BRTW, 2f);
		AudioBg.Inst.StopMusic();
		GameManager.VideoMgr.Reset();
		IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
		// Unity defers Destroy to the end of the frame, so the rest of this method still runs.
		UnityEngine.Object.Destroy(GameManager.UIMgr.Get<MenuIdentifyingPlayer>());
		Resources.UnloadUnusedAssets();
		GameManager.UIMgr.Close<MenuIdentifyingPlayer>(true);
		GameManager.UIMgr.Add<MenuInGame>();
		GameManager.Ins.enterGameTimes += 1;
		UnityEngine.Object.Destroy(this);
	}

	// Token: 0x06001071 RID: 4209 RVA: 0x00084F6E File Offset: 0x0008316E
	private void SwitchConfigBtn()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		// Up and Down both call this to toggle focus between the next button and the panel.
		// CanSetConfig after the click decides where focus lands.
		this.danceConfig.BtnSwitchClick();
		if (this.danceConfig.CanSetConfig)
		{
			this.m_BtnNext.OnHoverOut();
			this.danceConfig.Select(this.danceConfig.curSelectIndex);
			this.curSelectItem = 1;
			return;
		}
		this.m_BtnNext.OnHoverOver();
		this.curSelectItem = 0;
	}

	// Token: 0x06001072 RID: 4210 RVA: 0x00084FB0 File Offset: 0x000831B0
	protected override void Ins_UpBtnEvent(object sender, EventArgs e)
	{
		if (this.isUninstallUsb)
		{
			return;
		}
		if (!this.CanEnter)
		{
			return;
		}
		if (this.isOpenConfig)
		{
			this.SwitchConfigBtn();
		}
	}

	// Token: 0x06001073 RID: 4211 RVA: 0x00084FCF File Offset: 0x000831CF
	protected override void Ins_DownBtnEvent(object sender, EventArgs e)
	{
		if (this.isUninstallUsb)
		{
			return;
		}
		if (!this.CanEnter)
		{
			return;
		}
		if (this.isOpenConfig)
		{
			this.SwitchConfigBtn();
		}
	}

	// Token: 0x06001074 RID: 4212 RVA: 0x00084FEE File Offset: 0x000831EE
	protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
	{
		if (this.isUninstallUsb)
		{
			return;
		}
		if (!this.CanEnter)
		{
			return;
		}
		if (this.isOpenConfig)
		{
			// Left/Right change a setting only while the panel has focus.
			if (this.curSelectItem == 1)
			{
				this.danceConfig.LeftButton();
				return;
			}
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
			return;
		}
		else
		{
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
		}
	}

	// Token: 0x06001075 RID: 4213 RVA: 0x0008502F File Offset: 0x0008322F
	protected override void Ins_RightBtnEvent(object sender, EventArgs e)
	{
		if (this.isUninstallUsb)
		{
			return;
		}
		if (!this.CanEnter)
		{
			return;
		}
		if (this.isOpenConfig)
		{
			if (this.curSelectItem == 1)
			{
				this.danceConfig.RightButton();
				return;
			}
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
			return;
		}
		else
		{
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
		}
	}
	#region usb状态检测
    private void Update()
    {
        CheckUsbUpdate();
    }

    /// <summary>
    /// 重新插拔操作
    /// </summary>
    private void CheckUsbUpdate()
    {
        // Checked every frame, and only when USB detection is on and the song is from USB.
        if (!GameManager.Ins.IsOpenUsbDetect)
        {
            return;
        }
        if (isUsbDance && !isUninstallUsb)
        {
            if (!ImiMediaView.Instance.UsbStateListener.IsMountedUsb)
            {
                // Set before the popup so it opens once and every input handler here stops.
                isUninstallUsb = true;
                // The popup has no back option; its confirm saves settings and returns to the
                // menu.
                MenuPopupBox.OpenItWithoutBack(Localization.Get("Tip_UninstallUsb"), 10, delegate
                {
                    GameManager.ProcessMgr.comparers.Clear();
                    this.danceConfig.SaveConfigs();
                    GameManager.LoadScene(GameManager.SceneID.S_InMenu);
                }, "确定", 3090);
            }
        }
    }
	#endregion
	// Token: 0x04001915 RID: 6421
	public ItemSongIdentify m_songItem;

	// Token: 0x04001916 RID: 6422
	[NonSerialized]
	public ItemIdentifyDancer m_dancer;

	// Token: 0x04001917 RID: 6423
	private UILabel LbKbs;

	// Token: 0x04001918 RID: 6424
	private int DancerNum;

	// Token: 0x04001919 RID: 6425
	private int AreaNum;

	// Token: 0x0400191A RID: 6426
	public BtnSelectCom m_BtnNext;

	// Token: 0x0400191B RID: 6427
	public ItemDanceConfig danceConfig;

	// Token: 0x0400191C RID: 6428
	public VixVideoPlayer videoPlayer;

	// Token: 0x0400191D RID: 6429
	private int curSelectItem;

	// Token: 0x0400191E RID: 6430
	// Off: quality and speed are chosen on the ready page (MenuVideoConfig) before the video is
	// picked; this page's own panel (ItemDanceConfig) keeps other indexes under the same quality key
	// and would put its own speed over the chosen one.
	[NonSerialized]
	public bool isOpenConfig = false;

	// Token: 0x0400191F RID: 6431
	[NonSerialized]
	public bool isOpenTeaching = true;

	// Token: 0x04001920 RID: 6432
	private bool CanEnter = true;

    /// <summary>
    /// 卸载过USB
    /// </summary>
    private bool isUninstallUsb = false;
    /// <summary>
    /// usb跳舞
    /// </summary>
    private bool isUsbDance = false;
}
