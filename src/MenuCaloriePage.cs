/*
 * Drives a two-page calorie screen: page 0 shows a weekly bar chart with the daily target line and
 * a plan-level button, and page 1 lists day and week task nodes. The data comes from
 * GameManager.CaloriesMgr. The directional and confirm handlers share selectedPage,
 * curSelectIndex, m_CalLvChange, isSelectDay and isSelectDialog. In every handler, an open level
 * menu (m_SelectWeekLvMenu) or reward dialog (m_WeekJLDialog) takes input before the pages do.
 * Init must run before any input, because it builds the task node lists that selection indexes
 * into.
 */
using My_Umeng;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MenuCaloriePage : BaseUI
{
	/// <summary>
	/// Index of the last page; Init sets it to 1, so the valid pages are 0 and 1. TitleSelected
	/// ignores a larger selectedPage, and the Right button refuses to move past it.
	/// </summary>
	private int m_PageCount;

	public GameObject mCalButtonInfo;

	public GameObject mCalButtonEvent;

	public UILabel mCalFontInfo;

	public UILabel mCalFontEvent;

	public UIGrid pageGrid;

	public UILabel medalCoin;

	public UILabel reward;

	public UILabel nowCalories;

	public UILabel NeedCalories;

	public UILabel WcCalories;

	public ItemCalValue m_ItemCalValue;

	public GameObject mCaloriesTitle;

	public GameObject m_error;

	[HideInInspector]
	public int selectedPage = -1;

	public List<UISprite> m_WeekBarList;

	public List<UISprite> m_WeekBarOk;

	public List<UISprite> m_WeekBar2List;

	public GameObject m_isWeekDay;

	public UILabel m_labWeekUserCal;

	public GameObject m_ObjWeekTragetCal;

	public UILabel m_labWeekTragetCal;

	public GameObject m_WeekLvLine;

	public GameObject m_SelectWeekLvMenu;

	public GameObject m_WeekJLDialog;

	public GameObject m_ButSelectAt;

	public GameObject m_CalEventNode;

	public GameObject m_CalEventWeekNode;

	public GameObject m_CalEventParent;

	public List<GameObject> m_CalEventDayList;

	public List<GameObject> m_CalEventWeekList;

	/// <summary>
	/// Set to 1 while the plan-level button on page 0 has focus, so NextPage opens the level menu.
	/// Init, Left, PrePage and ItemUnSelected(true) set it back to 0.
	/// </summary>
	public int m_CalLvChange;

	/// <summary>
	/// The tab of the level menu in use: true for the day tab, false for the week tab. Down uses it
	/// to decide which plan option to highlight.
	/// </summary>
	public bool isSelectDay;

	/// <summary>
	/// True once Down has moved focus into the level menu's option row; Left and Right then change
	/// options instead of tabs.
	/// </summary>
	public bool isSelectDialog;

	/// <summary>
	/// Focus inside the page, with -1 meaning the title tabs. On page 0, 0 is the level button. On
	/// page 1 it counts day nodes first, then week nodes. With the level menu open, 0 is the tab
	/// row and 1 and 2 are the two options.
	/// </summary>
	private int curSelectIndex = -1;

	public override void Close()
	{
		base.Close();
		// Runs after the base close so that assets this page no longer references can be released.
		Resources.UnloadUnusedAssets();
	}

	public override void Init()
	{
		MyUmeng.Instance.StartPagePoint("健康生活页面", base.GetType().ToString());
		selectedPage = 0;
		m_PageCount = 1;
		ShowCalInfo();
		// Both displays read CaloriesMgr data, which must already be loaded when Init runs.
		initWeekShow();
		m_WeekJLDialog.GetComponent<ItemWeekDialog>().m_MenuCaloriePage = base.gameObject;
		// m_CalEventNode is only a template for cloning and stays hidden.
		m_CalEventNode.SetActive(value: false);
		// The day list must be built before the week list, because week node button indexes are
		// offset by m_CalEventDayList.Count.
		CreateDayEventList();
		CreateWeekEventList();
		m_ButSelectAt.transform.localScale = Vector3.one;
		m_CalLvChange = 0;
		isSelectDay = true;
		curSelectIndex = -1;
	}

	/// <summary>
	/// Any plan choice other than "challenge_train" is treated as "easy_train". CalWeekNodeList is
	/// indexed directly by bar position, so it needs an entry for every bar up to and including
	/// today.
	/// </summary>
	public void initWeekShow()
	{
		string planFlag = string.Empty;
		if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo("challenge_train") == 0)
		{
			planFlag = "challenge_train";
			setWeekLine(1);
		}
		else
		{
			planFlag = "easy_train";
			setWeekLine(0);
		}
		// Fallback target, used when no plan in the list carries the chosen flag.
		int reachRequire = 100;
		for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
		{
			if (planFlag.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
			{
				// Replaces the label text that setWeekLine just wrote with the matching plan's own
				// name.
				m_ObjWeekTragetCal.GetComponent<UILabel>().text = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeName;
				reachRequire = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].reachRequire;
				break;
			}
		}
		// Every bar is cleared first, because the next loop stops at today. Days after today keep
		// zero fill and no marker.
		for (int j = 0; j < m_WeekBarList.Count; j++)
		{
			m_WeekBarList[j].fillAmount = 0f;
			m_WeekBar2List[j].fillAmount = 0f;
			m_WeekBar2List[j].gameObject.SetActive(value: false);
			m_WeekBarOk[j].gameObject.SetActive(value: false);
		}
		for (int k = 0; k < m_WeekBarList.Count; k++)
		{
			if (!GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[k].isToday)
			{
				// 300 kcal is the full bar height; for example, 150 kcal gives a fill of 0.5.
				m_WeekBarList[k].fillAmount = (float)GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[k].calorie / 300f;
				m_WeekBar2List[k].fillAmount = m_WeekBarList[k].fillAmount;
				// A past day that met the target shows the main bar with the EventTabS marker; a
				// day that missed it shows the second bar with EventTabF.
				if (GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[k].calorie >= reachRequire)
				{
					m_WeekBarList[k].gameObject.SetActive(value: true);
					m_WeekBar2List[k].gameObject.SetActive(value: false);
					m_WeekBarOk[k].gameObject.SetActive(value: true);
					m_WeekBarOk[k].spriteName = "EventTabS";
				}
				else
				{
					m_WeekBarList[k].gameObject.SetActive(value: false);
					m_WeekBar2List[k].gameObject.SetActive(value: true);
					m_WeekBarOk[k].gameObject.SetActive(value: true);
					m_WeekBarOk[k].spriteName = "EventTabF";
				}
			}
			else
			{
				m_WeekBarList[k].fillAmount = (float)GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[k].calorie / 300f;
				m_WeekBar2List[k].fillAmount = m_WeekBarList[k].fillAmount;
				m_WeekBarList[k].gameObject.SetActive(value: true);
				m_WeekBar2List[k].gameObject.SetActive(value: false);
				// Moves the today marker to column k at 90 units per day; for example, k = 3 gives
				// x = 270.
				m_isWeekDay.transform.localPosition = new Vector3(k * 90, m_isWeekDay.transform.localPosition.y, m_isWeekDay.transform.localPosition.z);
				// Today always uses the main bar. Its marker is EventTabS once the target is
				// reached, and EventTabBack until then.
				if (GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[k].calorie >= reachRequire)
				{
					m_WeekBarList[k].gameObject.SetActive(value: true);
					m_WeekBar2List[k].gameObject.SetActive(value: false);
					m_WeekBarOk[k].gameObject.SetActive(value: true);
					m_WeekBarOk[k].spriteName = "EventTabS";
				}
				else
				{
					m_WeekBarList[k].gameObject.SetActive(value: true);
					m_WeekBar2List[k].gameObject.SetActive(value: false);
					m_WeekBarOk[k].gameObject.SetActive(value: true);
					m_WeekBarOk[k].spriteName = "EventTabBack";
				}
				break;
			}
		}
		m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_MenuCaloriePage = base.gameObject;
		// Unlike the bars, the weekly total sums every node in the list, including days after
		// today.
		int weekTotal = 0;
		for (int l = 0; l < GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList.Count; l++)
		{
			weekTotal += GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList.CalWeekNodeList[l].calorie;
		}
		m_labWeekUserCal.text = string.Empty + weekTotal;
	}

	/// <summary>
	/// Toggles pages: from page 1 it opens page 0, and from any other page it opens page 1.
	/// </summary>
	public void TabOpenCalUI()
	{
		if (selectedPage != 1)
		{
			BtnOpenCalEvent();
		}
		else
		{
			BtnOpenCalWeekShow();
		}
	}

	/// <summary>
	/// Rebuilds the day task nodes from the task list, skipping "specified_week" tasks and keeping
	/// at most three of them.
	/// </summary>
	public void CreateDayEventList()
	{
		if (m_CalEventDayList == null)
		{
			m_CalEventDayList = new List<GameObject>();
		}
		else
		{
			for (int i = 0; i < m_CalEventDayList.Count; i++)
			{
				// Destroy only takes effect at the end of the frame, so the old node is hidden
				// first to keep it off screen until then.
				m_CalEventDayList[i].SetActive(value: false);
				UnityEngine.Object.Destroy(m_CalEventDayList[i]);
			}
		}
		m_CalEventDayList.Clear();
		// The template is switched on while cloning so that the copies start active, and switched
		// off again afterwards.
		m_CalEventNode.SetActive(value: true);
		int shownCount = 0;
		for (int j = 0; j < GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList.Count; j++)
		{
			if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[j].periodType.CompareTo("specified_week") != 0)
			{
				GameObject eventNode = UnityEngine.Object.Instantiate(m_CalEventNode);
				// The suffix is the task's index in TaskList, not its position on screen.
				eventNode.name = m_CalEventNode.name + j;
				eventNode.transform.parent = m_CalEventParent.transform;
				eventNode.transform.localScale = Vector3.one;
				// Nodes stack downward 155 units apart from y = 272, giving 272, 117 and -38 for
				// the three slots.
				eventNode.transform.localPosition = new Vector3(-440f, (float)(272 - shownCount * 155), 0f);
				eventNode.GetComponent<ItemCalEventNode>().m_MenuCaloriePage = base.gameObject;
				eventNode.GetComponent<ItemCalEventNode>().init(GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[j], new BtnCommonAttr(BtnType.ItemCalEventNode, j - 1));
				m_CalEventDayList.Add(eventNode);
				// Stops once three day nodes exist, even if more day tasks remain.
				if (++shownCount >= 3)
				{
					break;
				}
			}
		}
		m_CalEventNode.SetActive(value: false);
	}

	/// <summary>
	/// Rebuilds the week task node, cloning only the first "specified_week" task at a fixed spot
	/// below the day nodes.
	/// </summary>
	public void CreateWeekEventList()
	{
		if (m_CalEventWeekList == null)
		{
			m_CalEventWeekList = new List<GameObject>();
		}
		else
		{
			for (int i = 0; i < m_CalEventWeekList.Count; i++)
			{
				m_CalEventWeekList[i].SetActive(value: false);
				UnityEngine.Object.Destroy(m_CalEventWeekList[i]);
			}
		}
		m_CalEventWeekList.Clear();
		m_CalEventWeekNode.SetActive(value: true);
		for (int j = 0; j < GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList.Count; j++)
		{
			if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[j].periodType.CompareTo("specified_week") == 0)
			{
				GameObject eventNode = UnityEngine.Object.Instantiate(m_CalEventWeekNode);
				eventNode.name = m_CalEventNode.name + "(Week)" + j;
				eventNode.transform.parent = m_CalEventParent.transform;
				eventNode.transform.localScale = Vector3.one;
				eventNode.transform.localPosition = new Vector3(-440f, -300f, 0f);
				eventNode.GetComponent<ItemCalEventNode>().m_MenuCaloriePage = base.gameObject;
				// The index offset by the day node count assumes CreateDayEventList has already
				// run.
				eventNode.GetComponent<ItemCalEventNode>().init(GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[j], new BtnCommonAttr(BtnType.ItemCalEventNode, m_CalEventDayList.Count + j));
				m_CalEventWeekList.Add(eventNode);
				break;
			}
		}
		m_CalEventWeekNode.SetActive(value: false);
	}

	/// <summary>
	/// Updates the title tabs for selectedPage and slides the page grid to it. When isSelectAt is
	/// true, the current tab is highlighted, enlarged and given title focus. Otherwise the tab only
	/// returns to its normal scale.
	/// </summary>
	public void TitleSelected(bool isSelectAt = false)
	{
		if (selectedPage > m_PageCount)
		{
			// An out-of-range page returns early, so neither the tabs nor the grid change.
			return;
		}
		if (selectedPage <= 0)
		{
			if (selectedPage < 0)
			{
				selectedPage = 0;
			}
			if (isSelectAt)
			{
				curSelectIndex = -1;
				mCalButtonInfo.SetActive(value: true);
				mCalButtonEvent.SetActive(value: false);
				mCalFontInfo.color = Color.black;
				mCalFontEvent.color = Color.white;
				// The negative scale keeps this tab mirrored; the 1.5 on y marks it as focused.
				mCalButtonInfo.transform.localScale = new Vector3(-1f, -1.5f, 1f);
			}
			else
			{
				mCalButtonInfo.transform.localScale = new Vector3(-1f, -1f, 1f);
			}
		}
		else if (isSelectAt)
		{
			curSelectIndex = -1;
			mCalButtonInfo.SetActive(value: false);
			mCalButtonEvent.SetActive(value: true);
			mCalFontEvent.color = Color.black;
			mCalFontInfo.color = Color.white;
			mCalButtonEvent.transform.localScale = new Vector3(1f, 1.5f, 1f);
		}
		else
		{
			mCalButtonEvent.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		TweenPosition tween = pageGrid.GetComponent<TweenPosition>();
		tween.from = pageGrid.transform.localPosition;
		// The target x is -1920 × page, so page 1 moves the grid to (-1920, 0, 0). The tween
		// starts from the grid's current position so a half-finished slide continues smoothly.
		tween.to = Vector3.left * 1920f * selectedPage;
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	/// <summary>
	/// The confirm button. With the level menu open, it switches tab on the tab row (index 0) or
	/// commits the option through SelectModel. On page 0 with the level button focused, it opens
	/// the menu. The reward-dialog check runs separately afterwards and either opens the dialog for
	/// the focused node or closes it.
	/// </summary>
	public override void NextPage()
	{
		if (selectedPage >= 0)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			if (m_SelectWeekLvMenu.activeSelf)
			{
				if (curSelectIndex == 0)
				{
					isSelectDay = !isSelectDay;
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().SetWeek();
				}
				else
				{
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().SelectModel();
				}
			}
			else if (selectedPage == 0 && m_CalLvChange == 1)
			{
				ButSelectWeekLvOpen();
			}
			if (!m_WeekJLDialog.activeSelf)
			{
				if (selectedPage == 1 && curSelectIndex >= 0)
				{
					ButWeekJLOpen();
				}
			}
			else
			{
				m_WeekJLDialog.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// The back button. With no overlay open, it clears node highlights, resets focus and returns
	/// to the main page. The last two lines close both overlays in either case.
	/// </summary>
	public override void PrePage()
	{
		if (!canExcute)
		{
			return;
		}
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		if (!m_SelectWeekLvMenu.activeSelf && !m_WeekJLDialog.activeSelf)
		{
			for (int i = 0; i < m_CalEventDayList.Count; i++)
			{
				m_CalEventDayList[i].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
			}
			for (int j = 0; j < m_CalEventWeekList.Count; j++)
			{
				m_CalEventWeekList[j].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
			}
			selectedPage = 0;
			m_CalLvChange = 0;
			TitleSelected();
			GoHome();
		}
		m_SelectWeekLvMenu.SetActive(value: false);
		m_WeekJLDialog.SetActive(value: false);
	}

	/// <summary>
	/// With the level menu open, Left on the option row picks option 0, but only on the week tab
	/// and only while no next-week plan is set. On the tab row it picks the day tab. Without
	/// overlays, it clears node highlights and either drops the level button focus on page 0 or
	/// moves back to page 0 with title focus.
	/// </summary>
	protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
	{
		if (!canExcute)
		{
			return;
		}
		if (m_SelectWeekLvMenu.activeSelf)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			if (selectedPage == 0 && isSelectDialog)
			{
				if (!isSelectDay && GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
				{
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(0);
					curSelectIndex = 1;
				}
			}
			else if (selectedPage == 0)
			{
				isSelectDay = true;
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().OpenDay();
			}
		}
		else if (!m_WeekJLDialog.activeSelf)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			for (int i = 0; i < m_CalEventDayList.Count; i++)
			{
				m_CalEventDayList[i].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
			}
			for (int j = 0; j < m_CalEventWeekList.Count; j++)
			{
				m_CalEventWeekList[j].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
			}
			m_ButSelectAt.transform.localScale = Vector3.one;
			if (selectedPage == 0)
			{
				if (selectedPage == 0)
				{
					m_ButSelectAt.transform.localScale = Vector3.one;
					m_CalLvChange = 0;
				}
			}
			else
			{
				selectedPage = ((selectedPage != 0) ? (selectedPage -= 1) : 0);
				TitleSelected(isSelectAt: true);
			}
		}
	}

	/// <summary>
	/// Mirrors the Left handler, picking option 1 or the week tab. On the last page it shakes the
	/// camera and plays the failure sound instead of paging.
	/// </summary>
	protected override void Ins_RightBtnEvent(object sender, EventArgs e)
	{
		if (!canExcute)
		{
			return;
		}
		if (m_SelectWeekLvMenu.activeSelf)
		{
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			if (selectedPage == 0 && isSelectDialog)
			{
				if (!isSelectDay && GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
				{
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(1);
					curSelectIndex = 2;
				}
			}
			else if (selectedPage == 0)
			{
				isSelectDay = false;
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().OpenWeek();
			}
		}
		else if (!m_WeekJLDialog.activeSelf)
		{
			if (selectedPage == m_PageCount)
			{
				CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.LeftRight);
				AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
				Debug.Log("切换专区异常");
			}
			else
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
				selectedPage = ((selectedPage != m_PageCount) ? (selectedPage += 1) : m_PageCount);
				TitleSelected(isSelectAt: true);
			}
		}
	}

	/// <summary>
	/// In the level menu, Up moves focus to the tab row and enlarges whichever tab isWeek marks as
	/// current. Without overlays, from index 0 it returns to the title. Otherwise it steps back one
	/// item, and from -1 the resulting -2 takes the negative branch, which also lands on the title.
	/// </summary>
	protected override void Ins_UpBtnEvent(object sender, EventArgs e)
	{
		if (!canExcute)
		{
			return;
		}
		if (m_SelectWeekLvMenu.activeSelf)
		{
			if (m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().isWeek)
			{
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_WeekTab.transform.localScale = new Vector3(1f, 1.5f, 1f);
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_DayTab.transform.localScale = new Vector3(-1f, -1f, 1f);
			}
			else
			{
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_WeekTab.transform.localScale = new Vector3(1f, 1f, 1f);
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_DayTab.transform.localScale = new Vector3(-1f, -1.5f, 1f);
			}
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			isSelectDialog = false;
			m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(2);
			curSelectIndex = 0;
		}
		else if (!m_WeekJLDialog.activeSelf)
		{
			if (curSelectIndex == 0)
			{
				AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
				ItemUnSelected(resetSelectIndex: true);
				TitleSelected(isSelectAt: true);
			}
			else
			{
				ItemSelectedByIndex(curSelectIndex - 1);
			}
		}
	}

	/// <summary>
	/// In the level menu, Down moves focus into the option row and highlights the plan in effect.
	/// On the day tab that is the current plan. On the week tab it is next week's plan, where an
	/// empty choice counts as easy (option 0).
	/// </summary>
	protected override void Ins_DownBtnEvent(object sender, EventArgs e)
	{
		if (!canExcute)
		{
			return;
		}
		if (m_SelectWeekLvMenu.activeSelf)
		{
			m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_WeekTab.transform.localScale = new Vector3(1f, 1f, 1f);
			m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().m_DayTab.transform.localScale = new Vector3(-1f, -1f, 1f);
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
			isSelectDialog = true;
			if (isSelectDay)
			{
				if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo("easy_train") == 0)
				{
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(0);
					curSelectIndex = 1;
				}
				else
				{
					m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(1);
					curSelectIndex = 2;
				}
			}
			else if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo("easy_train") == 0 || GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoiceNextWeek.CompareTo(string.Empty) == 0)
			{
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(0);
				curSelectIndex = 1;
			}
			else
			{
				m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().setSelect(1);
				curSelectIndex = 2;
			}
		}
		else if (!m_WeekJLDialog.activeSelf)
		{
			if (curSelectIndex < 0)
			{
				// Leaving the title restores the tab's normal scale before focus moves to item 0.
				TitleSelected();
			}
			ItemSelectedByIndex(curSelectIndex + 1);
		}
	}

	/// <summary>
	/// Moves focus to index and rejects an out-of-range index with a failure sound and a shake. A
	/// negative index returns focus to the title. Page 0 accepts only index 0, the level button. On
	/// page 1, day nodes come before week nodes: for example, 3 day nodes and 1 week node give
	/// indexes 0–3, and 3 maps to week node 0.
	/// </summary>
	private void ItemSelectedByIndex(int index)
	{
		if (!m_SelectWeekLvMenu.activeSelf)
		{
			if (selectedPage == 0)
			{
				if (index >= 0)
				{
					if (index < 1)
					{
						TitleSelected();
						ItemUnSelected();
						m_CalLvChange = 1;
						m_ButSelectAt.transform.localScale = Vector3.one * 1.1f;
						curSelectIndex = index;
						AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
					}
					else
					{
						AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
						CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown);
					}
				}
				else
				{
					ItemUnSelected();
					TitleSelected(isSelectAt: true);
					curSelectIndex = -1;
					AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
				}
			}
			else if (selectedPage == 1)
			{
				if (index >= 0)
				{
					if (index < m_CalEventDayList.Count + m_CalEventWeekList.Count)
					{
						TitleSelected();
						ItemUnSelected();
						if (index < m_CalEventDayList.Count)
						{
							m_CalEventDayList[index].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: true);
						}
						else
						{
							m_CalEventWeekList[index - m_CalEventDayList.Count].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: true);
						}
						curSelectIndex = index;
						AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
					}
					else
					{
						AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
						CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown);
					}
				}
				else
				{
					ItemUnSelected();
					TitleSelected(isSelectAt: true);
					curSelectIndex = -1;
					AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
				}
			}
		}
		else if (index >= 0)
		{
			ItemWeekSelectLv selectLv = m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>();
			// In the level menu, index 0 is the tab row and passes 2 to setSelect, while indexes 1
			// and 2 pass 0 and 1. Any other value is still stored in curSelectIndex.
			switch (index)
			{
			case 0:
				selectLv.setSelect(2);
				break;
			case 1:
			case 2:
				selectLv.setSelect(index - 1);
				break;
			}
			curSelectIndex = index;
			AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		}
	}

	/// <summary>
	/// Removes the highlight from the focused item, using the same day-then-week mapping as
	/// ItemSelectedByIndex. With resetSelectIndex it also clears the level-button flag and moves
	/// focus back to the title.
	/// </summary>
	public void ItemUnSelected(bool resetSelectIndex = false)
	{
		if (selectedPage == 0)
		{
			m_ButSelectAt.transform.localScale = Vector3.one;
		}
		else if (selectedPage == 1)
		{
			m_ButSelectAt.transform.localScale = Vector3.one;
			if (curSelectIndex >= 0 && curSelectIndex < m_CalEventDayList.Count + m_CalEventWeekList.Count)
			{
				if (curSelectIndex < m_CalEventDayList.Count)
				{
					m_CalEventDayList[curSelectIndex].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
				}
				else
				{
					m_CalEventWeekList[curSelectIndex - m_CalEventDayList.Count].GetComponent<ItemCalEventNode>().m_selectat.SetActive(value: false);
				}
			}
		}
		if (resetSelectIndex)
		{
			m_CalLvChange = 0;
			curSelectIndex = -1;
		}
	}

	/// <summary>
	/// Opens the main page and then closes this one.
	/// </summary>
	private void GoHome()
	{
		TitleSelected();
		GameManager.UIMgr.Add<MenuMainPage>().SetPageInfo("主页面", "健康生活页面", "健康生活页面_返回");
		AudioBg.Inst.SetVolume(1f);
		GameManager.UIMgr.Close<MenuCaloriePage>(true);
	}

	private void GoPrePage()
	{
		TitleSelected();
	}

	/// <summary>
	/// Switches to page 1 without taking title focus.
	/// </summary>
	public void ChooseMedalBtn()
	{
		selectedPage = 1;
		TitleSelected();
	}

	/// <summary>
	/// Fills the coin, reward and today labels, then shows either the remaining calories or the
	/// completion label. Nothing happens when m_CalInfo is null.
	/// </summary>
	public void ShowCalInfo()
	{
		if (GameManager.CaloriesMgr.m_CalInfo != null)
		{
			medalCoin.text = "*" + GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin;
			reward.text = string.Empty + GameManager.CaloriesMgr.m_CalInfo.nextChallengeCoin;
			nowCalories.text = string.Empty + GameManager.CaloriesMgr.m_CalInfo.calorieOfToday;
			// Stays 0 when no plan flag matches caloriePlanChoice.
			int reachRequire = 0;
			for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
			{
				if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
				{
					reachRequire = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].reachRequire;
					break;
				}
			}
			// For example, a 200 target with 150 eaten gives 50 remaining; zero or less shows the
			// completion label instead.
			int remain = reachRequire - GameManager.CaloriesMgr.m_CalInfo.calorieOfToday;
			if (remain > 0)
			{
				NeedCalories.gameObject.SetActive(value: true);
				WcCalories.gameObject.SetActive(value: false);
				// The brackets are NGUI colour markup around the number.
				NeedCalories.text = "[BBFF03FF]" + remain + "[-]";
			}
			else
			{
				NeedCalories.gameObject.SetActive(value: false);
				WcCalories.gameObject.SetActive(value: true);
			}
			// For example, 150 / 200 gives 0.75, which goes to the value widget together with the
			// target.
			float progress = (float)GameManager.CaloriesMgr.m_CalInfo.calorieOfToday / (float)reachRequire;
			m_ItemCalValue.SetCalValue(progress, reachRequire);
		}
	}

	/// <summary>
	/// Places the target line on the chart. The target comes from caloriePlanChoice, not from lv;
	/// lv only chooses the label text, and values other than 0 and 1 change nothing.
	/// </summary>
	public void setWeekLine(int lv)
	{
		int reachRequire = 0;
		for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data.Count; i++)
		{
			if (GameManager.CaloriesMgr.m_CalEvent_ChallengeSet.caloriePlanChoice.CompareTo(GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].challengeFlag) == 0)
			{
				reachRequire = GameManager.CaloriesMgr.m_CalEvent_ChallengePlans.data[i].reachRequire;
				break;
			}
		}
		switch (lv)
		{
		case 0:
			// y = -85 + 170 × target / 300, so a 150 kcal target sits at y = 0 and its label 15
			// units above.
			m_WeekLvLine.transform.localPosition = new Vector3(m_WeekLvLine.transform.localPosition.x, -85f + 170f * ((float)reachRequire / 300f), m_WeekLvLine.transform.localPosition.z);
			m_ObjWeekTragetCal.transform.localPosition = new Vector3(m_ObjWeekTragetCal.transform.localPosition.x, m_WeekLvLine.transform.localPosition.y + 15f, m_ObjWeekTragetCal.transform.localPosition.z);
			m_ObjWeekTragetCal.GetComponent<UILabel>().text = "轻松训练每日";
			m_labWeekTragetCal.text = reachRequire + "千卡";
			break;
		case 1:
			m_WeekLvLine.transform.localPosition = new Vector3(m_WeekLvLine.transform.localPosition.x, -85f + 170f * ((float)reachRequire / 300f), m_WeekLvLine.transform.localPosition.z);
			m_ObjWeekTragetCal.transform.localPosition = new Vector3(m_ObjWeekTragetCal.transform.localPosition.x, m_WeekLvLine.transform.localPosition.y + 15f, m_ObjWeekTragetCal.transform.localPosition.z);
			m_ObjWeekTragetCal.GetComponent<UILabel>().text = "强力训练每日";
			m_labWeekTragetCal.text = reachRequire + "千卡";
			break;
		}
	}

	/// <summary>
	/// Opens the level menu with focus on the tab row and the day tab selected.
	/// </summary>
	public void ButSelectWeekLvOpen()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		m_SelectWeekLvMenu.SetActive(value: true);
		m_SelectWeekLvMenu.GetComponent<ItemWeekSelectLv>().init();
		isSelectDialog = false;
		isSelectDay = true;
	}

	/// <summary>
	/// Uses the day node at curSelectIndex, or otherwise the single week node, so it needs
	/// curSelectIndex to be zero or more.
	/// </summary>
	public void ButWeekJLOpen()
	{
		if (curSelectIndex < m_CalEventDayList.Count)
		{
			m_CalEventDayList[curSelectIndex].GetComponent<ItemCalEventNode>().ButOpenGetJL();
		}
		else
		{
			m_CalEventWeekList[0].GetComponent<ItemCalEventNode>().ButOpenGetJL();
		}
	}

	/// <summary>
	/// Shows the reward dialog; NextPage and PrePage close it again.
	/// </summary>
	public void WeekJLOpen()
	{
		m_WeekJLDialog.SetActive(value: true);
		m_WeekJLDialog.GetComponent<ItemWeekDialog>().init();
	}

	/// <summary>
	/// Enlarges the level button by 10% while the pointer is over it.
	/// </summary>
	public void BtnHoverOn(GameObject go)
	{
		m_ButSelectAt.transform.localScale = Vector3.one * 1.1f;
	}

	public void BtnHoverOut()
	{
		m_ButSelectAt.transform.localScale = Vector3.one;
	}

	public void BtnOpenCalWeekShow()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		selectedPage = 0;
		GameManager.UIMgr.awakeLayer = 0;
		// Same as ChooseMedalBtn for page 0, but with title focus, a click sound and awakeLayer
		// set to 0.
		TitleSelected(isSelectAt: true);
	}

	public void BtnOpenCalEvent()
	{
		AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
		selectedPage = 1;
		GameManager.UIMgr.awakeLayer = 0;
		TitleSelected(isSelectAt: true);
	}

	/// <summary>
	/// Returns true as soon as any task's reachStatus parses to 1. Null statuses are skipped, and a
	/// non-numeric status makes int.Parse throw.
	/// </summary>
	public bool isOpenEventRed()
	{
		if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList != null && GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList != null)
		{
			for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList.Count; i++)
			{
				if (GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].reachStatus != null && int.Parse(GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].reachStatus) == 1)
				{
					return true;
				}
			}
		}
		return false;
	}
}
