using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Song library of the old home page (MenuHomePage): a row of type titles (ItemTagTitle) over one
/// page of songs per type (ItemMenuPage with its ItemContainer grid). Left/Right change the type on
/// the title row and move within a grid row in the page; Down enters the page and goes down a row;
/// Up goes up a row and from the first row back to the titles; Confirm opens the selected song
/// (ItemDance.onClick); Back returns to the home page's main menu.
/// </summary>
public abstract class MenuChooseBase : BaseUI
{
    public UIGrid m_TitleGrid;
    public GameObject m_PageRoot;

    protected List<ItemTagTitle> titles = new List<ItemTagTitle>();
    protected List<ItemMenuPage> pages = new List<ItemMenuPage>();
    protected int curPage = 0;
    protected bool inPage = false;

    /// <summary>
    /// Each type of the library that has songs: its key, shown name, and the page holding them.
    /// </summary>
    protected abstract void BuildPages();

    protected void AddPage(string typeKey, string typeName, GameMode mode, Action<ItemMenuPage> fill)
    {
        ItemTagTitle title = ItemTagTitle.OpenIt(typeName, m_TitleGrid.gameObject, titles.Count);
        title.SetClickAction(OnTitleClick);
        titles.Add(title);
        ItemMenuPage page = ItemMenuPage.Create(EAssetType.UIItem, "ItemMenuPage", m_PageRoot);
        page.Init(typeKey, mode);
        fill(page);
        page.gameObject.SetActive(false);
        pages.Add(page);
    }

    public override void Init()
    {
        BuildPages();
        m_TitleGrid.Reposition();
        ShowPage(0);
    }

    /// <summary>
    /// Takes the keys and focuses the title row.
    /// </summary>
    public void Selected()
    {
        GameManager.UIMgr.awakeLayer = layer;
        LeavePage();
        ShowPage(curPage);
    }

    private void OnTitleClick(int pageId)
    {
        LeavePage();
        ShowPage(pageId);
    }

    protected void ShowPage(int index)
    {
        if (index < 0 || index >= pages.Count)
        {
            return;
        }
        curPage = index;
        for (int i = 0; i < pages.Count; i++)
        {
            pages[i].gameObject.SetActive(i == index);
            if (i == index)
            {
                titles[i].SelectAt();
            }
            else
            {
                titles[i].UnSelected();
            }
        }
    }

    protected ItemContainer CurContainer
    {
        get { return pages.Count > 0 ? pages[curPage].mContainer : null; }
    }

    private void EnterPage()
    {
        ItemContainer container = CurContainer;
        if (container == null || container.items.Count == 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed);
            return;
        }
        inPage = true;
        titles[curPage].Selected();
        container.Select(0);
        AudioTip.Open(AudioTip.Audio_Click_Normal);
    }

    private void LeavePage()
    {
        if (!inPage)
        {
            return;
        }
        inPage = false;
        if (CurContainer != null)
        {
            CurContainer.UnSelect();
        }
        titles[curPage].SelectAt();
    }

    /// <summary>
    /// -1 or -2 from the container means an edge was hit.
    /// </summary>
    private void Moved(int result)
    {
        AudioTip.Open(result < 0 ? AudioTip.Audio_Click_Failed : AudioTip.Audio_Click_Normal);
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (inPage)
        {
            int result = CurContainer.SelectLast(true);
            if (result == -1)
            {
                // SelectLast cleared the selection at the left edge: keep the first item.
                CurContainer.Select(CurContainer.CurSelect);
            }
            Moved(result);
        }
        else
        {
            Moved(curPage > 0 ? 0 : -1);
            ShowPage(curPage - 1);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (inPage)
        {
            Moved(CurContainer.SelectNext(true));
        }
        else
        {
            Moved(curPage < pages.Count - 1 ? 0 : -2);
            ShowPage(curPage + 1);
        }
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (inPage)
        {
            Moved(CurContainer.SelectNextRow());
        }
        else
        {
            EnterPage();
        }
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (!inPage)
        {
            Moved(-1);
            return;
        }
        int result = CurContainer.SelectPreRow();
        if (result == -1)
        {
            LeavePage();
            AudioTip.Open(AudioTip.Audio_Click_Normal);
        }
        else
        {
            Moved(result);
        }
    }

    public override void NextPage()
    {
        if (!inPage)
        {
            EnterPage();
            return;
        }
        ItemContainer container = CurContainer;
        container.items[container.CurSelect].onClick();
    }

    public override void PrePage()
    {
        LeavePage();
        BackToHome();
    }

    /// <summary>
    /// Hands the keys back to the home page's main menu.
    /// </summary>
    protected abstract void BackToHome();
}
