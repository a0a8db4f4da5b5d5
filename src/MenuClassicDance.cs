/*
 * Supplies the classic library to MenuDanceLibrary from StaticDataMgr's classic tables, with the
 * start tag and favourites flag on GameManager.Ins. CreatePage instantiates an ItemClassicPage for
 * each sub-tag the base walks through and wraps it in ClassicPage, which forwards each DancePage
 * member to it. The USB sub-tag is set up differently from the others.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Classic dance list (MenuDanceLibrary): one ItemClassicPage per sub-tag of the classic library;
/// the USB tag's page lists the songs of a USB drive.
/// </summary>
public class MenuClassicDance : MenuDanceLibrary<MenuClassicDance>
{
    protected override DanceLibrary Library => DanceLibrary.Classic;
    protected override string ListName => "经典舞曲列表";
    protected override List<string> MainTagList => GameManager.StaticDataMgr.ClassicMainTagList;
    protected override Dictionary<string, List<SubTagInfo>> SubTagDict => GameManager.StaticDataMgr.ClassicSubTagDict;
    protected override Dictionary<string, List<DanceStaticConfig>> LibDict => GameManager.StaticDataMgr.ClassicLibDict;
    protected override string PagePrefabName => "ItemClassicPage";
    /// <summary>
    /// Read only when no earlier entered tag matches a page; the base clamps it into range.
    /// </summary>
    protected override int StartTagIndex => GameManager.Ins.ClassicTagIndex;

    /// <summary>
    /// Cleared by the base after it rebuilds the favourites page.
    /// </summary>
    protected override bool IsFavChanged
    {
        get { return GameManager.Ins.IsClassicFavChanged; }
        set { GameManager.Ins.IsClassicFavChanged = value; }
    }

    protected override DancePage CreatePage(GameObject prefab, SubTagInfo subTag, List<DanceStaticConfig> configs)
    {
        ItemClassicPage page = Instantiate(prefab, pageRoot).GetComponent<ItemClassicPage>();
        // The USB tag is recognised by its recNo alone; every other sub-tag takes the InitDance
        // branch.
        if (subTag.recNo.Equals(GameManager.UsbTagInfo.recNo))
        {
            // The flag is true when the drive's dance count exceeds the account's materialNum; for
            // example, 12 against 10 gives true, and 10 against 10 gives false.
            page.InitUsbDance(configs, DanceNetwork.UsbDanceCount > GameManager.Ins.AccountMgr.userData.materialNum);
        }
        else
        {
            page.InitDance(subTag, configs, pageScrollView);
        }
        return new ClassicPage(page);
    }

    /// <summary>
    /// Unlike the children's wrapper it adds nothing, so the base ShowDanceInfo is used unchanged.
    /// </summary>
    private sealed class ClassicPage : DancePage
    {
        private readonly ItemClassicPage page;

        public ClassicPage(ItemClassicPage page)
        {
            this.page = page;
        }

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
        public override int SelectLeft() => page.SelectLeft();
        public override int SelectRight() => page.SelectRight();
        public override int SelectUp() => page.SelectUp();
        public override int SelectDown() => page.SelectDown();
    }
}
