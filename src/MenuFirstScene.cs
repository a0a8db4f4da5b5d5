/*
 * Runs the login menu, which is driven by a directional remote over two layers of buttons: layer 0
 * holds settings, start, guest and protocol at indices 0 to 3, and layer 1 is the settings
 * drop-down. The focus state is focusLayer plus one remembered index per layer in curBtnIndexList,
 * and SelectBtn is the only method that moves it. The arrow handlers and NextPage read that state,
 * and NextPage dispatches to the same Btn methods that InitBtnState wires to clicks. Start and
 * guest are blocked until the protocol is accepted, which CheckTreaty reads from config and
 * HasReadProtocol sets during the session.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using My_Umeng;
using UnityEngine;
using UnityEngine.SceneManagement;

// Token: 0x020002AE RID: 686
public class MenuFirstScene : BaseUI
{
	// Token: 0x06001042 RID: 4162 RVA: 0x00083E5C File Offset: 0x0008205C
	public void HaiFenKanZheEr()
	{
		this.firstui.SetActive(false);
		this.mHaiFen.SetActive(true);
	}

	// Token: 0x06001046 RID: 4166 RVA: 0x00083EA5 File Offset: 0x000820A5
	public override void Close()
	{
		// Runs after base.Close so that assets the closed page stopped referencing can be
		// unloaded.
		base.Close();
		Resources.UnloadUnusedAssets();
	}

	// Token: 0x06001047 RID: 4167 RVA: 0x00083EB4 File Offset: 0x000820B4
	public override void Init()
	{
		MyUmeng.Instance.StartPagePoint("登录页面", base.GetType().ToString());
		base.SetPageInfo("登录页面", "热更之后", "热更之后自动跳转");
		// Shader.Find looks the shader up by name at runtime, so it returns null if the shader is
		// not included in the build.
		this.hfWater.material.shader = Shader.Find("Shader Forge/LHF_Water");
		this.FirstClearAccount();
        AudioBg.Inst.PlayMusic("loginBGM", true);
		// Invoke finds FirstuiRun by its name string, so renaming that method silently stops the
		// panel from appearing 0.2 seconds after Init.
		base.Invoke("FirstuiRun", 0.2f);
		IMICustom.Ins.InitDanceLogic(3, 2);
		// InitBtnState must run before any SelectBtn call because it creates curBtnIndexList. It
		// runs before CheckTreaty, so its first selection is made before unFirst is refreshed from
		// config.
		this.InitBtnState();
        CheckTreaty();
	}

    public void CheckTreaty()
    {
        // Both hint objects are reset and the treaty panel is shown first. The panel is hidden
        // again, with unFirst set, only when config says the protocol was already read.
        hasReadGo.SetActive(false);
        readTipGo.SetActive(false);
        m_objTreaty.SetActive(true);
        unFirst = false;
        if (GlobalGameConfig.Ins.HasReadProtocol)
        {
            m_objTreaty.SetActive(false);
            unFirst = true;
        }
    }

    private bool IsFirstReadProtocol()
    {
        // This is the gate used by BtnStartGame and BtnGuestMode. When the protocol is not
        // accepted, it shows the tip, moves focus to the last layer-0 button and returns true so
        // the caller stops. With four buttons, Count - 1 is 3, the protocol button. That is still
        // true when guest is hidden, because hiding does not remove it from the list.
        if (!unFirst)
        {
            readTipGo.SetActive(true);
            SelectBtn(0, (btnList[0].BtnList.Count - 1));
            return true;
        }
        return false;
    }

    public void HasReadProtocol()
    {
        // Marks the protocol as accepted in this session. allowSelectProtocol keeps index 3
        // selectable through SelectBtn's guard, and focus moves to the start button at index 1.
        unFirst = true;
        readTipGo.SetActive(false);
        hasReadGo.SetActive(true);
        allowSelectProtocol = true;
        SelectBtn(0, 1);
    }

    // Token: 0x06001048 RID: 4168 RVA: 0x00083F64 File Offset: 0x00082164
    private void InitBtnState()
	{
		// The indices wired here must match the cases in NextPage, so reordering buttons means
		// changing both places.
		this.btnList[0].BtnList[0].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnSetting)));
		this.btnList[0].BtnList[1].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnStartGame)));
		this.btnList[0].BtnList[2].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnGuestMode)));
		this.btnList[0].BtnList[3].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnUserProtocol)));
		this.btnList[1].BtnList[1].GetComponent<UIEventTrigger>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.BtnReLogin)));
		this.isShowSettings = false;
		// Holds one remembered index per layer: layer 0 starts at DefaultBtnIndex (1) and layer 1
		// starts at 0. SelectBtn indexes this list by layer, so it needs an entry for every layer
		// in btnList.
		this.curBtnIndexList = new List<int>
		{
			this.DefaultBtnIndex,
			0
		};
		// Stored login info counts only when both token keys exist.
		this.hasLoginInfo = (PlayerPrefs.HasKey("tokenAccess") && PlayerPrefs.HasKey("tokenRefresh"));
		// With stored tokens, or with guest disabled, the single-button layout is used: start is
		// relabelled and moved down, and guest is hidden. The left and right handlers then always
		// refuse.
		if (this.hasLoginInfo || !GlobalGameConfig.Ins.IsOpenGuest)
		{
			this.enterBtnLabel.text = "登录";
			this.btnList[0].BtnList[1].transform.localPosition = new Vector3(0f, -368f);
			this.btnList[0].BtnList[2].gameObject.SetActive(false);
		}
		// focusLayer starts at 0 and curBtnIndexList[0] already equals DefaultBtnIndex, so the
		// deselect inside SelectBtn hits the same button that is then selected.
		this.SelectBtn(0, this.DefaultBtnIndex);
	}

	// Token: 0x06001049 RID: 4169 RVA: 0x000840D8 File Offset: 0x000822D8
	private void FirstClearAccount()
	{
		// The flag is written first, so this account reset runs once per PlayerPrefs store.
		if (!PlayerPrefs.HasKey("FirstClearAccount"))
		{
			PlayerPrefs.SetInt("FirstClearAccount", 1);
			if (PlayerPrefs.HasKey("playerName"))
			{
				PlayerPrefs.DeleteKey("playerName");
			}
			if (PlayerPrefs.HasKey("PlayerIdKey"))
			{
				PlayerPrefs.DeleteKey("PlayerIdKey");
			}
			// Saves the deletions before Logout is called.
			PlayerPrefs.Save();
			LibImiUnityUser.Instance.Logout();
		}
	}

	// Token: 0x0600104A RID: 4170 RVA: 0x00084147 File Offset: 0x00082347
	public void ChangeAccount()
	{
		LoginUI.Ins.ChangeAccount();
		this.Lb_Account.text = " ";
	}

	// Token: 0x0600104B RID: 4171 RVA: 0x00084160 File Offset: 0x00082360
	private void SelectBtn(int layer, int index)
	{
        // When the protocol was accepted through config (unFirst) but not in this session
        // (allowSelectProtocol is false), index 3 of layer 0 is refused silently and focus does
        // not move.
        if(unFirst && !allowSelectProtocol && layer == 0 && index == 3)
        {
            return;
        }
		// Out-of-range input only logs an error and leaves the current selection as it was.
		if (layer < this.btnList.Count && layer >= 0)
		{
			if (index >= 0 && index < this.btnList[layer].BtnList.Count)
			{
				// Deselects the old button before focusLayer changes, reading the old layer's
				// remembered index.
				this.btnList[this.focusLayer].BtnList[this.curBtnIndexList[this.focusLayer]].Select(false);
				this.focusLayer = layer;
				// Remembering the index per layer lets a return to that layer restore its last
				// button.
				this.curBtnIndexList[layer] = index;
				this.btnList[layer].BtnList[index].Select(true);
			}
			else
			{
				Debug.LogError("MenuFirstScene__  SelectBtn_  the btn index is wrong !    layer: " + layer + "   index:  " + index);
			}
		}
		else
		{
			Debug.LogError("MenuFirstScene__  SelectBtn_  the btn layer is wrong !    layer: " + layer + "   index:  " + index);
		}
	}

	// Token: 0x0600104C RID: 4172 RVA: 0x0008422D File Offset: 0x0008242D
	private void ExitGamePopup()
	{
		// The confirm callback clears all UI, plays a click and quits; the cancel callback does
		// nothing.
		MenuPopupBox.OpenIt(Localization.Get("Tip_IfExit"), 11, delegate
		{
			GameManager.UIMgr.ClearAll();
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			GlobalGameConfig.Ins.QuitGame();
		}, delegate
		{
		}, "确定", "取消", 3090);
	}

	// Token: 0x0600104D RID: 4173 RVA: 0x00084264 File Offset: 0x00082464
	protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
	{
		// Left and right only move between start and guest when the two buttons sit side by side;
		// in the single-button layout they always play the failure sound.
		if (this.hasLoginInfo || !GlobalGameConfig.Ins.IsOpenGuest)
		{
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
			return;
		}
		// Moving from guest (2) to start (1) records curLoginBtnIndex 0, so Up from protocol or
		// Down from settings comes back to start.
		if (this.focusLayer == 0 && this.curBtnIndexList[0] == 2)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			this.SelectBtn(0, 1);
			this.curLoginBtnIndex = 0;
			return;
		}
		AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
	}

	// Token: 0x0600104E RID: 4174 RVA: 0x000842E4 File Offset: 0x000824E4
	protected override void Ins_RightBtnEvent(object sender, EventArgs e)
	{
		if (this.hasLoginInfo || !GlobalGameConfig.Ins.IsOpenGuest)
		{
			AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
			return;
		}
		// Moving from start (1) to guest (2) records curLoginBtnIndex 1.
		if (this.focusLayer == 0 && this.curBtnIndexList[0] == 1)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			this.SelectBtn(0, 2);
			this.curLoginBtnIndex = 1;
			return;
		}
		AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
	}

	// Token: 0x0600104F RID: 4175 RVA: 0x00084364 File Offset: 0x00082564
	protected override void Ins_UpBtnEvent(object sender, EventArgs e)
	{
		if (!base.canExcute)
		{
			return;
		}
		// At index 0 there is nothing above, so only the failure sound plays.
		if (this.curBtnIndexList[this.focusLayer] > 0)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			if (this.focusLayer == 0)
			{
				// Layer 0 is not a plain column: settings is on top, start and guest sit side by
				// side in the middle, and protocol is below them.
				switch (this.curBtnIndexList[this.focusLayer])
				{
				case 1:
				case 2:
					// Without isOpenSettingBtn the click sound still plays, but focus stays on
					// start or guest.
					if (this.isOpenSettingBtn)
					{
						this.SelectBtn(0, 0);
						return;
					}
					break;
				case 3:
					// Moves from protocol back to the remembered member of the pair; for example,
					// curLoginBtnIndex 1 gives 1 + 1 = 2, which is guest.
					this.SelectBtn(0, 1 + this.curLoginBtnIndex);
					break;
				default:
					this.SelectBtn(0, this.curBtnIndexList[this.focusLayer] - 1);
					break;
				}
				return;
			}
			this.SelectBtn(this.focusLayer, this.curBtnIndexList[this.focusLayer] - 1);
			return;
		}
		AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
	}

	// Token: 0x06001050 RID: 4176 RVA: 0x00084478 File Offset: 0x00082678
	protected override void Ins_DownBtnEvent(object sender, EventArgs e)
	{
		if (!base.canExcute)
		{
			return;
		}
		// Bottom boundary: with four layer-0 buttons, Down from index 3 fails.
		if (this.curBtnIndexList[this.focusLayer] < this.btnList[this.focusLayer].BtnList.Count - 1)
		{
			if (this.focusLayer == 0)
			{
				switch (this.curBtnIndexList[this.focusLayer])
				{
				case 0:
					AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
					// Moves from settings down to whichever of start or guest was last chosen.
					this.SelectBtn(0, 1 + this.curLoginBtnIndex);
					return;
				case 1:
				case 2:
                    // Protocol can be reached while the protocol is still unaccepted, or after it
                    // was accepted in this session; otherwise Down is refused.
                    if(!unFirst || allowSelectProtocol)
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                        SelectBtn(0, 3);
                    }
                    else
                    {
                        AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                    }
					return;
				default:
					AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
					this.SelectBtn(0, this.curBtnIndexList[this.focusLayer] - 1);
					return;
				}
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
				// Other layers are plain columns, so Down steps to the next index.
				this.SelectBtn(this.focusLayer, this.curBtnIndexList[this.focusLayer] + 1);
				return;
			}
		}
		AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
	}

	// Token: 0x06001052 RID: 4178 RVA: 0x00084598 File Offset: 0x00082798
	public override void PrePage()
	{
		// Back only acts while not logged in. On layer 0 it offers to exit; on layer 1 it calls
		// BtnSetting, which collapses the open drop-down and returns focus to layer 0.
		if (!LoginUI.Ins.IsLogined)
		{
			int num = this.focusLayer;
			if (num == 0)
			{
				this.ExitGamePopup();
				return;
			}
			if (num != 1)
			{
				Debug.LogError("MenuFirstScene__  PrePage_ the focusLayer is wrong : " + this.focusLayer);
				return;
			}
			this.BtnSetting();
		}
	}

	// Token: 0x06001053 RID: 4179 RVA: 0x000845E5 File Offset: 0x000827E5
	public override void NextPage()
	{
		if (!base.canExcute)
		{
			return;
		}
		// The click sound plays before dispatch, and the cases mirror the click wiring in
		// InitBtnState.
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		switch (this.focusLayer)
		{
		case 0:
			switch (this.curBtnIndexList[0])
			{
			case 0:
				this.BtnSetting();
				return;
			case 1:
				this.BtnStartGame();
				return;
			case 2:
				this.BtnGuestMode();
				return;
			case 3:
				this.BtnUserProtocol();
				return;
			default:
				Debug.LogError("MenuFirstScene__  NextPage_  focusLayer:0   the btn index is wrong: " + this.curBtnIndexList[0]);
				return;
			}
		case 1:
			switch (this.curBtnIndexList[1])
			{
			case 0:
				this.BtnSetting();
				return;
			case 1:
				this.BtnReLogin();
				return;
			default:
				Debug.LogError("MenuFirstScene__  NextPage_  focusLayer:1   the btn index is wrong: " + this.curBtnIndexList[1]);
				return;
			}
		default:
			Debug.LogError("MenuFirstScene__  PrePage_ the focusLayer is wrong : " + this.focusLayer);
			return;
		}
	}

	// Token: 0x06001054 RID: 4180 RVA: 0x00002229 File Offset: 0x00000429
	private void BtnReChooseDeive()
	{
	}

	// Token: 0x06001055 RID: 4181 RVA: 0x00084722 File Offset: 0x00082922
	private void BtnReLogin()
	{
		// Switches account only inside the callback passed to the connectivity check.
		GameManager.Ins.CheckInternet(delegate
		{
			this.ChangeAccount();
		});
	}

	// Token: 0x06001056 RID: 4182 RVA: 0x00084733 File Offset: 0x00082933
	private void BtnUserProtocol()
	{
		MenuUserProtocol.OpenIt(null);
	}

	// Token: 0x06001057 RID: 4183 RVA: 0x0008473B File Offset: 0x0008293B
	private void BtnGuestMode()
	{
        if (IsFirstReadProtocol())
        {
            return;
        }
        // Stores the login mode and saves it before leaving the scene.
        PlayerPrefs.SetInt("LastLoginModeKey", 2);
		PlayerPrefs.Save();
        GameManager.Ins.CurLoginMode = LoginMode.Guest; 
		// Closes this page before loading, and loads by the enum member's name, so that name must
		// match a scene in the build.
		GameManager.UIMgr.Close<MenuFirstScene>(true);
		SceneManager.LoadScene(GameManager.SceneID.S_InMenu.ToString());
	}

	// Token: 0x06001058 RID: 4184 RVA: 0x000023ED File Offset: 0x000005ED
	public void ShowLogin(bool state)
	{
	}

	// Token: 0x06001059 RID: 4185 RVA: 0x00084776 File Offset: 0x00082976
	private void BtnStartGame()
	{
        if (IsFirstReadProtocol())
        {
            return;
        }
        ShowLogin(true);
		GameManager.Ins.CurLoginMode = LoginMode.WeiXin;
		GameManager.Ins.CheckInternet(delegate
		{
			// The HTTP endpoint is chosen only inside the connectivity callback; any server mode
			// other than test or debug uses the public one.
			switch (GlobalGameConfig.Ins.ServerMode)
			{
			case ServerModeEnum.SERVER_TEST:
				DanceNetwork.httpApi = DanceNetwork.PriviteHttp;
				break;
			case ServerModeEnum.SERVER_DEBUG:
				DanceNetwork.httpApi = DanceNetwork.DebugHttp;
				break;
			default:
				DanceNetwork.httpApi = DanceNetwork.PublicHttp;
				break;
			}
			// Skips the login request when already logged in, so it is not sent twice.
			if (!LoginUI.Ins.IsLogined)
			{
				LoginUI.Ins.LoginGame(RequestLoginType.Normal);
			}
		});
	}

	// Token: 0x0600105A RID: 4186 RVA: 0x000847A8 File Offset: 0x000829A8
	private void BtnSetting()
	{
		// Collapsing puts focus back on the settings button, rotates the icon back to zero, slides
		// the grid to y 215 and disables the settings colliders at once.
		if (this.isShowSettings)
		{
			this.SelectBtn(0, 0);
			this.isShowSettings = false;
			// Kills any running tween before starting the next one on the same transform.
			// Kill(false) stops it where it is and does not jump to its end.
			if (this.settingTw != null && this.settingTw.IsPlaying())
			{
				this.settingTw.Kill(false);
			}
			this.settingTw = this.settingIcon.DOLocalRotate(Vector3.zero, 0.6f, RotateMode.Fast).SetEase(Ease.InSine).Play<Tweener>();
			if (this.gridTw != null && this.gridTw.IsPlaying())
			{
				this.gridTw.Kill(false);
			}
			this.gridTw = this.settingGrid.DOLocalMoveY(215f, 0.6f, false).SetEase(Ease.InSine).Play<Tweener>();
			using (List<BoxCollider>.Enumerator enumerator = this.settingBtnsColliderList.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					BoxCollider boxCollider = enumerator.Current;
					boxCollider.enabled = false;
				}
				// This return ends the method after a collapse, so the expand code below runs only
				// when the panel was hidden.
				return;
			}
		}
		// Expanding focuses layer 1, index 0, rotates the icon to -90 on z and slides the grid to
		// y 107.
		this.SelectBtn(1, 0);
		this.isShowSettings = true;
		if (this.settingTw != null && this.settingTw.IsPlaying())
		{
			this.settingTw.Kill(false);
		}
		this.settingTw = this.settingIcon.DOLocalRotate(new Vector3(0f, 0f, -90f), 0.6f, RotateMode.Fast).SetEase(Ease.OutSine).Play<Tweener>();
		if (this.gridTw != null && this.gridTw.IsPlaying())
		{
			this.gridTw.Kill(false);
		}
		this.gridTw = this.settingGrid.DOLocalMoveY(107f, 0.6f, false).SetEase(Ease.OutSine).Play<Tweener>();
		// Colliders come back only when the slide finishes. If a collapse kills this tween first,
		// Kill(false) does not fire onComplete, so they stay disabled.
		this.gridTw.onComplete = delegate()
		{
			using (List<BoxCollider>.Enumerator enumerator2 = this.settingBtnsColliderList.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					BoxCollider boxCollider2 = enumerator2.Current;
					boxCollider2.enabled = true;
				}
			}
		};
	}

	// Token: 0x0600105B RID: 4187 RVA: 0x000849AC File Offset: 0x00082BAC
	public void GoNext()
	{
		// The loading-bar flag is cleared before this page closes and the menu scene loads.
		GameManager.isShowLoadingBar = false;
		GameManager.UIMgr.Close<MenuFirstScene>(true);
		GameManager.LoadScene(GameManager.SceneID.S_InMenu);
	}
    // Token: 0x0600105C RID: 4188 RVA: 0x000023ED File Offset: 0x000005ED
    public void FirstuiRun()
	{
        // This is the target of the delayed Invoke call in Init.
        firstui.SetActive(true);
	}

	// Token: 0x0600105D RID: 4189 RVA: 0x000849D8 File Offset: 0x00082BD8
	public void ShowTip()
	{
		this.mTip.SetActive(true);
		if (PlayerPrefs.HasKey("playerName"))
		{
			this.Lb_Account.text = string.Empty;
			return;
		}
		this.Lb_Account.text = string.Empty;
	}

	// Token: 0x0600105E RID: 4190 RVA: 0x000023ED File Offset: 0x000005ED
	public void RepairEvent()
	{
	}

	// Token: 0x0600105F RID: 4191 RVA: 0x00084A0C File Offset: 0x00082C0C
	public void ClearGame()
	{
		// Tears down the persistent objects found by name, then loads the DownLoad scene.
		UpdateManagerInfo.Instance.DownloadType = 1;
		GameManager.UIMgr.ClearAll();
		GameObject ellerixUser = GameObject.Find("EllerixUser");
		if (ellerixUser != null)
		{
			UnityEngine.Object.Destroy(ellerixUser);
		}
		GameObject mgr = GameObject.Find("MGR");
		if (mgr != null)
		{
			UnityEngine.Object.Destroy(mgr);
		}
		GameObject telecontroller = GameObject.Find("Telecontroller");
		if (telecontroller != null)
		{
			UnityEngine.Object.Destroy(telecontroller);
		}
		// Asset bundles are unloaded through ResourceManager.Instance before its object is
		// destroyed below.
		ResourceManager.Instance.assetBundleLoader.UnloadAllAssetBundle();
		GameObject resourceManager = GameObject.Find("ResourceManager");
		if (resourceManager != null)
		{
			UnityEngine.Object.Destroy(resourceManager);
		}
		GameObject bgMusic = GameObject.Find("BGMusic");
		if (bgMusic != null)
		{
			UnityEngine.Object.Destroy(bgMusic);
		}
		// The object is deactivated at once. Destroy takes effect only at the end of the frame, so
		// the method still finishes after LoadScene.
		base.gameObject.SetActive(false);
		SceneManager.LoadScene("DownLoad");
		Debug.Log("准备进行修复！！！！！！！！！！！！！！！！");
		UnityEngine.Object.Destroy(this);
	}

    public UITexture loginBtnTexture;

    // Token: 0x040018D9 RID: 6361
    public GameObject firstui;

	// Token: 0x040018DA RID: 6362
	public GameObject mTip;

	// Token: 0x040018DB RID: 6363
	public GameObject mHaiFen;

	// Token: 0x040018DC RID: 6364
	public UILabel Lb_Account;

	// Token: 0x040018DD RID: 6365
	private int DefaultBtnIndex = 1;

	// Token: 0x040018DE RID: 6366
	public UILabel bugLabel;

	// Token: 0x040018DF RID: 6367
	public Renderer hfWater;

	// Token: 0x040018E0 RID: 6368
	public Transform settingIcon;

	// Token: 0x040018E1 RID: 6369
	public Transform settingGrid;

	// Token: 0x040018E2 RID: 6370
	public List<ItemBtnList> btnList;

	// Token: 0x040018E3 RID: 6371
	public List<BoxCollider> settingBtnsColliderList;

	// Token: 0x040018E4 RID: 6372
	private List<int> curBtnIndexList;

	// Token: 0x040018E5 RID: 6373
	private int focusLayer;

	// Token: 0x040018E6 RID: 6374
	private bool isShowSettings;

    // Token: 0x040018F0 RID: 6384
    public GameObject m_objTreaty;
    /// <summary>
    /// Set to the single login text when the guest button is hidden.
    /// </summary>
    public UILabel enterBtnLabel;

	// Token: 0x040018F4 RID: 6388
	private int curLoginBtnIndex;

    /// <summary>
    /// True once the protocol has been accepted, either from config in CheckTreaty or in this
    /// session through HasReadProtocol.
    /// </summary>
    private bool unFirst;

	// Token: 0x040018F6 RID: 6390
	private bool hasLoginInfo;

    /// <summary>
    /// Shown after HasReadProtocol; hidden again by CheckTreaty.
    /// </summary>
    public GameObject hasReadGo;
    /// <summary>
    /// Shown by IsFirstReadProtocol when start or guest is tried before the protocol is accepted.
    /// </summary>
    public GameObject readTipGo;
    /// <summary>
    /// Set only by HasReadProtocol; it lets protocol stay selectable when unFirst is already true.
    /// </summary>
    private bool allowSelectProtocol;
	// Token: 0x04001902 RID: 6402
	private bool isOpenSettingBtn;

	// Token: 0x04001903 RID: 6403
	private Tweener settingTw;

	// Token: 0x04001904 RID: 6404
	private Tweener gridTw;
}
