/*
 * Runs a user-agreement dialog that is driven by controller input. Init plays an open animation
 * and switches the UI manager's awake layer to 2, restoring the previous layer on close. It also
 * loads the privacy text, with a TV variant, and works out how many pages each text has. The
 * buttons form a grid: each btnList entry is a row, and curBtnIndex remembers the chosen button in
 * every row. Up and down move between rows, or scroll an open text panel page by page, while left
 * and right move within a row. Agreeing saves a PlayerPrefs flag, runs the callback and closes the
 * dialog; disagreeing clears all UI and quits the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MenuUserProtocol : BaseUI
{
    /// <summary>
    /// Holds the instance created by OpenIt and is cleared again in Close.
    /// </summary>
    private static MenuUserProtocol userProtocol = null;

    [SerializeField]
    private Transform uiRoot;

    [SerializeField]
    private List<ItemBtnList> btnList;

    [SerializeField]
    private Transform privacyRootTran;

    [SerializeField]
    private Transform userRootTran;

    [SerializeField]
    private UIWidget privacyMsk;

    [SerializeField]
    private UIWidget userMsk;

    [SerializeField]
    private UILabel privacyLabel;

    [SerializeField]
    private UILabel userLabel;

    [SerializeField]
    private TextAsset privacyAsset;

    [SerializeField]
    private TextAsset privacyAsset_TV;

    /// <summary>
    /// Has one entry per row, filled with zeros in Init, so that returning to a row restores the
    /// button last chosen there.
    /// </summary>
    private List<int> curBtnIndex = new List<int>();

    /// <summary>
    /// Local Y of a text label at page 0; page n sits at 290 + n*560, so page 2 is at 1410.
    /// </summary>
    private const float OriginalPotocol_Y = 290;

    /// <summary>
    /// Height of one page of text and also the distance of each scroll step.
    /// </summary>
    private const int SlideInterval = 560;

    private int curLayerIndex = 0;

    public const string HasReadProtocolKey = "HasReadProtocolKey";

    /// <summary>
    /// While either text panel is open, agree and disagree are ignored and up or down scroll the
    /// text instead of changing rows.
    /// </summary>
    bool IsOpenProtocol { get { return isOpenPrivacyProt || isOpenUserProt; } }

    int privacyHeight;          //文本总高
    int privacyPageCount;       //文本页数
    int userHeight;          //文本总高
    int userPageCount;       //文本页数

    bool isOpenPrivacyProt;
    bool isOpenUserProt;
    /// <summary>
    /// Local positions of the two buttons in the second row; each panel grows out of its button's
    /// position.
    /// </summary>
    Vector3 privacyOriPos;
    Vector3 userOriPos;

    /// <summary>
    /// The callback runs once, and only when the user agrees.
    /// </summary>
    public static void OpenIt(Action finishAct = null)
    {
        userProtocol = GameManager.UIMgr.Add<MenuUserProtocol>();
        userProtocol.finishAct = finishAct;
    }

    /// <summary>
    /// Awake layer that was active before this dialog opened; ClosePage puts it back.
    /// </summary>
    int oldLayer;
    Action finishAct;
    public override void Close()
    {
        userProtocol = null;
        base.Close();
    }

    public override void Init()
    {
        base.Init();

        //加载动画
        uiRoot.localScale = Vector3.zero;
        uiRoot.DOScale(Vector3.one, 0.6f).Play();

        layer = 2;
        oldLayer = GameManager.UIMgr.awakeLayer;
        // Makes layer 2 the awake layer while the dialog is shown.
        GameManager.UIMgr.awakeLayer = layer;

        // Requires at least two rows, with at least two buttons in the second row.
        privacyOriPos = btnList[1].BtnList[0].transform.localPosition;
        userOriPos = btnList[1].BtnList[1].transform.localPosition;

        // TV builds show privacyAsset_TV; userLabel keeps whatever text it was given in the scene.
        if (GlobalGameConfig.Ins.AppNameSuffix_Tv)
        {
            privacyLabel.text = privacyAsset_TV.text;
        }
        else
        {
            privacyLabel.text = privacyAsset.text;
        }

        privacyHeight = privacyLabel.height;
        // Uses integer division: a label 1200 high gives 1200/560 = 2, so DownPageFunc allows page
        // indices 0 to 2.
        privacyPageCount = privacyHeight / SlideInterval;
        userHeight = userLabel.height;
        userPageCount = userHeight / SlideInterval;

        // Must run before SelectBtn, which reads curBtnIndex for each row.
        for (int i = 0; i < btnList.Count; i++)
        {
            this.curBtnIndex.Add(0);
        }

        // Starts on row 0, button 1, which NextPage treats as agree.
        SelectBtn(0, 1);
    }

    /// <summary>
    /// Does nothing if the row or button is out of range. Otherwise it deselects the current row's
    /// button, makes layer the current row, records index as that row's choice and highlights it.
    /// </summary>
    private void SelectBtn(int layer, int index)
    {
        if (layer >= 0 && layer < btnList.Count)
        {
            if (index >= 0 && index < btnList[layer].BtnList.Count)
            {
                btnList[curLayerIndex].BtnList[this.curBtnIndex[curLayerIndex]].Select(false);
                curLayerIndex = layer;
                btnList[layer].BtnList[this.curBtnIndex[layer] = index].Select(true);
            }
        }
    }

    /// <summary>
    /// Stays true while a scroll or bounce tween runs, so further presses fail until its OnComplete
    /// clears it; both panels share it.
    /// </summary>
    bool isMoving;

    /// <summary>
    /// Returns true only when it moves back one page. At page 0 it plays a 40-unit bounce (0.2 s
    /// down, 0.2 s back) and returns false, as it also does while a tween is running.
    /// </summary>
    bool UpPageFunc(ref int curPageIndex, Transform content)
    {
        if (isMoving)
        {
            return false;
        }
        if (curPageIndex > 0)
        {
            curPageIndex--;
            isMoving = true;
            content.DOLocalMoveY(OriginalPotocol_Y + curPageIndex * SlideInterval, 0.4f).SetEase(Ease.OutBack).Play().OnComplete(() =>
            {
                isMoving = false;
            });
            return true;
        }
        else
        {
            isMoving = true;
            // The bounce returns to the position read here rather than to a computed page
            // position.
            float curPosY = content.localPosition.y;
            content.DOLocalMoveY(curPosY - 40, 0.2f).SetEase(Ease.InOutQuad).Play().OnComplete(() =>
            {
                content.DOLocalMoveY(curPosY, 0.2f).SetEase(Ease.InOutQuad).Play().OnComplete(() =>
                    {
                        isMoving = false;
                    });
            });
        }
        return false;
    }

    /// <summary>
    /// Works like UpPageFunc in the other direction: it advances while curPageIndex &lt; pageCount,
    /// so indices run from 0 to pageCount inclusive, and at the end it bounces 40 units up and
    /// back.
    /// </summary>
    bool DownPageFunc(ref int curPageIndex, Transform content, int pageCount)
    {
        if (isMoving)
        {
            return false;
        }
        if (curPageIndex < pageCount)
        {
            curPageIndex++;
            isMoving = true;
            content.DOLocalMoveY(OriginalPotocol_Y + curPageIndex * SlideInterval, 0.4f).SetEase(Ease.OutBack).Play().OnComplete(() =>
            {
                isMoving = false;
            }); return true;
        }
        else
        {
            isMoving = true;
            float curPosY = content.localPosition.y;
            content.DOLocalMoveY(curPosY + 40, 0.2f).SetEase(Ease.InOutQuad).Play().OnComplete(() =>
            {
                content.DOLocalMoveY(curPosY, 0.2f).SetEase(Ease.InOutQuad).Play().OnComplete(() =>
                {
                    isMoving = false;
                });
            });
        }
        return false;
    }

    /// <summary>
    /// Each panel keeps its own page index; nothing resets it when the panel is closed, so
    /// reopening shows the same page.
    /// </summary>
    int curPrivacyPageIndex;
    int curUserPageIndex;

    private void ShowPrivacyProtocol(bool isShow)
    {
        // Tweens a value from the current x scale to 1 or 0. The panel's scale equals the value,
        // its position moves from the button position (0) to the centre (1), and the mask alpha
        // goes from 0 to 0.8. At 0.5, for example, the panel is half size, halfway there, with
        // alpha 0.4.
        DOTween.To((value) =>
        {
            privacyRootTran.localScale = Vector3.one * value;
            privacyRootTran.localPosition = privacyOriPos * (1f - value);
            privacyMsk.alpha = 0.8f * value;
        }, privacyRootTran.localScale.x, isShow ? 1f : 0f, 0.5f).SetEase(isShow ? Ease.OutBack : Ease.InBack).Play();
    }

    private void ShowUserProtocol(bool isShow)
    {
        // Plays the same animation for the user panel, using userOriPos and userMsk.
        DOTween.To((value) =>
        {
            userRootTran.localScale = Vector3.one * value;
            userRootTran.localPosition = userOriPos * (1f - value);
            userMsk.alpha = 0.8f * value;
        }, userRootTran.localScale.x, isShow ? 1f : 0f, 0.5f).SetEase(isShow ? Ease.OutBack : Ease.InBack).Play();
    }

    void ClosePage()
    {
        // Restores the awake layer before running the callback, then clears the callback so it
        // runs only once.
        GameManager.UIMgr.awakeLayer = oldLayer;
        if (finishAct != null)
        {
            finishAct();
            finishAct = null;
        }
        GameManager.UIMgr.Close<MenuUserProtocol>(true);
    }

    #region 按键逻辑处理
    public void BtnAgree()
    {
        if (IsOpenProtocol)
        {
            return;
        }
        // Tells the first-scene menu when that menu is open.
        if (GameManager.UIMgr.Get<MenuFirstScene>() != null)
        {
            GameManager.UIMgr.Get<MenuFirstScene>().HasReadProtocol();
        }
        // Saved to disk so the agreement is kept across launches.
        PlayerPrefs.SetInt(HasReadProtocolKey, 1);
        PlayerPrefs.Save();

        //关闭用户协议
        GlobalGameConfig.Ins.HasReadProtocol = true;
        ClosePage();
    }

    public void BtnDisagree()
    {
        if (IsOpenProtocol)
        {
            return;
        }
        GameManager.UIMgr.ClearAll();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        GlobalGameConfig.Ins.QuitGame();
    }

    /// <summary>
    /// Closes whichever panels are open and clears their flags.
    /// </summary>
    public void BtnOK()
    {
        if (isOpenPrivacyProt)
        {
            ShowPrivacyProtocol(isOpenPrivacyProt = false);
        }
        if (isOpenUserProt)
        {
            ShowUserProtocol(isOpenUserProt = false);
        }
    }

    public void BtnPrivacyProtocol()
    {
        // The assignment inside the argument flips the flag and passes the new value.
        ShowPrivacyProtocol(isOpenPrivacyProt = !isOpenPrivacyProt);
    }

    public void BtnUserProtocol()
    {
        ShowUserProtocol(isOpenUserProt = !isOpenUserProt);
    }
    #endregion

    #region 控制器输入事件处理
    //手柄事件
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        // With a panel open, confirm closes it. On layer 0 it runs the selected button (0
        // disagree, 1 agree); on layer 1 it opens the text for the selected button.
        if (IsOpenProtocol)
        {
            BtnOK();
        }
        else if (curLayerIndex == 0)
        {
            if (curBtnIndex[0] == 0) BtnDisagree(); else BtnAgree();
        }
        else
        {
            switch (curBtnIndex[curLayerIndex])
            {
                case 0: BtnPrivacyProtocol(); break;
                case 1: BtnUserProtocol(); break;
            }
        }
    }

    public override void PrePage()
    {
        // Back closes an open panel; otherwise it only plays the failure sound.
        base.PrePage();
        if (IsOpenProtocol)
        {
            BtnOK();
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }

    //左边按键
    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        // Moves only within the current row; at the row's first button it just plays the failure
        // sound.
        if (curBtnIndex[curLayerIndex] > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
            SelectBtn(curLayerIndex, curBtnIndex[curLayerIndex] - 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }
    //右边按键
    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (curBtnIndex[curLayerIndex] < btnList[curLayerIndex].BtnList.Count - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
            SelectBtn(curLayerIndex, curBtnIndex[curLayerIndex] + 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }

    //上边按键
    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        // Each flag is checked separately, so if both panels are open both scroll.
        if (IsOpenProtocol)
        {
            if (isOpenPrivacyProt)
            {
                if (UpPageFunc(ref curPrivacyPageIndex, privacyLabel.transform))
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
            }
            if (isOpenUserProt)
            {
                if (UpPageFunc(ref curUserPageIndex, userLabel.transform))
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
            }
        }
        else if (curLayerIndex > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
            // Moves up a row and restores that row's remembered choice.
            SelectBtn(curLayerIndex - 1, curBtnIndex[curLayerIndex - 1]);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }

    //下边按键
    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (IsOpenProtocol)
        {
            if (isOpenPrivacyProt)
            {
                if (DownPageFunc(ref curPrivacyPageIndex, privacyLabel.transform, privacyPageCount))
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
            }
            if (isOpenUserProt)
            {
                if (DownPageFunc(ref curUserPageIndex, userLabel.transform, userPageCount))
                {
                    AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
                }
                else
                {
                    AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
                }
            }
        }
        else if (curLayerIndex < btnList.Count - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
            // Moves down a row and restores that row's remembered choice.
            SelectBtn(curLayerIndex + 1, curBtnIndex[curLayerIndex + 1]);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
        }
    }
    #endregion
}
