using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Message box on layer 2 with one button (type 10: OK) or two (type 11: OK and cancel). Left and
/// Right move between the buttons, Confirm presses the chosen one; the box closes, puts the
/// previous awake layer back, then runs the button's action (cancel runs backAct).
/// The Back key depends on how the box was opened: OpenIt treats it as cancel, OpenItBackClose
/// only closes the box, OpenItWithoutBack ignores it so a button must be chosen.
/// </summary>
public class MenuPopupBox : BaseUI
{
    public UIPanel panel;
    public UILabel lbContent;
    public UIEventTrigger btnOk;
    public UIEventTrigger btnCancel;
    public UILabel lbOk;
    public UILabel lbCancel;
    public GameObject okFocus;
    public GameObject cancelFocus;

    private const int TypeOneButton = 10;
    // Button x positions: a single OK button is centred.
    private const float ButtonOffsetX = 220f;

    private enum BackMode
    {
        Cancel,
        CloseOnly,
        Ignore,
    }

    private static readonly Regex colourCode = new Regex(@"\[([0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-)\]");

    private Action okAct;
    private Action backAct;
    private BackMode backMode;
    private bool twoButtons;
    private bool okSelected;
    private int oldLayer;

    public override void Init()
    {
        layer = 2;
        oldLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        btnOk.onClick.Add(new EventDelegate(OnClickOk));
        btnCancel.onClick.Add(new EventDelegate(OnClickCancel));
    }

    /// <summary>
    /// Back key cancels: backAct runs and the box closes.
    /// </summary>
    public static void OpenIt(string content, int type, Action okAct, Action backAct, string okText = "确定", string backText = "取消", int depth = 3090)
    {
        ShowBox(content, type, okAct, backAct, okText, backText, depth, true, BackMode.Cancel);
    }

    /// <summary>
    /// Back key only closes the box. colourCodes false shows the content without its NGUI colour
    /// codes ([000000FF]...[-]).
    /// </summary>
    public static void OpenItBackClose(string content, int type, Action okAct, Action backAct, string okText = "确定", string backText = "取消", int depth = 3090, bool colourCodes = true)
    {
        ShowBox(content, type, okAct, backAct, okText, backText, depth, colourCodes, BackMode.CloseOnly);
    }

    /// <summary>
    /// Back key is ignored.
    /// </summary>
    public static void OpenItWithoutBack(string content, int type, Action okAct, string okText, int depth)
    {
        ShowBox(content, type, okAct, null, okText, string.Empty, depth, true, BackMode.Ignore);
    }

    /// <summary>
    /// Back key is ignored.
    /// </summary>
    public static void OpenItWithoutBack(string content, int type, Action okAct, Action backAct, string okText, string backText, int depth)
    {
        ShowBox(content, type, okAct, backAct, okText, backText, depth, true, BackMode.Ignore);
    }

    private static void ShowBox(string content, int type, Action okAct, Action backAct, string okText, string backText, int depth, bool colourCodes, BackMode backMode)
    {
        MenuPopupBox box = GameManager.UIMgr.Add<MenuPopupBox>();
        if (box == null)
        {
            Debug.LogError("MenuPopupBox: cannot open the box for: " + content);
            return;
        }
        box.Set(content, type, okAct, backAct, okText, backText, depth, colourCodes, backMode);
    }

    private void Set(string content, int type, Action ok, Action back, string okText, string backText, int depth, bool colourCodes, BackMode mode)
    {
        okAct = ok;
        backAct = back;
        backMode = mode;
        twoButtons = type != TypeOneButton;

        lbContent.text = colourCodes ? content : colourCode.Replace(content ?? string.Empty, string.Empty);
        lbOk.text = okText;
        lbCancel.text = backText;
        panel.depth = depth;

        btnCancel.gameObject.SetActive(twoButtons);
        btnOk.transform.localPosition = new Vector3(twoButtons ? -ButtonOffsetX : 0f, btnOk.transform.localPosition.y, 0f);
        btnCancel.transform.localPosition = new Vector3(ButtonOffsetX, btnCancel.transform.localPosition.y, 0f);
        Select(true);
    }

    private void Select(bool ok)
    {
        okSelected = ok || !twoButtons;
        okFocus.SetActive(okSelected);
        cancelFocus.SetActive(!okSelected);
    }

    private void CloseBox()
    {
        GameManager.UIMgr.awakeLayer = oldLayer;
        GameManager.UIMgr.Close<MenuPopupBox>(true);
    }

    private void OnClickOk()
    {
        Select(true);
        NextPage();
    }

    private void OnClickCancel()
    {
        Select(false);
        NextPage();
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        if (twoButtons && !okSelected)
        {
            Select(true);
        }
    }

    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {
        if (twoButtons && okSelected)
        {
            Select(false);
        }
    }

    public override void NextPage()
    {
        Action act = okSelected ? okAct : backAct;
        CloseBox();
        if (act != null)
        {
            act();
        }
    }

    public override void PrePage()
    {
        switch (backMode)
        {
            case BackMode.Cancel:
                CloseBox();
                if (backAct != null)
                {
                    backAct();
                }
                break;
            case BackMode.CloseOnly:
                CloseBox();
                break;
        }
    }
}
