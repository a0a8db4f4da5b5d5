/*
 * Builds and drives a paged grid of ItemDance tiles for one classic-library song tag, with a
 * fading load mask and a page scroll bar. Tiles come from InitUsbDance, which builds them in one
 * pass, or from the CreateDance coroutine, which spreads them over frames and is started by
 * InitDance when needInit is set or later by ShowPage. The selection is the index curSelectIndex
 * into danceList; SelectDance and the directional Select* methods change it and return the new
 * index or -1. Page changes go through CurPageIndex, which shifts the grid a page at a time and
 * updates the scroll bar, and isInitialized blocks navigation until the tiles exist.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ItemClassicPage : MonoBehaviour {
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
    /// Columns per row and rows per page, 4 × 3 = 12 tiles per page; InitUsbDance changes this to 5
    /// columns, 15 per page.
    /// </summary>
    private int ColumnLimit = 4;
    private int RowLimit = 3;
    private const int GridCellHeight = 274;
    private const int GridCellWidth = 252;
    /// <summary>
    /// Grid position for page 0; page n is raised by n × RowLimit × 274, e.g. page 1 is at y = 290
    /// + 822 = 1112.
    /// </summary>
    private Vector3 GridLocalPosition = new Vector3(-440, 290, 0);

    /// <summary>
    /// Computed by InitScrollBar; UpdateScrollBar divides by it minus one.
    /// </summary>
    private int totalPageCount;
    private int curPageIndex;

    private bool isInitialized;

    /// <summary>
    /// Holds the running CreateDance coroutine and is cleared when it ends, so ShowPage does not
    /// start a second build.
    /// </summary>
    private Coroutine createCor;
    private Tweener loadTw;

    public bool IsInit {
        get { return isInitialized; }
    }

    public int CurPageIndex {
        get { return curPageIndex; }
        // Only a changed value moves the grid and scroll bar; assigning the current page does
        // nothing.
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
    /// Pulls the selection back to the last tile when the list has shrunk, and returns -1 for an
    /// empty list.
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
    /// Sets the position directly because the CurPageIndex setter ignores an assignment of the page
    /// it already holds.
    /// </summary>
    public void ResetPagePosition() {
        grid.transform.localPosition = GridLocalPosition;
        CurPageIndex = 0;
    }

    /// <summary>
    /// Destroys existing tile objects and zeroes the counts, selection and page; it does not touch
    /// danceConfigs or isInitialized.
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
        // Clears previous tiles first, so a repeated call replaces the page contents.
        ResetData();
        scrollBar.transform.localPosition = new Vector3(450, 0, 0);
        pageScrollView = pageScroll;
        subTag = subTagNo.recNo;
        subTagName = subTagNo.recName;
        transform.name = subTagNo.recNo;

        // No configs means an empty page that is ready at once, so navigation returns -1 instead
        // of waiting forever.
        if (configs == null || configs.Count <= 0) {
            isInitialized = true;
            return;
        }

        danceConfigs = configs;
        danceCount = configs.Count;

        if (needInit) {
            createCor = StartCoroutine(CreateDance());
        } else {
            // Deferred build: ShowPage sees isInitialized false and starts CreateDance the first
            // time the page is shown.
            isInitialized = false;
        }
    }

    /// <summary>
    /// Creates one tile per config and waits for the end of the frame after every fifth tile (the
    /// counter resets once it passes 4). After a final reposition a frame later it sets up the
    /// scroll bar, fades the mask out, marks the page ready and calls finishAct.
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
            // "latest_songs" tiles get the "new" label and "hot_songs" tiles a 1-based rank, e.g.
            // the third tile shows 3.
            if (isNewTag) {
                item.Init(danceConfigs[i], "new");
            } else if (isHotTag) {
                item.Init(danceConfigs[i], i + 1);
            } else {
                item.Init(danceConfigs[i]);
            }
            danceList.Add(item);
            // Row is i / ColumnLimit and column is i % ColumnLimit, e.g. i = 6 with 4 columns is
            // row 1, column 2.
            item.SetRowColumn((int)(i / ColumnLimit), i % ColumnLimit);
            // Repositioning each time lets SetOriPosition record the tile's final grid slot.
            grid.Reposition();
            item.SetOriPosition();
            tempCount++;
            if (tempCount > 4) {
                tempCount = 0;
                yield return new WaitForEndOfFrame();
            }
        }

        yield return StartCoroutine(DelayGridReposition());
        InitScrollBar();

        ShowMask(false);
        // Set only at the end, so the Select* methods return -1 and DelaySelectDance keeps waiting
        // during the build.
        isInitialized = true;
        createCor = null;
        finishAct?.Invoke();
    }

    /// <summary>
    /// Fades the mask's alpha up to 1 over 0.3 s; hiding kills an unfinished fade-in and fades out
    /// from its current alpha.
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
    /// Builds every tile in one frame with a 5 × 3 layout. With no configs it returns before
    /// isInitialized is set, leaving navigation blocked.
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

            // When the USB list was truncated, the last tile becomes the "more" button.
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
    /// Looks up the config list, not the tiles, and returns null for any out-of-range index.
    /// </summary>
    public DanceStaticConfig GetDanceInfoByIndex(int index) {
        if (index < 0 || index > danceConfigs.Count - 1) {
            return null;
        }

        return danceConfigs[index];
    }

    /// <summary>
    /// Shows or hides the page root. If the page is built (or isInitShow is passed), hiding drops
    /// the current highlight; otherwise the first call builds the tiles and the same deselect runs
    /// after the build, using the state captured here.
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
    /// waitForInit defers the work to DelaySelectDance. isUpdateLine moves the grid through the
    /// CurPageIndex setter; otherwise only the page field and scroll bar change. The page is index
    /// / 12 in the default layout, e.g. 25 gives page 2.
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
    /// Checks once per frame until the page is built. With FocusLayer 0 the tile is highlighted; on
    /// other layers only the index is stored. It stops if the menu is not found.
    /// </summary>
    private IEnumerator DelaySelectDance(int index, bool isUpdateLine) {
        while (!isInitialized) {
            yield return null; // wait one frame
        }
        if (index < 0 || index > danceList.Count - 1) {
            yield break;
        }

        var menu = GameManager.UIMgr.Get<MenuClassicDance>();
        if (null != menu) {
            if (menu.FocusLayer == 0) {
                danceList[curSelectIndex].Selected(false);
                danceList[curSelectIndex = index].Selected(true);
            } else {
                curSelectIndex = index;
            }
        } else {
            //MenuClassicDance Destroy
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
    /// The index only gates the call; it is the current selection's highlight that is cleared.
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
    /// Waits one frame, then repositions; `this == null` is Unity's check for a destroyed
    /// component.
    /// </summary>
    public IEnumerator DelayGridReposition() {
        if (this == null) {
            yield break;
        }
        yield return null;
        grid.Reposition();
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
    /// Recomputes the page count and scroll bar, then clamps the selection to the new last index;
    /// returns -1 once the list is empty.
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
    /// Rebuilds the page from the favorites data in the classic library and builds tiles
    /// immediately.
    /// </summary>
    public void ResetDanceList(UIScrollView pageScrollView) {
        foreach (var itemDance in danceList) {
            Destroy(itemDance.gameObject);
        }
        InitDance(GameManager.FavoritesTagInfo, GameManager.StaticDataMgr.ClassicLibDict[GameManager.FavoritesTagInfo.recNo], pageScrollView, true);
    }

    #region Select

    /// <summary>
    /// Refuses at a row's first column, e.g. index 8 with 4 columns returns -1.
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
    /// Moves across the end of a row onto the next one, e.g. 7 to 8.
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
    /// Moves up a row within a page. From a page's top row it moves back a whole page, e.g. 14 → 2,
    /// and decrements the page.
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
    /// Moves down a row within a page. From a bottom row it jumps one page down, or to the same
    /// column in the last row if that is beyond the end, or one row above that. Example with 18
    /// tiles: from 10, 22 and then 18 are beyond 17, so it lands on 14 on page 1.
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

        // No tile straight below but a later row exists, so it jumps to the last tile, e.g. 18
        // tiles from 15 goes to 17 on page 1.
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
        // Pages are tiles ÷ rows ÷ columns rounded up, e.g. 30 tiles gives 3 pages and a bar size
        // of about 0.33. One page gives 1, and zero tiles gives infinity; in both cases the bar is
        // hidden.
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
        // Maps the page index onto 0..1, e.g. the last page of 3 gives 2 / 2 = 1.
        scrollBar.value = CurPageIndex / (float)(totalPageCount - 1);
    }

    private void HideScrollBar() {
        scrollBar.alpha = 0;
    }

    #endregion

    /// <summary>
    /// Destroys each tile's danceTex object and empties danceList; the tile GameObjects are left
    /// alone by this call.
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
