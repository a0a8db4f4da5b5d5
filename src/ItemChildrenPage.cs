/*
 * Builds and drives a paged grid of ItemDance tiles for one song tag, with a fading load mask and
 * a page scroll bar. Tiles come from InitUsbDance, which builds them all at once, or from the
 * CreateDance coroutine, which spreads the work over frames and is started by InitDance when
 * needInit is set or later by ShowPage. A single index, curSelectIndex, points into danceList;
 * SelectDance and the four Select* moves change it and return the new index, or -1 when the move
 * is refused. Page changes go through CurPageIndex, which shifts the grid by whole pages and
 * refreshes the scroll bar, while isInitialized blocks navigation until the tiles exist.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ItemChildrenPage : MonoBehaviour {
    public UIScrollBar scrollBar;
    public UIGrid grid;
    public GameObject pageRoot;
    public UIPanel loadMsk;

    private UIScrollView pageScrollView;
    private string subTag;
    private string subTagName;
    private int danceCount;
    private int curSelectIndex;
    private List<ItemDance> danceList = new List<ItemDance>();
    private List<DanceStaticConfig> danceConfigs = new List<DanceStaticConfig>();
    /// <summary>
    /// Tiles per row and rows per page, so a page holds 4 × 3 = 12 tiles; InitUsbDance switches to
    /// 5 columns, giving 15 per page.
    /// </summary>
    private int ColumnLimit = 4;
    private int RowLimit = 3;
    private const int GridCellHeight = 274;
    private const int GridCellWidth = 252;
    /// <summary>
    /// Grid position for page 0; page n sits n × RowLimit × GridCellHeight higher, e.g. page 2 is
    /// at y = 290 + 2 × 3 × 274 = 1934.
    /// </summary>
    private Vector3 GridLocalPosition = new Vector3(-440, 290, 0);

    /// <summary>
    /// Set by InitScrollBar as the page count rounded up; UpdateScrollBar divides by it minus one.
    /// </summary>
    private int totalPageCount;
    private int curPageIndex;

    private bool isInitialized;

    /// <summary>
    /// Non-null while CreateDance runs, so ShowPage does not start a second build.
    /// </summary>
    private Coroutine createCor;
    private Tweener loadTw;

    public bool IsInit {
        get { return isInitialized; }
    }

    public int CurPageIndex {
        get { return curPageIndex; }
        // Acts only on a real change, so assigning the current page neither moves the grid nor
        // touches the scroll bar.
        set {
            if (value != curPageIndex) {
                curPageIndex = value;
                UpdateScrollBar();
                grid.transform.localPosition = GridLocalPosition + new Vector3(0, curPageIndex * RowLimit * GridCellHeight, 0);
            }
        }
    }

    public int DanceCount {
        get { return danceCount; }
    }

    public string SubTagNo {
        get { return subTag; }
    }

    public string SubTagName {
        get { return subTagName; }
    }

    #region DataHandle

    /// <summary>
    /// Clamps the selection to the last tile when the list has shrunk below it, and returns -1 when
    /// there are no tiles.
    /// </summary>
    public int RecoverCurSelect() {
        if (curSelectIndex >= danceList.Count) {
            curSelectIndex = danceList.Count - 1;
        }
        if (danceList.Count > 0) {
            return curSelectIndex;
        }
        return -1;
    }

    /// <summary>
    /// The grid is placed explicitly because the CurPageIndex setter does nothing when the page is
    /// already 0.
    /// </summary>
    public void ResetPagePosition() {
        grid.transform.localPosition = GridLocalPosition;
        CurPageIndex = 0;
    }

    /// <summary>
    /// Destroys the tile objects and zeroes counters and selection; danceConfigs and isInitialized
    /// are left for the caller to set.
    /// </summary>
    private void ResetData() {
        if (danceList.Count > 0) {
            foreach (var dance in danceList) {
                Destroy(dance.gameObject);
            }
        }

        danceList.Clear();
        curSelectIndex = 0;
        danceCount = 0;
        totalPageCount = 0;
        curPageIndex = 0;
    }

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="configs">未做任何数据过滤的数据</param>
    public void InitDance(SubTagInfo subTagNo, List<DanceStaticConfig> configs, UIScrollView pageScroll, bool needInit = false) {
        // Clears previous tiles first, so calling this again replaces the page contents.
        ResetData();
        scrollBar.transform.localPosition = new Vector3(450, 0, 0);
        pageScrollView = pageScroll;
        subTag = subTagNo.recNo;
        subTagName = subTagNo.recName;
        transform.name = subTagNo.recNo;

        // An empty or null tag counts as ready at once with no tiles, so navigation returns -1
        // instead of waiting.
        if (configs == null || configs.Count <= 0) {
            isInitialized = true;
            return;
        }

        danceConfigs = configs;
        danceCount = configs.Count;

        if (needInit) {
            createCor = StartCoroutine(CreateDance());
        } else {
            // Leaves the page unbuilt; the first ShowPage call sees isInitialized false and starts
            // CreateDance.
            isInitialized = false;
        }
    }

    /// <summary>
    /// Instantiates one tile per config under the grid and waits for the end of the frame after
    /// every seventh tile (the counter resets once it passes 6). Then it repositions once more,
    /// sets up the scroll bar, fades the mask out and marks the page initialized before calling
    /// finishAct.
    /// </summary>
    private IEnumerator CreateDance(System.Action finishAct = null) {
        ShowMask(true);
        var danceGO = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance");
        bool isNewTag = subTag.Equals("latest_songs");
        bool isHotTag = subTag.Equals("hot_songs");
        grid.maxPerLine = ColumnLimit;
        grid.cellHeight = 274;
        grid.cellWidth = 252;
        grid.transform.localPosition = GridLocalPosition;

        var tempCount = 0;
        for (var i = 0; i < danceCount; i++) {
            var go = Instantiate(danceGO, grid.transform);
            var item = go.GetComponent<ItemDance>();
            item.NormalSortIndex = i;
            // "latest_songs" tiles get the "new" label, and "hot_songs" tiles get a 1-based rank,
            // e.g. index 0 shows 1.
            if (isNewTag) {
                item.Init(danceConfigs[i], "new");
            } else if (isHotTag) {
                item.Init(danceConfigs[i], i + 1);
            } else {
                item.Init(danceConfigs[i]);
            }
            danceList.Add(item);
            // Row is i / ColumnLimit and column is i % ColumnLimit, e.g. i = 9 with 4 columns is
            // row 2, column 1.
            item.SetRowColumn((int)(i / ColumnLimit), i % ColumnLimit);
            // Repositioning before SetOriPosition makes each tile record its final slot in the
            // grid.
            grid.Reposition();
            item.SetOriPosition();
            tempCount++;
            if (tempCount > 6) {
                tempCount = 0;
                yield return new WaitForEndOfFrame();
            }
        }

        yield return StartCoroutine(DelayGridReposition());
        InitScrollBar();

        ShowMask(false);
        // Set only after every tile exists, so the Select* methods and DelaySelectDance see a
        // complete danceList.
        isInitialized = true;
        createCor = null;
        finishAct?.Invoke();
    }

    /// <summary>
    /// Fades the mask in from 0 to 1 over 0.3 s; hiding kills a fade-in still running and fades out
    /// from whatever alpha it reached.
    /// </summary>
    private void ShowMask(bool state) {
        if (state) {
            loadMsk.alpha = 0;
            loadTw = DOTween.To(value => { loadMsk.alpha = value; }, 0, 1, 0.3f).Play();
        } else {
            if (loadTw != null && loadTw.IsPlaying()) {
                loadTw.Kill();
            }
            loadTw = DOTween.To(value => { loadMsk.alpha = value; }, loadMsk.alpha, 0, 0.3f).Play();
        }
    }

    /// <summary>
    /// Builds every tile in one frame with a 5-column layout. With no configs it returns without
    /// setting isInitialized, so navigation stays blocked.
    /// </summary>
    public void InitUsbDance(List<DanceStaticConfig> configs, bool isUsbExceededLimit) {
        ResetData();
        ColumnLimit = 5;
        RowLimit = 3;

        scrollBar.transform.localPosition = new Vector3(960, 0, 0);

        subTag = "usb_songs";
        subTagName = GameManager.UsbTagInfo.recName;
        transform.name = "usb_songs";

        if (null == configs || configs.Count <= 0) {
            return;
        }

        danceConfigs = configs;
        var danceGO = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemDance");
        danceCount = configs.Count;
        for (var i = 0; i < danceCount; i++) {
            var go = Instantiate(danceGO, grid.transform);
            var item = go.GetComponent<ItemDance>();
            item.NormalSortIndex = i;

            // When the USB list was cut off, the last tile is flagged as the "more" button.
            if (i == danceCount - 1 && isUsbExceededLimit) {
                item.IsUsbMoreDanceBtn = true;
            }
            item.Init(configs[i]);
            danceList.Add(item);
            item.SetRowColumn((int)(i / ColumnLimit), i % ColumnLimit);
        }

        grid.maxPerLine = ColumnLimit;
        grid.cellHeight = 274;
        grid.cellWidth = 252;
        grid.transform.localPosition = GridLocalPosition;
        // Tiles are positioned now so SetOriPosition records the final grid position, and once
        // more a frame later.
        grid.Reposition();
        StartCoroutine(DelayGridReposition());
        foreach (var item in danceList) {
            item.SetOriPosition();
        }

        InitScrollBar();
        isInitialized = true;
    }

    /// <summary>
    /// Reads the config list rather than the tiles, returning null for any out-of-range index.
    /// </summary>
    public DanceStaticConfig GetDanceInfoByIndex(int index) {
        if (index < 0 || index > danceConfigs.Count - 1) {
            return null;
        }

        return danceConfigs[index];
    }

    public DanceStaticConfig CurDanceInfo {
        get {
            // Returns null instead of throwing when the selection is out of range, e.g. on an
            // empty page.
            if (curSelectIndex >= 0 && curSelectIndex < danceConfigs.Count) {
                return danceConfigs[curSelectIndex];
            }

            return null;
        }
    }

    /// <summary>
    /// Shows or hides the page root. If the page is built (or isInitShow is passed), hiding just
    /// drops the current highlight; otherwise the first call builds the tiles and the same deselect
    /// runs in the completion callback, using the state captured at call time.
    /// </summary>
    public void ShowPage(bool state, bool isInitShow = false) {
        pageRoot.SetActive(state);
        if (isInitShow || isInitialized) {
            if (!state && danceList.Count > 0) {
                danceList[curSelectIndex].Selected(false);
            }

        } else {
            if (null == createCor) {
                createCor = StartCoroutine(CreateDance(() => {
                    if (!state && danceList.Count > 0) {
                        danceList[curSelectIndex].Selected(false);
                    }
                }));
            }
        }
    }

    public void UpdateLockState() {
        if (null == danceList) {
            return;
        }

        foreach (var item in danceList) {
            item.SetLock();
        }
    }

    /// <summary>
    /// With waitForInit the selection is deferred until the build finishes. isUpdateLine goes
    /// through the CurPageIndex setter and moves the grid; otherwise only the field and scroll bar
    /// change. The page is index / (RowLimit × ColumnLimit), e.g. 13 / 12 = page 1.
    /// </summary>
    public void SelectDance(int index, bool isUpdateLine = true, bool waitForInit = false) {
        if (waitForInit) {
            StartCoroutine(DelaySelectDance(index, isUpdateLine));
            return;
        }

        if (index < 0 || index > danceList.Count - 1) {
            return;
        }

        danceList[curSelectIndex].Selected(false);
        danceList[curSelectIndex = index].Selected(true);

        if (isUpdateLine) {
            CurPageIndex = (int)(curSelectIndex / (RowLimit * ColumnLimit));
        } else {
            curPageIndex = (int)(curSelectIndex / (RowLimit * ColumnLimit));
            UpdateScrollBar();
        }
    }

    /// <summary>
    /// Polls once per frame until initialized. While the menu's FocusLayer is 0 the tile is
    /// highlighted; on other layers only the index is stored, so no tile is highlighted yet.
    /// </summary>
    private IEnumerator DelaySelectDance(int index, bool isUpdateLine) {
        while (!isInitialized) {
            yield return null; // wait one frame
        }
        if (index < 0 || index > danceList.Count - 1) {
            yield break;
        }

        var menu = GameManager.UIMgr.Get<MenuChildrenDance>();
        if (null != menu) {
            if (menu.FocusLayer == 0) {
                danceList[curSelectIndex].Selected(false);
                danceList[curSelectIndex = index].Selected(true);
            } else {
                curSelectIndex = index;
            }
        } else {
            //MenuChildrenDance Destroy
            yield break;
        }

        if (isUpdateLine) {
            CurPageIndex = (int)(curSelectIndex / (RowLimit * ColumnLimit));
        } else {
            curPageIndex = (int)(curSelectIndex / (RowLimit * ColumnLimit));
            UpdateScrollBar();
        }
    }

    /// <summary>
    /// The index is used only for the range check; the highlight removed is the one on the current
    /// selection.
    /// </summary>
    public void UnSelectDance(int index) {
        if (index < 0 || index > danceList.Count - 1) {
            return;
        }

        danceList[curSelectIndex].Selected(false);
    }

    public void UnSelectAll() {
        foreach (var dance in danceList) {
            dance.Selected(false);
        }
    }

    /// <summary>
    /// Waits one frame before repositioning; the `this == null` test uses Unity's destroyed-object
    /// comparison.
    /// </summary>
    public IEnumerator DelayGridReposition() {
        if (this == null) {
            yield break;
        }
        yield return null;
        grid.Reposition();
    }

    /// <summary>
    /// Falls back to white when the page has no tiles.
    /// </summary>
    public Color CurDanceColor {
        get {
            if (danceList.Count > 0) {
                return danceList[curSelectIndex].DanceColor;
            }

            return Color.white;
        }
    }

    public void CloseDanceMenu(int index) {
        if (index >= 0 && index < danceList.Count) {
            danceList[index].IsOpenMenu = false;
        }
    }

    public ItemDance CurItemDance {
        get { return danceList[curSelectIndex]; }
    }

    public bool IsOpenDanceMenu {
        get {
            return danceList[curSelectIndex].IsOpenMenu;
        }
        set {
            if (curSelectIndex >= 0 && curSelectIndex < danceList.Count) {
                danceList[curSelectIndex].IsOpenMenu = value;
            }
        }
    }

    /// <summary>
    /// Recomputes page count and scroll bar for the shorter list, then clamps the selection to the
    /// new last index; returns -1 once the list is empty.
    /// </summary>
    public int RemoveDance(int index) {
        if (index >= 0 && index < danceList.Count) {
            danceList.RemoveAt(index);
            danceCount = danceList.Count;
        }

        InitScrollBar();

        if (danceList.Count > 0) {
            if (curSelectIndex >= danceList.Count) {
                curSelectIndex = danceList.Count - 1;
            }
        } else {
            return -1;
        }

        return curSelectIndex;
    }

    /// <summary>
    /// Rebuilds the page from the favorites tag data, building tiles immediately.
    /// </summary>
    public void ResetDanceList(UIScrollView pageScrollView) {
        foreach (var itemDance in danceList) {
            Destroy(itemDance.gameObject);
        }
        InitDance(GameManager.FavoritesTagInfo, GameManager.StaticDataMgr.ChildrenLibDict[GameManager.FavoritesTagInfo.recNo], pageScrollView, true);
    }

    #region Select

    /// <summary>
    /// Stops at the first column of a row, so with 4 columns index 4 returns -1 instead of wrapping
    /// to index 3.
    /// </summary>
    public int SelectLeft() {
        if (!isInitialized) {
            return -1;
        }

        if (curSelectIndex % ColumnLimit != 0) {
            danceList[curSelectIndex].Selected(false);
            danceList[curSelectIndex -= 1].Selected(true);
            return curSelectIndex;
        }

        return -1;
    }

    /// <summary>
    /// Unlike SelectLeft, this moves across row ends, e.g. 3 to 4.
    /// </summary>
    public int SelectRight() {
        if (!isInitialized) {
            return -1;
        }

        if (curSelectIndex < danceCount - 1) {
            danceList[curSelectIndex].Selected(false);
            danceList[curSelectIndex += 1].Selected(true);
            // Moving right past the last tile of a page advances a page.
            if (curSelectIndex % (ColumnLimit * RowLimit) == 0) {
                CurPageIndex++;
            }
            return curSelectIndex;
        }

        return -1;
    }

    /// <summary>
    /// Inside a page it moves up one row. From the top row of a later page it moves back one full
    /// page, e.g. 13 → 1 with 12 per page, and lowers the page index.
    /// </summary>
    public int SelectUp() {
        if (!isInitialized) {
            return -1;
        }

        if (curSelectIndex > ColumnLimit - 1) {
            danceList[curSelectIndex].Selected(false);
            if ((curSelectIndex / ColumnLimit) % RowLimit != 0) {
                danceList[curSelectIndex -= ColumnLimit].Selected(true);
                return curSelectIndex;
            }

            danceList[curSelectIndex -= ColumnLimit * RowLimit].Selected(true);
            CurPageIndex--;
            return curSelectIndex;
        }

        return -1;
    }

    /// <summary>
    /// Inside a page it moves down one row. From a page's bottom row it moves a full page down, or
    /// to the same column in the last row if that is beyond the end, or one row higher. Example
    /// with 22 tiles and 4 columns: from 11, 23 is beyond 21, the same column in row 5 is also 23,
    /// so it lands on 19 and the page becomes 1.
    /// </summary>
    public int SelectDown() {
        if (!isInitialized) {
            return -1;
        }

        if (curSelectIndex + ColumnLimit < danceCount) {
            danceList[curSelectIndex].Selected(false);
            if ((curSelectIndex / ColumnLimit) % RowLimit != RowLimit - 1) {
                danceList[curSelectIndex += ColumnLimit].Selected(true);
                return curSelectIndex;
            }

            var temp = curSelectIndex + ColumnLimit * RowLimit;
            if (temp > danceCount - 1) {
                temp = ((danceCount - 1) / ColumnLimit) * ColumnLimit + curSelectIndex % ColumnLimit;
                if (temp > danceCount - 1) {
                    temp -= ColumnLimit;
                }
            }

            danceList[curSelectIndex = temp].Selected(true);
            CurPageIndex++;

            return curSelectIndex;
        }

        // No tile directly below but a later row exists, so it jumps to the last tile, e.g. 22
        // tiles from 19 goes to 21 and page 21 / 12 = 1.
        if ((curSelectIndex / ColumnLimit) != ((danceCount - 1) / ColumnLimit)) {
            danceList[curSelectIndex].Selected(false);
            danceList[curSelectIndex = danceCount - 1].Selected(true);
            CurPageIndex = (int)(curSelectIndex / (ColumnLimit * RowLimit));
            return curSelectIndex;
        }

        return -1;
    }

    #endregion

    #region ScrollBar

    private void InitScrollBar() {
        // Pages are tiles ÷ rows ÷ columns rounded up, e.g. 22 tiles at 12 per page gives 2 pages
        // and a bar size of 0.5. One page gives 1, and zero tiles gives an infinite size; in both
        // cases the bar is hidden.
        totalPageCount = (int)Mathf.CeilToInt(((float)danceCount / RowLimit) / ColumnLimit);
        var barSize = 1f / totalPageCount;

        if (barSize < 1f) {
            scrollBar.barSize = barSize;
            scrollBar.alpha = 1;
            UpdateScrollBar();
        } else {
            scrollBar.alpha = 0;
        }
    }

    private void UpdateScrollBar() {
        // Maps the page index onto 0..1, e.g. page 1 of 3 gives 0.5.
        scrollBar.value = CurPageIndex / (float)(totalPageCount - 1);
    }

    private void HideScrollBar() {
        scrollBar.alpha = 0;
    }

    #endregion

    /// <summary>
    /// Destroys each tile's danceTex object and empties danceList; the tile GameObjects themselves
    /// are not destroyed by this call.
    /// </summary>
    public void ReleaseAssets() {
        foreach (var dance in danceList) {
            Destroy(dance.danceTex);
        }
        danceList.Clear();
    }

    public void ClearDance() {
        HideScrollBar();
        ResetData();
    }
}
