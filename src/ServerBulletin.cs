/*
 * Downloads a background image and a text from a remote server, retrying each until it succeeds.
 * It then scales the bulletin panel in, adds the remote VIP-day setting to a total kept in
 * PlayerPrefs, and starts handling input every frame. Keyboard and joystick share the selection
 * state: left and right move across the popup buttons, Escape or the cancel button toggles the
 * popup, and confirm runs the selected button (0 closes the popup, 1 quits the game). A key
 * handled in a frame stops the stick handling for that frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
///     后台公告
/// </summary>
public class ServerBulletin : MonoBehaviour
{
    [SerializeField]
    private UITexture bg;
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private Transform root;
    [SerializeField]
    private Transform popupRoot;
    [SerializeField]
    private List<ItemBtnAttr> btnList;
    /// <summary>
    /// Each of these is set only after its download succeeds; the retry loops wait on them.
    /// </summary>
    private bool isGetBg;
    private bool isGetContent;
    /// <summary>
    /// Update ignores all input until Init sets this.
    /// </summary>
    private bool isShowBulletin;
    private bool isShowPopupBox;
    /// <summary>
    /// Index into btnList of the highlighted button; SelectBtn keeps it in range.
    /// </summary>
    private int curSelectIndex;
    private int day = 3;
    /// <summary>
    /// Set by TeleControl when any key was handled this frame, so JoysticksAt skips that frame and
    /// Escape does not toggle the popup twice.
    /// </summary>
    private bool isPressedBtn;
    /// <summary>
    /// Records whether the stick was taken as horizontal, which decides whether it moves left and
    /// right or up and down.
    /// </summary>
    private bool isHorizontals;
    /// <summary>
    /// True once the axis has returned to zero, so a held stick fires only once per push.
    /// </summary>
    private bool isCX = true;
    private bool isCY = true;

    public void OpenIt()
    {
        StartCoroutine(DownloadResource());
    }

    IEnumerator DownloadResource()
    {
        // A failed request returns without setting the flag, so the loop starts a new request
        // straight away.
        while (!isGetBg)
        {
            yield return StartCoroutine(_DownloadBg());
        }
        while (!isGetContent)
        {
            yield return StartCoroutine(_DownloadContent());
        }

        // Overwrites the default of 3 with the remote value before Init adds the stored total.
        day = GlobalGameConfig.Ins.remoteConfig.giveVipday;
        Init();
    }

    private void Init()
    {
        root.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutQuad).Play();
        isShowBulletin = true;
        // Highlights the button at curSelectIndex (0 at first) when the panel opens.
        SelectBtn(curSelectIndex);

        // The stored value accumulates: with a stored 3 and a remote 3, day becomes 6 and 6 is
        // saved.
        if (PlayerPrefs.HasKey("GiveMemberDaysKey"))
        {
            day += PlayerPrefs.GetInt("GiveMemberDaysKey");
        }
        PlayerPrefs.SetInt("GiveMemberDaysKey", day);
        PlayerPrefs.Save();
        Debug.Log("_day:" + day);

    }

    IEnumerator _DownloadBg()
    {
        // A random number from 0 to 999 is added as a query string, so repeated requests usually
        // use different URLs.
        using (UnityWebRequest request = UnityWebRequest.Get(
            GlobalGameConfig.HttpHeader + "://cdn.example/constantURL/keepdance/serverBulletin/bg.jpg?" + UnityEngine.Random.Range(0, 1000)))
        {
            yield return request.SendWebRequest();

            if (request.isNetworkError)
            {
                Debug.Log("_DownloadBg  isNetworkError ");
                yield break;
            }
            if (request.isHttpError || request.responseCode != 200)
            {
                Debug.Log("_DownloadBg  request.isHttpError || request.responseCode != 200 ");
                yield break;
            }

            byte[] results = request.downloadHandler.data;

            // LoadImage resizes the texture to the decoded image, so 512x512 is only the starting
            // size.
            Texture2D texture2D = new Texture2D(512, 512);
            texture2D.LoadImage(results);
            texture2D.Apply();
            bg.mainTexture = texture2D;
            isGetBg = true;
        }
    }

    IEnumerator _DownloadContent()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(
          GlobalGameConfig.HttpHeader + "://cdn.example/constantURL/keepdance/serverBulletin/content.txt?" + UnityEngine.Random.Range(0, 1000)))
        {
            yield return request.SendWebRequest();

            if (request.isNetworkError)
            {
                Debug.Log("_DownloadContent  isNetworkError ");
                yield break;
            }
            if (request.isHttpError || request.responseCode != 200)
            {
                Debug.Log("_DownloadContent  request.isHttpError || request.responseCode != 200 ");
                yield break;
            }

            // The downloaded text is shown as it is.
            label.text = request.downloadHandler.text;
            isGetContent = true;
        }
    }

    void Update()
    {
        if (!isShowBulletin)
            return;

        TeleControl();
        JoysticksAt();
    }

    /// <summary>
    ///     显示弹出框
    /// </summary>
    void ShowPopupBox(bool state)
    {
        // Scales the popup to full size or to zero over 0.4 seconds; the flag changes at once, so
        // input acts on the new state before the tween ends.
        popupRoot.DOScale(state ? Vector3.one : Vector3.zero, 0.4f);
        isShowPopupBox = state;
    }

    void SelectBtn(int index)
    {
        // Out-of-range indices are ignored, leaving the current selection.
        if (index < 0 || index > btnList.Count - 1)
            return;

        btnList[curSelectIndex].Select(false);
        // Assigns the new index inside the indexer, then highlights that button after the old one
        // is cleared.
        btnList[curSelectIndex = index].Select(true);
    }

    public void BtnCancel()
    {
        ShowPopupBox(false);
    }
    public void BtnOK()
    {

        GlobalGameConfig.Ins.QuitGame();
    }

    void NextPage()
    {
        // Confirm does nothing while the popup is hidden.
        if (!isShowPopupBox)
            return;
        switch (curSelectIndex)
        {
            case 0:
                BtnCancel();
                break;
            case 1:
                BtnOK();
                break;
        }
    }

    private void Ins_UpBtnEvent()
    {
    }

    private void Ins_DownBtnEvent()
    {
    }

    /// <summary>
    /// Moving is allowed only while the popup is shown, and stops at the first button.
    /// </summary>
    private void Ins_LeftBtnEvent()
    {
        if (!isShowPopupBox)
            return;
        if (curSelectIndex > 0)
            SelectBtn(curSelectIndex - 1);
    }

    private void Ins_RightBtnEvent()
    {
        if (!isShowPopupBox)
            return;
        // Stops at the last button, so there is no wrap-around.
        if (curSelectIndex < btnList.Count - 1)
            SelectBtn(curSelectIndex + 1);
    }

    void PrePage()
    {
        // The same key opens and closes the popup.
        ShowPopupBox(!isShowPopupBox);
    }

    void TeleControl()
    {
        // Cleared every frame, then set by any handled key below.
        isPressedBtn = false;
        if (Input.GetKeyUp(KeyCode.Return) ||
            Input.GetKeyUp(KeyCode.KeypadEnter) || Input.GetKeyUp((KeyCode)10))
        {
            NextPage();
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Ins_UpBtnEvent();
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            Ins_DownBtnEvent();
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            Ins_LeftBtnEvent();
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            Ins_RightBtnEvent();
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            PrePage();
            isPressedBtn = true;
        }
    }

    void JoysticksAt()
    {
        //在没有按键的时候处理摇杆偏移值.按键优先
        if (isPressedBtn)
            return;
        // Raw axis values are used, so any non-zero push counts at once.
        float xRaw = Input.GetAxisRaw("CX");
        float yRaw = Input.GetAxisRaw("CY");

        // 回归中心之后才能点击下一次, 不能一直按着.
        if (xRaw == 0)
        {
            // Re-arms the horizontal axis once it is centred and recomputes the axis choice.
            isCX = true;
            isHorizontals = Mathf.Abs(xRaw) > Mathf.Abs(yRaw);
        }
        // Fires once per push; isCX stays false until xRaw returns to zero.
        if (isCX && xRaw > 0 && isHorizontals)
        {
            isCX = false;
            Ins_RightBtnEvent();
        }
        if (isCX && xRaw < 0 && isHorizontals)
        {
            isCX = false;
            Ins_LeftBtnEvent();
        }

        if (yRaw == 0)
        {
            // Re-arms the vertical axis once it is centred, as for X.
            isCY = true;
            isHorizontals = Mathf.Abs(xRaw) > Mathf.Abs(yRaw);
        }
        if (isCY && yRaw > 0 && !isHorizontals)
        {
            isCY = false;
            Ins_UpBtnEvent();
        }
        if (isCY && yRaw < 0 && !isHorizontals)
        {
            isCY = false;
            Ins_DownBtnEvent();
        }


        //取消键
        if (Input.GetKeyUp(KeyCode.JoystickButton1) || Input.GetKeyUp(KeyCode.Escape))
        {
            // Joystick button 1 toggles the popup the same way Escape does.
            PrePage();
        }

        //确认键
        if (Input.GetKeyUp(KeyCode.JoystickButton0)
            || Input.GetKeyUp(KeyCode.JoystickButton8)
            || Input.GetKeyUp(KeyCode.JoystickButton9)
            || Input.GetKeyUp(KeyCode.JoystickButton10))
        {
            // Several joystick buttons all act as confirm.
            NextPage();
        }
    }
}
