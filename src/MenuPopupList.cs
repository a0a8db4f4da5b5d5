/* 多功能弹窗，切换当前属性
*/
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuPopupList : BaseUI
{
    System.Action backAct;

    public UILabel Lb_Title;
    public List<ItemOptionBtn> OptionBtns;

    public UIGrid mGrid;

    /// <summary>
    /// Index of the highlighted button. InitOptions sets it to 0, and the left and right handlers
    /// wrap it within 0..ValidBtnsNum-1.
    /// </summary>
    int SelectIndex;
    /// <summary>
    /// Number of buttons actually in use, which is the smaller of the option count and the button
    /// count.
    /// </summary>
    int ValidBtnsNum;
    
    private int oldLayer;

    public override void Init()
    {
        layer = 2;
        oldLayer = GameManager.UIMgr.awakeLayer;
        // The previous awakeLayer is saved here so that Hide, Close and CloseIt can restore it.
        GameManager.UIMgr.awakeLayer = layer;
    }

    void Update()
    {
        if (GameManager.VideoMgr != null)
        {
            if (GameManager.Ins.VideoType == 1)
            {
                if (GameManager.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                {
                    GameManager.VideoMgr.mVideoPlayer.Pause();
                }
            }
        }
    }

    public void OnHoverOver(GameObject go)
    {
        for (int i = 0; i < ValidBtnsNum; ++i)
        {
            // Matches by GameObject name among the used buttons only. Each match is selected, so
            // if names repeat, the last match becomes SelectIndex.
            if (go.name.Equals(OptionBtns[i].name))
            {
                SelectIndex = i;
                OptionBtns[i].Select();
            }
        }
    }

    public void OnHoverOut()
    {
        // SelectIndex is left unchanged, so NextPage still runs the option that was last
        // highlighted.
        OptionBtns[SelectIndex].Unselect();
    }

    public static void OpenIt(string title, List<OptionEvtClass> _options, System.Action backAct)
    {
        MenuPopupList mpb = GameManager.UIMgr.Add<MenuPopupList>();
        mpb.backAct = backAct;
        mpb.Lb_Title.text = title;
        mpb.InitOptions(_options);
    }

    public static void CloseIt()
    {
        MenuPopupList mpb = GameManager.UIMgr.Get<MenuPopupList>();
        if(mpb != null){
			GameManager.UIMgr.awakeLayer = mpb.oldLayer;
			GameManager.UIMgr.Close<MenuPopupList>(true);
		}else if(GameManager.UIMgr.awakeLayer == 2){
			//normal layer means kill all uinotinit
			GameManager.UIMgr.awakeLayer = 0;
			Debug.LogError("Error: dont Find MenuPopupBox, so Reset awakeLayer");
		}
    }

    public void InitOptions(List<OptionEvtClass> _options)
    {
        // Options beyond the available buttons are dropped: 5 options with 4 buttons gives 4.
        ValidBtnsNum = _options.Count > OptionBtns.Count ? OptionBtns.Count : _options.Count;

        for (int i = 0; i < OptionBtns.Count; ++i)
        {
            if (i < ValidBtnsNum)
            {
                OptionBtns[i].Show();
                OptionBtns[i].Set(_options[i].m_name, _options[i].m_action, false);
            }
            else
            {
                OptionBtns[i].Hide();
            }
        }
        SelectIndex = 0;
        // Button 0 is selected even when no options were given.
        OptionBtns[SelectIndex].Select();

        // Fewer buttons get wider cells: 2 buttons give 450, 3 give 350, and any other count gives
        // 270.
        mGrid.cellWidth = (ValidBtnsNum == 2) ? 450 : (ValidBtnsNum == 3 ? 350 : 270);
        mGrid.Reposition();
    }

    public void Hide()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        gameObject.SetActive(false);
    }

    public void Close()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        Destroy(gameObject);
    }
    
	protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
	{
		// The post-decrement unselects the current button before moving. With 3 buttons, index 0
		// becomes -1 and wraps to 2.
		OptionBtns[SelectIndex--].Unselect();
		if (SelectIndex < 0)
		{
			SelectIndex = ValidBtnsNum - 1;
		}
		OptionBtns[SelectIndex].Select();
    }

	protected override void Ins_RightBtnEvent(object sender, EventArgs e)
	{
		// With 3 buttons, index 2 is unselected, becomes 3 and wraps to 0.
		OptionBtns[SelectIndex++].Unselect();
		if (SelectIndex > ValidBtnsNum - 1)
		{
			SelectIndex = 0;
		}
		OptionBtns[SelectIndex].Select();
    }

    public override void PrePage()
    {
        // The caller's back callback runs before the popup closes.
        if (backAct != null)
        {
            backAct();
        }
        CloseIt();
    }

    public override void NextPage()
    {
        // Executes the highlighted option's action, then closes the popup and restores awakeLayer.
        OptionBtns[SelectIndex].Excute();
        CloseIt();
    }
}

public class OptionEvtClass
{
    public string m_name;
    public System.Action m_action;
    public string m_desc;

    public OptionEvtClass(string mName, System.Action _act)
    {
        m_name = mName;
        m_action = _act;
        // m_desc starts empty, and InitOptions reads only m_name and m_action.
        m_desc = string.Empty;
    }
}
