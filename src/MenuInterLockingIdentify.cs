/*
 * Runs the setup screen shown before a song's dance starts. It shows the song's info and lets the
 * player cycle the difficulty, switch between one and two players, and switch between depth and
 * colour body images. Init reads the saved difficulty and mode, passes them to InterlockingMgr and
 * IMICustom, and shows the matching panels. Each frame, Update lights the area markers from the
 * tracked user ids. Direction-button events and hover callbacks move a highlight through Select,
 * and SwitchConfigBtn passes input to the ItemDanceConfig panel and back. StartDance saves the
 * choices, destroys this menu and adds the player menu for the chosen mode.
 */
using At.Networking;
using DG.Tweening;
using IMI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuInterLockingIdentify : BaseUI
{
	public ItemBtnCom m_BtnNext;

	public ItemBtnCom m_BtnDiff;

	public ItemBtnCom m_BtnRole;

	public ItemBtnCom m_BtnMode;

	public UITexture m_SongBaner;

	public ItemSongIdentify m_SongInfo;

	public UILabel lbDiffLock;

	/// <summary>
	/// SelectDiff sets this while the chosen difficulty is locked. It makes StartDance refuse, and
	/// Select(1) passes it inverted to the next button's highlight.
	/// </summary>
	private bool b_Locked;

	public GameObject enterLocked;

	public GameObject playerCountLocked;

	public ItemDanceConfig danceConfig;

	public List<StarCom> diffComs = new List<StarCom>();

	public GameObject p2_ModeIcon;

	/// <summary>
	/// 0 shows the depth renderers and 1 the colour renderers. StartDance copies it to
	/// InterlockingMgr.
	/// </summary>
	public int m_picType;

	/// <summary>
	/// In these four lists, slot 0 belongs to single mode, and slots 1 and 2 are the two areas of
	/// the two-player mode.
	/// </summary>
	public List<GameObject> m_AreaLights = new List<GameObject>();

	public List<ItemCartoonStatus> m_Heads = new List<ItemCartoonStatus>();

	public List<ImiDepthRenderer> m_Depths = new List<ImiDepthRenderer>();

	public List<ImiColorRenderer> m_Colors = new List<ImiColorRenderer>();

	public GameObject objSingle;

	public GameObject objDuos;

	/// <summary>
	/// When this is false, Update and ChangeRole do nothing, ChangeARMode skips its renderer and
	/// custom-mode changes, and Init shows no renderer.
	/// </summary>
	private bool b_device;

	private const int DefaultIndex = 1;

	/// <summary>
	/// 0 while input drives the four buttons, 1 while it drives the config panel. Only
	/// SwitchConfigBtn changes it.
	/// </summary>
	private int curSelectItem;

	/// <summary>
	/// The button under the highlight: 0 difficulty, 1 next, 2 mode, 3 role. Select(-1) clears the
	/// highlight but keeps this value, so SwitchConfigBtn can restore it.
	/// </summary>
	private int curHoverIndex = 1;

	private bool isOpenConfig = true;

	private bool isOpenTeaching = true;

	private bool isOpenTrueColor = true;

	private bool CanEnter = true;

	/// <summary>
	/// True while the colour image is chosen. ChangeARMode then refuses to toggle, which keeps the
	/// colour image in single mode.
	/// </summary>
	private bool isCountLimit;

	public override void Init()
	{
		m_BtnNext.m_EventTrigger.onClick.Add(new EventDelegate(StartDance));
		m_BtnDiff.m_EventTrigger.onClick.Add(new EventDelegate(ChangeDiff));
		// Restores this song's saved difficulty. SelectDiff ignores any value outside 1 to 4.
		InterlockingMgr.Ins.curDiff = GameManager.Ins.GetLocalArDifficulty(GameManager.m_RhythmSelect.materialNo);
		SelectDiff(InterlockingMgr.Ins.curDiff);
		IMIMainDepthTex.Open(true).ShowBackTip(true);
		// Comes after SelectDiff, so b_Locked is already known when the next button is
		// highlighted.
		Select(1);
		string info = GameManager.m_RhythmSelect.info;
		m_SongInfo.Set(GameManager.m_RhythmSelect.materialName, GameManager.m_RhythmSelect.singer, "cover_" + info);
		m_SongBaner.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.DanceBanner, "bg_" + info, string.Empty);
		BuryingPointMgr.BuryingPointMenu("UiEvent", "UiArReady");
		if (isOpenConfig)
		{
			danceConfig.SetBackMaskOnClick(new EventDelegate(SwitchConfigBtn));
			danceConfig.SetSwitchOnClick(new EventDelegate(SwitchConfigBtn));
		}
		else
		{
			danceConfig.gameObject.SetActive(false);
			m_BtnRole.gameObject.SetActive(false);
		}
		if (isOpenTeaching)
		{
			ShowTeachingPage();
		}
		m_BtnRole.gameObject.SetActive(isOpenTrueColor);
		// Prepares the custom dance logic before the mode is chosen: one player is the near one
		// (CustomDance005), two players are the near one on each side (CustomDance010).
		IMICustom.Ins.InitDanceLogic(3, 2);
		// Mode 0 is single and 1 is two players. It defaults to single when nothing is saved, and
		// StartDance writes it back.
		if (PlayerPrefs.HasKey(GameManager.Ins.KEY_AR_MODE))
		{
			InterlockingMgr.Ins.curMode = PlayerPrefs.GetInt(GameManager.Ins.KEY_AR_MODE);
		}
		else
		{
			InterlockingMgr.Ins.curMode = 0;
		}
		// The second-player icon is grey in single mode and magenta in two-player mode.
		p2_ModeIcon.GetComponent<UISprite>().color = ((InterlockingMgr.Ins.curMode == 0) ? new Color(0.8352941f, 0.8352941f, 0.8352941f) : new Color(1f, 0f, 1f));
		objSingle.SetActive(InterlockingMgr.Ins.curMode == 0);
		objDuos.SetActive(InterlockingMgr.Ins.curMode == 1);
		IMICustom.Ins.SetCustomMode((InterlockingMgr.Ins.curMode == 0) ? IMICustom.CustomIndex.CustomDance005 : IMICustom.CustomIndex.CustomDance010);
		// A renderer shows only when the device flag is set, its image type matches m_picType and
		// its slot belongs to the current mode.
		m_Depths[0].gameObject.SetActive(m_picType == 0 && b_device && InterlockingMgr.Ins.curMode == 0);
		m_Colors[0].gameObject.SetActive(m_picType == 1 && b_device && InterlockingMgr.Ins.curMode == 0);
		m_Depths[1].gameObject.SetActive(m_picType == 0 && b_device && InterlockingMgr.Ins.curMode == 1);
		m_Colors[1].gameObject.SetActive(m_picType == 1 && b_device && InterlockingMgr.Ins.curMode == 1);
		m_Depths[2].gameObject.SetActive(m_picType == 0 && b_device && InterlockingMgr.Ins.curMode == 1);
		m_Colors[2].gameObject.SetActive(m_picType == 1 && b_device && InterlockingMgr.Ins.curMode == 1);
	}

	/// <summary>
	/// Each frame it lights the marker and head icon of every area with a tracked user (id &gt; 0).
	/// In two-player mode it also points the visible renderers of the two areas at those users.
	/// </summary>
	private void Update()
	{
		if (!b_device)
		{
			return;
		}
		if (InterlockingMgr.Ins.curMode == 0)
		{
			int mainPlayerId = IMIPlayerManager.Instance.GetMainPlayerId();
			m_AreaLights[0].SetActive(mainPlayerId > 0);
			m_Heads[0].HasUser(mainPlayerId > 0);
		}
		else if (InterlockingMgr.Ins.curMode == 1)
		{
			int user_Id = IMICustom.Ins.GameAreas[0].User_Id;
			int user_Id2 = IMICustom.Ins.GameAreas[1].User_Id;
			m_AreaLights[1].SetActive(user_Id > 0);
			m_AreaLights[2].SetActive(user_Id2 > 0);
			m_Heads[1].HasUser(user_Id > 0);
			m_Heads[2].HasUser(user_Id2 > 0);
			if (m_picType == 0)
			{
				m_Depths[1].m_CustomID = IMICustom.Ins.GameAreas[0].User_Id;
				m_Depths[2].m_CustomID = IMICustom.Ins.GameAreas[1].User_Id;
			}
			else
			{
				m_Colors[1].m_CustomID = IMICustom.Ins.GameAreas[0].User_Id;
				m_Colors[2].m_CustomID = IMICustom.Ins.GameAreas[1].User_Id;
			}
		}
	}

	private void ShowTeachingPage()
	{
		// Entry stays blocked when OpenIt returns true, until its callback CanEnterDance lifts the
		// block.
		CanEnter = !MenuTeaching.OpenIt(CanEnterDance);
	}

	public void CanEnterDance()
	{
		StartCoroutine(SetCanEnter(flag: true));
	}

	/// <summary>
	/// Sets the flag one frame later, so PrePage and NextPage still ignore input during the frame
	/// the callback runs.
	/// </summary>
	private IEnumerator SetCanEnter(bool flag)
	{
		yield return null;
		CanEnter = flag;
	}

	/// <summary>
	/// Shows the first diff stars and hides the rest; for example, diff 3 shows stars 0 to 2. It
	/// then sets the lock label, b_Locked and the locked overlay.
	/// </summary>
	private void SelectDiff(int diff)
	{
		if (diff < 1 || diff > 4)
		{
			return;
		}
		danceConfig.ArDifficulty = diff;
		for (int i = 0; i < diffComs.Count; i++)
		{
			if (diff > i)
			{
				diffComs[i].Show();
			}
			else
			{
				diffComs[i].Hide();
			}
		}
		if (IsDiffLock(diff))
		{
			lbDiffLock.gameObject.SetActive(value: true);
			b_Locked = true;
			enterLocked.SetActive(value: true);
			// IsDiffLock only locks 2, 3 or 4, so the last branch serves 4. The label shows the
			// previous difficulty and the star count that its unlock score converts to.
			int unlockScoreByDifficulty = diff == 2 ? GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score2 : (diff == 3 ? GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score3 : GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score4);
			int num = GameManager.Ins.GetScoreToStar(unlockScoreByDifficulty, GameMode.RhythmMode);
			lbDiffLock.text = $"难度{diff - 1}达到{num}     解锁";
		}
		else
		{
			lbDiffLock.gameObject.SetActive(value: false);
			b_Locked = false;
			enterLocked.SetActive(value: false);
		}
	}

	/// <summary>
	/// Cycles 1→2→3→4→1; any other value also resets to 1. It saves the value for this song before
	/// refreshing the view.
	/// </summary>
	public void ChangeDiff()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal);
		switch (InterlockingMgr.Ins.curDiff)
		{
		case 1:
		case 2:
		case 3:
			InterlockingMgr.Ins.curDiff++;
			break;
		default:
			InterlockingMgr.Ins.curDiff = 1;
			break;
		}
		GameManager.Ins.SetLoaclArDifficulty(GameManager.m_RhythmSelect.materialNo, InterlockingMgr.Ins.curDiff);
		SelectDiff(InterlockingMgr.Ins.curDiff);
	}

	public override void PrePage()
	{
		// Until the teaching page releases entry, back input is ignored. After that it saves the
		// panel settings and returns to the menu scene.
		if (CanEnter)
		{
			danceConfig.SaveConfigs();
			AudioTip.Open(AudioTip.Audio_Click_Normal);
			GameManager.LoadScene(GameManager.SceneID.S_InMenu);
		}
	}

	public override void NextPage()
	{
		if (CanEnter)
		{
			// Confirm acts on the highlighted button: 0 difficulty, 1 start, 2 mode, 3 role. In
			// the panel, it reselects and clicks the current config item.
			if (curSelectItem == 0)
			{
				if (curHoverIndex == 0)
				{
					ChangeDiff();
				}
				else if (curHoverIndex == 1)
				{
					StartDance();
				}
				else if (curHoverIndex == 2)
				{
					ChangeARMode();
				}
				else if (curHoverIndex == 3)
				{
					ChangeRole();
				}
			}
			else
			{
				danceConfig.Select(danceConfig.curSelectIndex);
				danceConfig.ConfigOnClick();
			}
		}
	}

	private void StartDance()
	{
		// Refuses with the failure sound while the difficulty is locked.
		if (b_Locked)
		{
			AudioTip.Open(AudioTip.Audio_Click_Failed);
			return;
		}
		if (isOpenConfig)
		{
			danceConfig.SaveConfigs();
		}
		else
		{
			// Without the config panel, the video quality is forced to Fast.
			GameManager.Ins.VideoQualityAr = VideoQuality.Fast;
		}
		InterlockingMgr.Ins.curPicType = m_picType;
		PlayerPrefs.SetInt(GameManager.Ins.KEY_AR_MODE, InterlockingMgr.Ins.curMode);
		PlayerPrefs.Save();
		GameManager.Ins.SetLoaclArDifficulty(GameManager.m_RhythmSelect.materialNo, InterlockingMgr.Ins.curDiff);
		AudioTip.Open(AudioTip.Audio_Click_Normal);
		AudioBg.Inst.StopMusic();
		// Frees the cover texture and this menu's component, then unloads unused assets before the
		// next menu is added.
		UnityEngine.Object.Destroy(m_SongInfo.tex_Cover);
		UnityEngine.Object.Destroy(GameManager.UIMgr.Get<MenuInterLockingIdentify>());
		Resources.UnloadUnusedAssets();
		if (InterlockingMgr.Ins.curMode == 0)
		{
			GameManager.UIMgr.Add<MenuInterLockingPlayer>();
		}
		else
		{
			// Two-player mode resets the dance logic and the two-player custom mode right before
			// its menu is added, whatever was set on this screen.
			IMICustom.Ins.InitDanceLogic(3, 2);
			IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance010);
			GameManager.UIMgr.Add<MenuInterLockingPlayerDuos>();
		}
		GameManager.UIMgr.Close<MenuInterLockingIdentify>(true);
	}

	public void ChangeRole()
	{
		if (!b_device)
		{
			return;
		}
		// Flips the image type and the visible renderers for the current mode. SetPlayerLimit then
		// applies the player limit, and choosing colour in two-player mode switches back to
		// single.
		m_picType = ((m_picType == 0) ? 1 : 0);
		if (InterlockingMgr.Ins.curMode == 0)
		{
			m_Depths[0].gameObject.SetActive(m_picType == 0);
			m_Colors[0].gameObject.SetActive(m_picType == 1);
		}
		else
		{
			m_Depths[1].gameObject.SetActive(m_picType == 0);
			m_Colors[1].gameObject.SetActive(m_picType == 1);
			m_Depths[2].gameObject.SetActive(m_picType == 0);
			m_Colors[2].gameObject.SetActive(m_picType == 1);
		}
		SetPlayerLimit();
	}

	private void SetPlayerLimit()
	{
		if (m_picType == 1)
		{
			// ChangeARMode must run before isCountLimit is set, because it does nothing once the
			// limit is on.
			if (InterlockingMgr.Ins.curMode == 1)
			{
				ChangeARMode();
			}
			playerCountLocked.SetActive(value: true);
			isCountLimit = true;
		}
		else
		{
			playerCountLocked.SetActive(value: false);
			isCountLimit = false;
		}
	}

	public void ChangeARMode()
	{
		if (!isCountLimit)
		{
			// Toggles the mode, recolours the icon and switches the single and two-player panels.
			// The renderers and IMICustom are updated only with the device flag set.
			InterlockingMgr.Ins.curMode = ((InterlockingMgr.Ins.curMode == 0) ? 1 : 0);
			p2_ModeIcon.GetComponent<UISprite>().color = ((InterlockingMgr.Ins.curMode == 0) ? new Color(0.8352941f, 0.8352941f, 0.8352941f) : new Color(1f, 0f, 1f));
			objSingle.SetActive(InterlockingMgr.Ins.curMode == 0);
			objDuos.SetActive(InterlockingMgr.Ins.curMode == 1);
			if (b_device)
			{
				if (InterlockingMgr.Ins.curMode == 0)
				{
					m_Depths[0].gameObject.SetActive(m_picType == 0);
					m_Colors[0].gameObject.SetActive(m_picType == 1);
					IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance005);
				}
				else
				{
					m_Depths[1].gameObject.SetActive(m_picType == 0);
					m_Colors[1].gameObject.SetActive(m_picType == 1);
					m_Depths[2].gameObject.SetActive(m_picType == 0);
					m_Colors[2].gameObject.SetActive(m_picType == 1);
					IMICustom.Ins.SetCustomMode(IMICustom.CustomIndex.CustomDance010);
				}
			}
		}
	}

	/// <summary>
	/// Difficulty N (2 to 4) is locked while the global unlock score is higher than the song's
	/// stored score for N-1. For example, an unlock score of 800 against a difficultyScore1 of 750
	/// locks 2. Difficulty 1 and any other value are never locked.
	/// </summary>
	public bool IsDiffLock(int diff)
	{
		bool flag = false;
		switch (diff)
		{
		case 2:
			flag = GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score2 > GameManager.m_RhythmSelect.difficultyScore1;
			break;
		case 3:
			flag = GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score3 > GameManager.m_RhythmSelect.difficultyScore2;
			break;
		case 4:
			flag = GameStaticDataMgr.GetRhythmGlobalConfig().difficulty_unlocks_score4 > GameManager.m_RhythmSelect.difficultyScore3;
			break;
		}
		return flag;
	}

	protected override void Ins_UpBtnEvent(object sender, EventArgs e)
	{
		// With the role button shown, up from the bottom row moves to role (3), and up again from
		// role opens the panel. Without the role button, up opens the panel directly. Inside the
		// panel, up closes it and returns the highlight to mode (2) or next (1).
		if (curSelectItem == 0)
		{
			if (isOpenConfig)
			{
				if (isOpenTrueColor)
				{
					if (curHoverIndex != 3)
					{
						AudioTip.Open(AudioTip.Audio_Click_Normal);
						Select(3);
					}
					else
					{
						SwitchConfigBtn();
					}
				}
				else
				{
					SwitchConfigBtn();
				}
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Failed);
			}
		}
		else
		{
			curHoverIndex = (isOpenTrueColor ? 2 : 1);
			SwitchConfigBtn();
		}
	}

	protected override void Ins_DownBtnEvent(object sender, EventArgs e)
	{
		// Down from role returns to next (1), and down from the bottom row fails. Inside the
		// panel, down closes it and returns the highlight to role (3) or next (1).
		if (curSelectItem == 0)
		{
			if (isOpenConfig)
			{
				if (isOpenTrueColor)
				{
					if (curHoverIndex != 3)
					{
						AudioTip.Open(AudioTip.Audio_Click_Failed);
					}
					else
					{
						AudioTip.Open(AudioTip.Audio_Click_Normal);
						Select(1);
					}
				}
				else
				{
					SwitchConfigBtn();
				}
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Failed);
			}
		}
		else
		{
			curHoverIndex = (isOpenTrueColor ? 3 : 1);
			SwitchConfigBtn();
		}
	}

	protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
	{
		// From left to right, the bottom row is mode (2), difficulty (0), next (1). Left moves
		// next to difficulty and difficulty to mode. Inside the panel, left goes to danceConfig.
		if (curSelectItem == 0)
		{
			if (curHoverIndex == 1)
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal);
				Select(0);
			}
			else if (curHoverIndex == 0)
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal);
				Select(2);
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Failed);
			}
		}
		else
		{
			danceConfig.LeftButton();
		}
	}

	protected override void Ins_RightBtnEvent(object sender, EventArgs e)
	{
		// Right moves difficulty to next and mode to difficulty. From next or role it fails.
		if (curSelectItem == 0)
		{
			if (curHoverIndex == 0)
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal);
				Select(1);
			}
			else if (curHoverIndex == 2)
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal);
				Select(0);
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Failed);
			}
		}
		else
		{
			danceConfig.RightButton();
		}
	}

	private void SwitchConfigBtn()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal);
		// After the toggle, CanSetConfig decides who takes input. If it is true, the button
		// highlight is cleared and the panel item selected. Otherwise curHoverIndex is highlighted
		// again.
		danceConfig.BtnSwitchClick();
		if (danceConfig.CanSetConfig)
		{
			Select(-1);
			danceConfig.Select(danceConfig.curSelectIndex);
			curSelectItem = 1;
		}
		else
		{
			Select(curHoverIndex);
			curSelectItem = 0;
		}
	}

	public void OnHoverOver(GameObject go)
	{
		// Matches buttons by GameObject name, so the four buttons need different names.
		if (go.name.Equals(m_BtnNext.name))
		{
			Select(1);
		}
		else if (go.name.Equals(m_BtnDiff.name))
		{
			Select(0);
		}
		else if (go.name.Equals(m_BtnRole.name))
		{
			Select(3);
		}
		else if (go.name.Equals(m_BtnMode.name))
		{
			Select(2);
		}
	}

	public void OnHoverOut()
	{
		Select(-1);
	}

	private void Select(int index)
	{
		// Highlights exactly one button for 0 to 3 and none for any other index. Only a
		// non-negative index updates curHoverIndex.
		switch (index)
		{
		case 0:
			m_BtnNext.Select(isSelect: false);
			m_BtnDiff.Select(isSelect: true);
			m_BtnRole.Select(isSelect: false);
			m_BtnMode.Select(isSelect: false);
			break;
		case 1:
			m_BtnNext.Select(isSelect: true, !b_Locked);
			m_BtnDiff.Select(isSelect: false);
			m_BtnRole.Select(isSelect: false);
			m_BtnMode.Select(isSelect: false);
			break;
		case 2:
			m_BtnNext.Select(isSelect: false);
			m_BtnDiff.Select(isSelect: false);
			m_BtnRole.Select(isSelect: false);
			m_BtnMode.Select(isSelect: true);
			break;
		case 3:
			m_BtnNext.Select(isSelect: false);
			m_BtnDiff.Select(isSelect: false);
			m_BtnRole.Select(isSelect: true);
			m_BtnMode.Select(isSelect: false);
			break;
		default:
			m_BtnNext.Select(isSelect: false);
			m_BtnDiff.Select(isSelect: false);
			m_BtnRole.Select(isSelect: false);
			m_BtnMode.Select(isSelect: false);
			break;
		}
		if (index >= 0)
		{
			curHoverIndex = index;
		}
	}
}
