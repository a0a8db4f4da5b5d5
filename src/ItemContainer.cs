/*
 * Builds a four-column grid of dance items and moves the selection through it with next, previous
 * and row steps. The grid can also be scrolled by row with a position tween. The Set overloads
 * create one ItemDance per config from a loaded prefab, lay them out with UIGrid and record each
 * item's original position. In difficulty sort, ServerSortDic maps an item index to its grid
 * position and DifficultySortDic maps a position back to an item index; selectIndex holds an item
 * index. ShowDance arms a half-second timer that FixedUpdate checks before it opens the detail
 * panel, which happens only in normal mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemContainer : MonoBehaviour
{
	public enum eItemContainerType
	{
		DanceItem = 0
	}

	public UIGrid m_Grid;

	public GameObject m_MoveRoot;

	public TweenPosition m_TweenPos;

	public eItemContainerType curType;

	public List<ItemDance> items;

	public List<DanceStaticConfig> m_configs;

	public List<RhythmDanceCls> m_rhythms;

	public GameMode m_Mode;

	public ItemChooseDanceInfo m_DanceInfo;

	/// <summary>
	/// Set to 1 by both Set overloads.
	/// </summary>
	private int dataType;

	private int selectIndex;

	/// <summary>
	/// The grid has four columns; the methods below use the literal 4 for the same count.
	/// </summary>
	private const int LineLimit = 4;

	private const int GridCellHeight = 350;

	private const int GridCellWidth = 320;

	private Vector3 GridLocalPosition = new Vector3(-520f, 230f, 0f);

	/// <summary>
	/// When true, the last item built in normal mode is flagged as the extra-dances button.
	/// </summary>
	private bool isUsbDanceExceeded;

	public Dictionary<int, int> DifficultySortDic = new Dictionary<int, int>();

	public Dictionary<int, int> ServerSortDic = new Dictionary<int, int>();

	private DanceSortType sortType;

	/// <summary>
	/// 0 means idle, 1 means a show is pending, 2 means the info panel has been opened for
	/// showIndex.
	/// </summary>
	private int i_ShowVideo;

	private float showTimeStamp;

	private int showIndex;

	/// <summary>
	/// Scroll offset for the current row, using the selected-row height; ShowInfo snaps the tween's
	/// transform to it.
	/// </summary>
	private Vector3 v_TargetPosition;

	private int CurRowSelected;

	/// <summary>
	/// Destroys every item GameObject and empties the lists and both sort maps. The selection and
	/// current row go back to 0.
	/// </summary>
	public void ClearDanceData()
	{
		selectIndex = 0;
		CurRow = 0;
		if (DifficultySortDic != null)
		{
			DifficultySortDic.Clear();
		}
		if (ServerSortDic != null)
		{
			ServerSortDic.Clear();
		}
		if (m_configs != null)
		{
			m_configs.Clear();
		}
		if (m_rhythms != null)
		{
			m_rhythms.Clear();
		}
		if (items != null)
		{
			foreach (ItemDance item in items)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
			items.Clear();
		}
	}

	/// <summary>
	/// Null sort maps keep the ones already held. Mode is set to normal before the items are built.
	/// </summary>
	public void Set(List<DanceStaticConfig> configs, Dictionary<int, int> difficultySortDic, Dictionary<int, int> serverSortDic, bool isExceededLimit = false)
	{
		isUsbDanceExceeded = isExceededLimit;
		m_Mode = GameMode.NormalMode;
		if (difficultySortDic != null)
		{
			DifficultySortDic = difficultySortDic;
		}
		if (serverSortDic != null)
		{
			ServerSortDic = serverSortDic;
		}
		Set(configs);
	}

	/// <summary>
	/// Existing items are closed first. On null or empty input the method returns after that,
	/// leaving m_configs unchanged. The prefab is loaded once and placed by index: item j goes to
	/// row j/4 and column j%4.
	/// </summary>
	public void Set(List<DanceStaticConfig> configs)
	{
		if (items != null)
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].Close();
			}
		}
		curType = eItemContainerType.DanceItem;
		dataType = 1;
		if (configs == null || configs.Count <= 0)
		{
			return;
		}
		GameObject original = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance", string.Empty);
		for (int j = 0; j < configs.Count; j++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(original, m_Grid.transform);
			ItemDance component = gameObject.GetComponent<ItemDance>();
			component.Init(configs[j]);
			if (j == configs.Count - 1 && isUsbDanceExceeded)
			{
				component.IsUsbMoreDanceBtn = true;
			}
			items.Add(component);
			component.SetRowColumn(j / 4, j % 4);
		}
		m_Grid.maxPerLine = 4;
		m_Grid.cellHeight = 350f;
		m_Grid.cellWidth = 320f;
		m_Grid.transform.localPosition = GridLocalPosition;
		m_Grid.Reposition();
		foreach (ItemDance item in items)
		{
			item.SetOriPosition();
			// Each item also gets its grid slot for difficulty order from its config's
			// DifficultySortId.
			item.SetDifficultyPosition(CalculateDifficultyPos(item.mConfig.DifficultySortId));
		}
		selectIndex = 0;
		m_configs = configs;
	}

	/// <summary>
	/// Unlike the normal-mode overload, null maps are stored as given.
	/// </summary>
	public void Set(List<RhythmDanceCls> configs, Dictionary<int, int> difficultySortDic, Dictionary<int, int> serverSortDic)
	{
		m_Mode = GameMode.RhythmMode;
		DifficultySortDic = difficultySortDic;
		ServerSortDic = serverSortDic;
		Set(configs);
	}

	/// <summary>
	/// Rhythm items record only their server-order positions; no difficulty slot is computed.
	/// </summary>
	public void Set(List<RhythmDanceCls> configs)
	{
		if (items != null)
		{
			for (int i = 0; i < items.Count; i++)
			{
				items[i].Close();
			}
		}
		curType = eItemContainerType.DanceItem;
		dataType = 1;
		if (configs == null || configs.Count <= 0)
		{
			return;
		}
		for (int j = 0; j < configs.Count; j++)
		{
			ItemDance itemDance = new ItemDance();
			GameObject gameObject = UnityEngine.Object.Instantiate(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance", string.Empty), m_Grid.transform);
			ItemDance component = gameObject.GetComponent<ItemDance>();
			component.Init(configs[j]);
			items.Add(component);
			component.SetRowColumn(j / 4, j % 4);
		}
		m_Grid.maxPerLine = 4;
		m_Grid.cellHeight = 350f;
		m_Grid.cellWidth = 320f;
		m_Grid.transform.localPosition = GridLocalPosition;
		m_Grid.Reposition();
		foreach (ItemDance item in items)
		{
			item.SetOriPosition();
		}
		selectIndex = 0;
		m_rhythms = configs;
	}

	/// <summary>
	/// Maps a grid position to a local offset. Index 5 gives x = 1×320 = 320 and y = −1×350 = −350,
	/// which is row 1, column 1.
	/// </summary>
	private Vector3 CalculateDifficultyPos(int index)
	{
		int x = index % 4 * GridCellWidth;
		int y = -index / 4 * GridCellHeight;
		return new Vector3(x, y);
	}

	/// <summary>
	/// The type is stored and copied to GameManager even when it is unknown and only an error is
	/// logged. Each item moves itself to its slot for the chosen order.
	/// </summary>
	public void ChangeSort(DanceSortType sortType)
	{
		this.sortType = sortType;
		if (items == null)
		{
			return;
		}
		switch (sortType)
		{
		case DanceSortType.ServerSort:
			foreach (ItemDance item in items)
			{
				item.ChangePosByServer();
			}
			break;
		case DanceSortType.DifficultySort:
			foreach (ItemDance item2 in items)
			{
				item2.ChangePosByDifficulty();
			}
			break;
		default:
			Debug.LogError("Sort---------   the sort type is wrong :" + sortType);
			break;
		}
		GameManager.Ins.CurSortType = sortType;
	}

	public int CurSelect
	{
		get
		{
			return selectIndex;
		}
	}

	/// <summary>
	/// The move works on grid positions: in difficulty sort, the selected item is first turned into
	/// its position. −2 means no move forward. With sameRow, the fourth column or the last item
	/// blocks the move; for example, position 7 returns −2.
	/// </summary>
	public int SelectNext(bool sameRow = false)
	{
		int num = selectIndex;
		if (sortType == DanceSortType.DifficultySort)
		{
			num = ServerSortDic[selectIndex];
		}
		if (sameRow && (num == items.Count - 1 || num % 4 == 3))
		{
			return -2;
		}
		if (num < items.Count - 1)
		{
			if (sortType == DanceSortType.DifficultySort)
			{
				return DifficultySortSelect(num, num + 1);
			}
			return ServerSortSelect(num, num + 1);
		}
		return -2;
	}

	/// <summary>
	/// This moves four positions down. If that passes the end but a later, partly filled row
	/// exists, it jumps to the last item. With 10 items, position 5 goes to 9, 7 goes to 9 (row 1
	/// of 3), and 9 returns −2.
	/// </summary>
	public int SelectNextRow()
	{
		int num = selectIndex;
		if (sortType == DanceSortType.DifficultySort)
		{
			num = ServerSortDic[selectIndex];
		}
		if (num + 4 < items.Count)
		{
			if (sortType == DanceSortType.DifficultySort)
			{
				return DifficultySortSelect(num, num + 4);
			}
			return ServerSortSelect(num, num + 4);
		}
		if (num / 4 + 1 < Mathf.CeilToInt((float)items.Count / 4f))
		{
			if (sortType == DanceSortType.DifficultySort)
			{
				return DifficultySortSelect(num, items.Count - 1);
			}
			return ServerSortSelect(num, items.Count - 1);
		}
		return -2;
	}

	/// <summary>
	/// Returns −1 when the selection is already in the top row.
	/// </summary>
	public int SelectPreRow()
	{
		int num = selectIndex;
		if (sortType == DanceSortType.DifficultySort)
		{
			num = ServerSortDic[selectIndex];
		}
		if (num - 4 >= 0)
		{
			if (sortType == DanceSortType.DifficultySort)
			{
				return DifficultySortSelect(num, num - 4);
			}
			return ServerSortSelect(num, num - 4);
		}
		return -1;
	}

	/// <summary>
	/// With sameRow, a move from column 0 unselects the current item and returns −1 without
	/// selecting another.
	/// </summary>
	public int SelectLast(bool sameRow = false)
	{
		int num = selectIndex;
		if (sortType == DanceSortType.DifficultySort)
		{
			num = ServerSortDic[selectIndex];
		}
		if (num > 0)
		{
			if (sameRow && num % 4 == 0)
			{
				UnSelect(selectIndex);
				return -1;
			}
			if (sortType == DanceSortType.DifficultySort)
			{
				return DifficultySortSelect(num, num - 1);
			}
			return ServerSortSelect(num, num - 1);
		}
		return -1;
	}

	/// <summary>
	/// lastIndex and nextIndex are grid positions, mapped to item indices to change the highlight.
	/// The return value is the new position.
	/// </summary>
	private int DifficultySortSelect(int lastIndex, int nextIndex)
	{
		UnSelect(DifficultySortDic[lastIndex]);
		int result = nextIndex;
		selectIndex = DifficultySortDic[nextIndex];
		Select(selectIndex);
		return result;
	}

	/// <summary>
	/// In server order, positions and item indices match, so the result is the newly selected
	/// index.
	/// </summary>
	private int ServerSortSelect(int lastIndex, int nextIndex)
	{
		UnSelect(lastIndex);
		Select(nextIndex);
		return selectIndex;
	}

	public int CurRow { get; set; }

	/// <summary>
	/// This scrolls one row down and points selectIndex at the row's first slot, without changing
	/// item highlights. The tween runs at the unselected-row height while v_TargetPosition keeps
	/// the selected-row height.
	/// </summary>
	public int SelectNextRow_PageBtn()
	{
		if ((CurRow + 1) * 4 < items.Count)
		{
			selectIndex = ++CurRow * 4;
			m_TweenPos.from = m_TweenPos.transform.localPosition;
			m_TweenPos.to = Vector3.up * (float)CurRow * GameManager.Ins.MenuUnSelectHeight;
			m_TweenPos.ResetToBeginning();
			m_TweenPos.PlayForward();
			v_TargetPosition = Vector3.up * (float)CurRow * GameManager.Ins.MenuSelectedHeight;
			return selectIndex;
		}
		return -2;
	}

	/// <summary>
	/// Mirror of the method above: −1 when already at row 0.
	/// </summary>
	public int SelectPreRow_PageBtn()
	{
		if ((CurRow - 1) * 4 >= 0)
		{
			selectIndex = --CurRow * 4;
			m_TweenPos.from = m_TweenPos.transform.localPosition;
			m_TweenPos.to = Vector3.up * (float)CurRow * GameManager.Ins.MenuUnSelectHeight;
			m_TweenPos.ResetToBeginning();
			m_TweenPos.PlayForward();
			v_TargetPosition = Vector3.up * (float)CurRow * GameManager.Ins.MenuSelectedHeight;
			return selectIndex;
		}
		return -1;
	}

	public void UnSelect(int index)
	{
		if (index >= 0)
		{
			items[index].Selected(false);
		}
	}

	public void UnSelect()
	{
		if (selectIndex >= 0 && items.Count > selectIndex)
		{
			items[selectIndex].Selected(false);
		}
	}

	/// <summary>
	/// Selection also scrolls the tween so the item's row is shown.
	/// </summary>
	public void Select(int index, bool showCurSelect = true)
	{
		if (index >= 0 && index < items.Count)
		{
			items[index].Selected(showCurSelect);
			selectIndex = index;
			ShowCorrectLine(selectIndex);
		}
	}

	/// <summary>
	/// The given index is a grid position, mapped to an item in difficulty sort. No scrolling
	/// happens here.
	/// </summary>
	public void SelectByHandMouse(int index)
	{
		if (index >= 0 && index < items.Count)
		{
			items[selectIndex].Selected(false);
			if (sortType == DanceSortType.DifficultySort)
			{
				index = DifficultySortDic[index];
			}
			items[index].Selected(true);
			selectIndex = index;
		}
	}

	/// <summary>
	/// Like SelectByHandMouse, but it also scrolls to the new item's row. In difficulty sort, the
	/// row comes from the item's mapped grid position.
	/// </summary>
	public void SelectByPageChanged(int index)
	{
		if (index >= 0)
		{
			if (sortType == DanceSortType.DifficultySort)
			{
				index = DifficultySortDic[index];
			}
			items[selectIndex].Selected(false);
			items[index].Selected(true);
			selectIndex = index;
			int num = selectIndex / 4;
			if (sortType == DanceSortType.DifficultySort)
			{
				num = ServerSortDic[selectIndex] / 4;
			}
			CurRow = num;
			m_TweenPos.from = m_TweenPos.transform.localPosition;
			m_TweenPos.to = Vector3.up * num * GameManager.Ins.MenuUnSelectHeight;
			m_TweenPos.ResetToBeginning();
			m_TweenPos.PlayForward();
			v_TargetPosition = Vector3.up * num * GameManager.Ins.MenuSelectedHeight;
			CurRowSelected = num;
		}
	}

	/// <summary>
	/// Runs ShowInfo once, 0.5 s after the last ShowDance call; a HideDance in between cancels it.
	/// </summary>
	public void FixedUpdate()
	{
		if (i_ShowVideo == 1 && Time.time - showTimeStamp >= 0.5f)
		{
			i_ShowVideo = 2;
			ShowInfo(showIndex);
		}
	}

	/// <summary>
	/// Each call restarts the delay, so fast selection changes open only the last item.
	/// </summary>
	public void ShowDance(int sIndex)
	{
		i_ShowVideo = 1;
		showTimeStamp = Time.time;
		showIndex = sIndex;
	}

	/// <summary>
	/// Cancels any pending show and hides the panel at once.
	/// </summary>
	public void HideDance(int sIndex)
	{
		i_ShowVideo = 0;
		showTimeStamp = Time.time;
		HideInfo(sIndex);
	}

	/// <summary>
	/// Only normal mode opens the panel. The grid is snapped to the selected-row offset, later rows
	/// are moved aside, and the info is filled before Show fades it in.
	/// </summary>
	private void ShowInfo(int selectedItem)
	{
		if (m_Mode == GameMode.NormalMode)
		{
			m_TweenPos.transform.localPosition = v_TargetPosition;
			MoveItemOut();
			m_DanceInfo.SetInfo(m_configs[selectedItem]);
			if (MenuDanceChoose.showVideo)
			{
				m_DanceInfo.ownPage.VideoPlayer.Play();
			}
			m_DanceInfo.Show();
			ShowCorrectInfo(selectedItem);
		}
	}

	/// <summary>
	/// Items in rows below the selected one drop 300 units. The check against OriPosition keeps an
	/// item that already moved from dropping again.
	/// </summary>
	private void MoveItemOut()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].RowId > CurRowSelected && items[i].transform.localPosition == items[i].OriPosition)
			{
				items[i].transform.localPosition = items[i].OriPosition - Vector3.up * 300f;
			}
		}
	}

	/// <summary>
	/// Puts every displaced item back on its recorded original position.
	/// </summary>
	private void MoveItemBack()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].transform.localPosition != items[i].OriPosition)
			{
				items[i].transform.localPosition = items[i].OriPosition;
			}
		}
	}

	private void HideInfo(int selectedItem)
	{
		if (m_Mode == GameMode.NormalMode)
		{
			HideCorrectInfo(selectedItem);
			m_DanceInfo.Hide();
			MoveItemBack();
			// A negative index skips refilling the panel; otherwise it is set again from
			// m_configs.
			if (selectedItem >= 0)
			{
				m_DanceInfo.SetInfo(m_configs[selectedItem]);
			}
		}
	}

	/// <summary>
	/// selectId is an item index, turned into a grid position in difficulty sort. For example,
	/// position 9 gives row 2, and both CurRow and CurRowSelected become 2.
	/// </summary>
	private void ShowCorrectLine(int selectId)
	{
		if (sortType == DanceSortType.DifficultySort)
		{
			selectId = ServerSortDic[selectId];
		}
		int num = selectId / 4;
		CurRow = num;
		m_TweenPos.from = m_TweenPos.transform.localPosition;
		m_TweenPos.to = Vector3.up * num * GameManager.Ins.MenuUnSelectHeight;
		m_TweenPos.ResetToBeginning();
		m_TweenPos.PlayForward();
		v_TargetPosition = Vector3.up * num * GameManager.Ins.MenuSelectedHeight;
		CurRowSelected = num;
	}

	private void ShowCorrectInfo(int selectId)
	{
		int row = selectId / 4;
		int nextRowStart = (row + 1) * 4;
		for (int i = nextRowStart; i < items.Count; i++)
		{
		}
	}

	private void HideCorrectInfo(int selectId)
	{
		int row = selectId / 4;
		int nextRowStart = (row + 1) * 4;
		for (int i = nextRowStart; i < items.Count; i++)
		{
		}
	}

	/// <summary>
	/// Scrolls to the row of item 0.
	/// </summary>
	public void Reset()
	{
		ShowCorrectLine(0);
	}
}
