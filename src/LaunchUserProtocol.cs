using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
///     启动时的用户协议
/// A panel of the launch scene (beside GlobalGameConfig), shown before anything else until the
/// player accepts the user agreement. It reads the remote keys itself, as ServerBulletin does,
/// because no screen manager runs yet. Buttons: 0 agree, 1 disagree, 2 read the agreement
/// (MenuUserProtocol, whose own agree button also accepts).
/// </summary>
public class LaunchUserProtocol : MonoBehaviour
{
    [SerializeField]
    private List<ItemBtnAttr> btnList;

    private const int BtnAgreeIndex = 0;
    private const int BtnDisagreeIndex = 1;
    private const int BtnReadIndex = 2;

    private Action afterReadAct;
    private bool isShow;
    // True while MenuUserProtocol is open over this panel; it takes the keys then.
    private bool isReading;
    private int curSelectIndex;

    // The panel stays hidden until OpenIt.
    private void Awake()
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the agreement; afterRead runs once the player has accepted it.
    /// </summary>
    public void OpenIt(Action afterRead)
    {
        afterReadAct = afterRead;
        isShow = true;
        isReading = false;
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuad).Play();
        for (int i = 0; i < btnList.Count; i++)
        {
            btnList[i].Select(false);
        }
        curSelectIndex = BtnAgreeIndex;
        btnList[curSelectIndex].Select(true);
    }

    void Update()
    {
        if (!isShow || isReading)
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
        if (index < 0 || index > btnList.Count - 1)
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
        switch (curSelectIndex)
        {
            case BtnAgreeIndex:
                BtnAgree();
                break;
            case BtnDisagreeIndex:
                BtnDisagree();
                break;
            case BtnReadIndex:
                BtnRead();
                break;
        }
    }

    public void BtnAgree()
    {
        // Saved at once so the acceptance is remembered across launches.
        PlayerPrefs.SetInt(MenuUserProtocol.HasReadProtocolKey, 1);
        PlayerPrefs.Save();
        GlobalGameConfig.Ins.HasReadProtocol = true;
        Finish();
    }

    public void BtnDisagree()
    {
        GlobalGameConfig.Ins.QuitGame();
    }

    public void BtnRead()
    {
        isReading = true;
        StartCoroutine(OpenProtocol());
    }

    /// <summary>
    /// Opened a frame later, so the key press that chose the button does not reach the new page.
    /// Its agree button saves the acceptance and then runs the callback.
    /// </summary>
    IEnumerator OpenProtocol()
    {
        yield return null;
        MenuUserProtocol.OpenIt(Finish);
    }

    /// <summary>
    /// Hides the panel and goes on with the launch; runs once.
    /// </summary>
    void Finish()
    {
        if (!isShow)
            return;
        isShow = false;
        isReading = false;
        gameObject.SetActive(false);
        Action act = afterReadAct;
        afterReadAct = null;
        if (act != null)
        {
            act();
        }
    }
}
