/*
 * Supplies the children's library to MenuDanceLibrary: the tags, sub-tags and dances come from
 * StaticDataMgr's children tables, while the start tag and the favourites-changed flag live on
 * GameManager.Ins. The base class calls CreatePage once per sub-tag, and this class instantiates
 * an ItemChildrenPage for it and wraps it in ChildrenPage, so the base drives every page through
 * DancePage alone. ShowDanceInfo extends the base panel by tinting infoBg with the selected tile's
 * colour.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Children's dance list (MenuDanceLibrary): one ItemChildrenPage per sub-tag of the children's
/// library; the details panel takes the colour of the selected tile.
/// </summary>
public class MenuChildrenDance : MenuDanceLibrary<MenuChildrenDance>
{
    /// <summary>
    /// Background of the details panel; it is recoloured on every ShowDanceInfo call.
    /// </summary>
    public UISprite infoBg;

    protected override DanceLibrary Library => DanceLibrary.Children;
    protected override string ListName => "儿童舞曲列表";
    protected override List<string> MainTagList => GameManager.StaticDataMgr.ChildrenMainTagList;
    protected override Dictionary<string, List<SubTagInfo>> SubTagDict => GameManager.StaticDataMgr.ChildrenSubTagDict;
    protected override Dictionary<string, List<DanceStaticConfig>> LibDict => GameManager.StaticDataMgr.ChildrenLibDict;
    protected override string PagePrefabName => "ItemChildrenPage";
    /// <summary>
    /// Used only when the last entered tag is not found, and the base clamps it to the page count
    /// first.
    /// </summary>
    protected override int StartTagIndex => GameManager.Ins.ChildrenTagIndex;

    /// <summary>
    /// The base clears this flag once it has rebuilt the favourites page.
    /// </summary>
    protected override bool IsFavChanged
    {
        get { return GameManager.Ins.IsChildrenFavChanged; }
        set { GameManager.Ins.IsChildrenFavChanged = value; }
    }

    protected override DancePage CreatePage(GameObject prefab, SubTagInfo subTag, List<DanceStaticConfig> configs)
    {
        // The base hides the page with ShowPage(false, true) as soon as this returns.
        ItemChildrenPage page = Instantiate(prefab, pageRoot).GetComponent<ItemChildrenPage>();
        page.InitDance(subTag, configs, pageScrollView);
        return new ChildrenPage(page);
    }

    protected override void ShowDanceInfo(DanceStaticConfig config)
    {
        // The cast below holds because this class's CreatePage only ever returns ChildrenPage.
        base.ShowDanceInfo(config);
        // The panel takes the tile's colour (poetry, English or the default pink).
        infoBg.color = ((ChildrenPage)CurPage).CurDanceColor;
    }

    /// <summary>
    /// Forwards every DancePage member to the wrapped page and adds CurDanceColor for
    /// ShowDanceInfo.
    /// </summary>
    private sealed class ChildrenPage : DancePage
    {
        private readonly ItemChildrenPage page;

        public ChildrenPage(ItemChildrenPage page)
        {
            this.page = page;
        }

        public Color CurDanceColor => page.CurDanceColor;

        public override bool IsInit => page.IsInit;
        public override int DanceCount => page.DanceCount;
        public override string SubTagNo => page.SubTagNo;
        public override string SubTagName => page.SubTagName;
        public override ItemDance CurItemDance => page.CurItemDance;

        public override bool IsOpenDanceMenu
        {
            get { return page.IsOpenDanceMenu; }
            set { page.IsOpenDanceMenu = value; }
        }

        public override void ShowPage(bool state, bool isInitShow) => page.ShowPage(state, isInitShow);
        public override int RecoverCurSelect() => page.RecoverCurSelect();
        public override void SelectDance(int index, bool isUpdateLine, bool waitForInit) => page.SelectDance(index, isUpdateLine, waitForInit);
        public override void UnSelectAll() => page.UnSelectAll();
        public override void CloseDanceMenu(int index) => page.CloseDanceMenu(index);
        public override DanceStaticConfig GetDanceInfoByIndex(int index) => page.GetDanceInfoByIndex(index);
        public override void ResetDanceList(UIScrollView pageScrollView) => page.ResetDanceList(pageScrollView);
        public override void UpdateLockState() => page.UpdateLockState();
        public override void ReleaseAssets() => page.ReleaseAssets();
        /// <summary>
        /// These return the new tile index, or a negative value when the move leaves the grid,
        /// which the base treats as leaving it.
        /// </summary>
        public override int SelectLeft() => page.SelectLeft();
        public override int SelectRight() => page.SelectRight();
        public override int SelectUp() => page.SelectUp();
        public override int SelectDown() => page.SelectDown();
    }
}
