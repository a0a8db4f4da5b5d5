using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
///     新版本更新提示
/// A panel of the launch scene (beside GlobalGameConfig): the update question with an OK button
/// (update) and a cancel button (quit, or skip the version). It reads the remote keys itself, as
/// ServerBulletin does, because no screen manager runs yet. Back does nothing, so a button must
/// be chosen.
/// </summary>
public class MenuUpdateApk : MonoBehaviour
{
    [SerializeField]
    private UILabel contentLabel;
    [SerializeField]
    private UILabel okLabel;
    [SerializeField]
    private UILabel cancelLabel;
    /// <summary>
    /// 0 OK, 1 cancel.
    /// </summary>
    [SerializeField]
    private List<ItemBtnAttr> btnList;

    private const int TypeTwoButtons = 1;

    private Action okAct;
    private Action cancelAct;
    private bool isShow;
    private int btnCount;
    private int curSelectIndex;

    // The panel stays hidden until OpenUpdateTip.
    private void Awake()
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the tip with OK selected. type 1 shows both buttons, any other type the OK button
    /// only. The chosen button hides the tip, then runs its action.
    /// </summary>
    public void OpenUpdateTip(string content, Action okAct, Action cancelAct, string okText, string cancelText, int type)
    {
        this.okAct = okAct;
        this.cancelAct = cancelAct;
        contentLabel.text = content;
        okLabel.text = okText;
        cancelLabel.text = cancelText;
        btnCount = type == TypeTwoButtons ? 2 : 1;

        isShow = true;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuad).Play();
        btnList[1].gameObject.SetActive(btnCount > 1);
        if (btnCount > 1)
        {
            btnList[1].Select(false);
        }
        curSelectIndex = 0;
        btnList[0].Select(true);
    }

    void Update()
    {
        if (!isShow)
            return;

        if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp((KeyCode)10)
            || Input.GetKeyUp(KeyCode.JoystickButton0))
        {
            NextPage();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            SelectBtn(curSelectIndex - 1);
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            SelectBtn(curSelectIndex + 1);
        }
    }

    /// <summary>
    /// Out-of-range indexes are ignored so the current button stays selected.
    /// </summary>
    void SelectBtn(int index)
    {
        if (index < 0 || index > btnCount - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2f);
            return;
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        btnList[curSelectIndex].Select(false);
        btnList[curSelectIndex = index].Select(true);
    }

    void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2f);
        if (curSelectIndex == 0)
        {
            BtnOK();
        }
        else
        {
            BtnCancel();
        }
    }

    public void BtnOK()
    {
        Action act = okAct;
        Close();
        if (act != null)
        {
            act();
        }
    }

    public void BtnCancel()
    {
        Action act = cancelAct;
        Close();
        if (act != null)
        {
            act();
        }
    }

    void Close()
    {
        isShow = false;
        okAct = null;
        cancelAct = null;
        gameObject.SetActive(false);
    }
}
