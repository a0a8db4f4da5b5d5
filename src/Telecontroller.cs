/*
 * Turns remote-control keys and joystick input into six button events, left, right, up, down,
 * confirm and back, for other code to subscribe to. The object survives scene loads and is reached
 * through the static Ins. Each Update first runs Telecontrol, where a remote key raises its event
 * on release only if it was the last key pressed and was held for under one second. JoysticksAt
 * then reads the CX and CY axes and joystick buttons, but only while no remote key is held. Every
 * event passes through IsTimeAllow, which lets no two events through less than two frames apart.
 */
using System;
using UnityEngine;

/// <summary>
/// //摇控器分为两类，上下左右按钮和确认按钮 
/// </summary>
public class Telecontroller : MonoBehaviour
{
    /// <summary>
    /// Each is raised synchronously, with this controller as sender and EventArgs.Empty as
    /// arguments.
    /// </summary>
    public event EventHandler LeftBtnEvent;
    public event EventHandler RightBtnEvent;
    public event EventHandler UpBtnEvent;
    public event EventHandler DownBtnEvent;
    public event EventHandler ConfirmBtnEvent;
    public event EventHandler BackBtnEvent;

    /// <summary>
    /// 用来记录执行上一个五路按钮指令的时间，
    /// 如果时间低于阈值继续执行指令的话就直接忽略指令，小于阈值的指令是UnityEngine.Input检测到另一个框架已经执行过的指令
    /// </summary>
    private float lastExcuteTime;

    /// <summary>
    /// 每一个五路按钮指令都会有点延迟，但是对体验上无所谓的，
    /// 重复的指令不进来判断是否是重复的指令了，如果要判断的话时间只能设置到20ms，
    /// 但是在20ms的时间里完全能够执行完这个指令和所有后续可能执行的指令，那设置20ms就变得没有意义了
    /// </summary>
    private int lastFrameCount;

    /// <summary>
    /// The key pressed most recently; a key-up fires only when it matches, so if Up is pressed,
    /// then Down, releasing Up fires nothing.
    /// </summary>
    private TeleControllerBtns currentBtn;
    /// <summary>
    /// 按键时间
    /// </summary>
    private float pressBtnTime;
    //时间阈值
    const float pressTimeThreshold = 1;

    void Awake()
    {
        // Setting ins here lets Ins skip its scene search; DontDestroyOnLoad acts on the root, so
        // the whole hierarchy holding this component survives scene changes.
        ins = this;
        DontDestroyOnLoad(transform.root.gameObject);
    }

    /// <summary>
    /// Only the main player (id above 0) drives backProgress. It follows the gesture's progress
    /// while the gesture is checking and drops to 0 on any other state or for any other player. On
    /// Success, BackBtn runs and the progress resets. While checking, g must be a
    /// BackToHomeWithProgress for the cast to succeed.
    /// </summary>
    private void onBackHome(VeltaNix.CustomGesture g, IPlayerInfo p, VeltaNix.CustomGesture.GestureEvent s)
    {
        var playerId = IMIPlayerManager.Instance.GetMainPlayerId();
        if (playerId > 0 && p.GetUserId() == playerId)
        {
            if (s == VeltaNix.CustomGesture.GestureEvent.Checking || s == VeltaNix.CustomGesture.GestureEvent.EnterChecking)
            {
                backProgress = (float)((VeltaNix.BackToHomeWithProgress)g).gestureProgress;
            }
            else
            {
                backProgress = 0;
            }

            if (s == VeltaNix.CustomGesture.GestureEvent.Success)
            {
                BackBtn();
                backProgress = 0;
            }
        }
        else
        {
            backProgress = 0;
        }

    }

    public bool IsInMenu;
    private bool isInPopup;
    /// <summary>
    /// 0 whenever the main player is not in the middle of a back gesture; otherwise the gesture's
    /// reported progress.
    /// </summary>
    public float backProgress;
    private void Telecontrol()
    {
        if (Input.GetKeyDown(KeyCode.Return)||
            Input.GetKeyDown(KeyCode.KeypadEnter) ||
            Input.GetKeyDown((KeyCode)10))
        {
            currentBtn = TeleControllerBtns.Confirm;
            pressBtnTime = Time.time;
            // isPressedBtn stays true until the matching key is released, and JoysticksAt does
            // nothing in the meantime.
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.Return) ||
            Input.GetKeyUp(KeyCode.KeypadEnter) ||
            Input.GetKeyUp((KeyCode)10))
        {
            if (currentBtn == TeleControllerBtns.Confirm)
            {
                // pressBtnTime is zeroed after firing, so a second key-up without a new key-down
                // cannot fire again. Example: a press at 3.2 s released at 3.9 s gives 0.7 and
                // fires; released at 4.5 s it gives 1.3 and does not.
                if (Time.time - pressBtnTime < pressTimeThreshold && pressBtnTime != 0)
                {
                    CenterBtn();
                    pressBtnTime = 0;
                }
                isPressedBtn = false;
            }
        }
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            currentBtn = TeleControllerBtns.UpArrow;
            pressBtnTime = Time.time;;
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.UpArrow) && currentBtn == TeleControllerBtns.UpArrow)
        {
            if (Time.time - pressBtnTime < pressTimeThreshold && pressBtnTime != 0)
            {
                UpBtn();
                pressBtnTime =0;
            }
            isPressedBtn = false;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            currentBtn = TeleControllerBtns.DownArrow;
            pressBtnTime = Time.time;
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.DownArrow) && currentBtn == TeleControllerBtns.DownArrow)
        {
            if (Time.time - pressBtnTime < pressTimeThreshold && pressBtnTime != 0)
            {
                DownBtn();
                pressBtnTime = 0;
            }
            isPressedBtn = false;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            currentBtn = TeleControllerBtns.LeftArrow;
            pressBtnTime = Time.time;
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) && currentBtn == TeleControllerBtns.LeftArrow)
        {
            isPressedBtn = false;
            if (Time.time - pressBtnTime < pressTimeThreshold&& pressBtnTime != 0)
            {
                LeftBtn();
                pressBtnTime = 0;
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            currentBtn = TeleControllerBtns.RightArrow;
            pressBtnTime = Time.time;
            isPressedBtn = true;
        }
        if (Input.GetKeyUp(KeyCode.RightArrow) && currentBtn == TeleControllerBtns.RightArrow)
        {
            if (Time.time - pressBtnTime < pressTimeThreshold && pressBtnTime != 0)
            {
                RightBtn();
                pressBtnTime = 0;
            }
            isPressedBtn = false;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            currentBtn = TeleControllerBtns.Escape;
            pressBtnTime = Time.time;
            isPressedBtn = true;
        }
        // JoysticksAt also watches the Escape release later in this same Update, because
        // isPressedBtn is cleared here first; IsTimeAllow drops that second BackBtn in the same
        // frame. After a hold longer than one second, this branch skips BackBtn, so the one in
        // JoysticksAt is the one that goes through.
        if (Input.GetKeyUp(KeyCode.Escape) && currentBtn == TeleControllerBtns.Escape)
        {
            if (Time.time - pressBtnTime < pressTimeThreshold && pressBtnTime != 0)
            {
                BackBtn();
                pressBtnTime = 0;
            }
            isPressedBtn = false;
        }
    }

    /// <summary>
    /// Rearm flags for Joysticks: each axis fires once and can fire again only after returning
    /// inside ±0.4.
    /// </summary>
    private bool m_bAxisXReset = true;
    private bool m_bAxisYReset = true;
    private bool m_bAxis6Reset = true;
    private bool m_bAxis7Reset = true;
    /// <summary>
    /// Rearm flags for CX and CY in JoysticksAt; they are set again only when the raw axis reads
    /// exactly 0.
    /// </summary>
    private bool isCX = true;
    private bool isCY = true;
    /// <summary>
    /// Chooses which axis JoysticksAt acts on. It is recomputed only when an axis reads zero, and
    /// the cy == 0 update comes last, so it ends true only when cy is 0 and cx is not.
    /// </summary>
    private bool isHorizontals;
    private static Telecontroller ins;
    private void JoysticksAt()
    {
        // The whole body, joystick buttons included, is skipped while a remote key is held.
        if(!isPressedBtn)
        {

            var cx = Input.GetAxisRaw("CX");
            var cy = Input.GetAxisRaw("CY");

            // With both axes at rest, isHorizontals is false. Pushing right (cx 1, cy 0) fires
            // nothing on the first frame, because isHorizontals is refreshed after the checks, and
            // fires RightBtn on the next frame. Pushing up (cx 0, cy 1) fires UpBtn on the first
            // frame. Each rearm flag is cleared before its event is raised, so a press that
            // IsTimeAllow rejects is lost until the axis returns to 0.
            if(cx ==0)
            {
                isCX = true;
                isHorizontals = Mathf.Abs(cx) > Mathf.Abs(cy);
            }
            if(isCX && cx>0 && isHorizontals)
            {
                isCX = false;
                RightBtn();
            }
            if (isCX && cx<0 && isHorizontals)
            {
                isCX = false;
                LeftBtn();
            }

            if (cy == 0)
            {
                isCY = true;
                isHorizontals = Mathf.Abs(cx) > Mathf.Abs(cy);
            }
            if (isCY && cy > 0 && !isHorizontals)
            {
                isCY = false;
                UpBtn();
            }
            if (isCY && cy < 0 && !isHorizontals)
            {
                isCY = false;
                DownBtn();
            }

            // Buttons act on release here, with no hold-time limit.
            if(Input.GetKeyUp(KeyCode.JoystickButton1)
                || Input.GetKeyUp(KeyCode.Escape))
            {
                BackBtn();
            }
            if(Input.GetKeyUp(KeyCode.JoystickButton0)
                || Input.GetKeyUp(KeyCode.JoystickButton8)
                || Input.GetKeyUp(KeyCode.JoystickButton9)
                || Input.GetKeyUp(KeyCode.JoystickButton10))
            {
                CenterBtn();
            }
        }
    }
   
    private void Joysticks()
    {
        // The gap between 0.4 and 0.5 keeps a stick resting near the threshold from firing
        // repeatedly. Positive Yaxis calls DownBtn and negative calls JoystickUp.
        if (Input.GetAxis("Xaxis") > -0.4f && Input.GetAxis("Xaxis") < 0.4f)
        {
            m_bAxisXReset = true;
        }
        if (Input.GetAxis("Yaxis") > -0.4f && Input.GetAxis("Yaxis") < 0.4f)
        {
            m_bAxisYReset = true;
        }
        if (Input.GetAxis("Xaxis") > 0.5f && Input.GetAxis("Xaxis") < 1f && m_bAxisXReset == true)//右
        { 
            m_bAxisXReset = false;
            RightBtn();
        }
        if (Input.GetAxis("Xaxis") < -0.5f && Input.GetAxis("Xaxis") > -1f && m_bAxisXReset == true)
        {
            m_bAxisXReset = false;
            LeftBtn();
        }
        if (Input.GetAxis("Yaxis") > 0.5f && Input.GetAxis("Yaxis") < 1f && m_bAxisYReset == true)
        {
            m_bAxisYReset = false;
            DownBtn();
        }
        if (Input.GetAxis("Yaxis") < -0.5f && Input.GetAxis("Yaxis") > -1f && m_bAxisYReset == true)
        {
            m_bAxisYReset = false;
            JoystickUp();
        }
        //stop
        if ((Input.GetAxis("Yaxis") < 0.4f && Input.GetAxis("Yaxis") >= 0) || (Input.GetAxis("Yaxis") > -0.4f && Input.GetAxis("Yaxis") <= 0))
        {
            JoystickStop();
        }
        if (Input.GetKey(KeyCode.JoystickButton3)) { }

        //菜单
        if (Input.GetKeyDown(KeyCode.JoystickButton1))
        {
            CenterBtn();
        }
        if (Input.GetKeyDown(KeyCode.JoystickButton6))
        {
        }
    }

    /// <summary>
    /// Remote keys are read first so that isPressedBtn, set or cleared by Telecontrol, already
    /// governs JoysticksAt in the same frame.
    /// </summary>
    void Update()
    {
        Telecontrol();
        JoysticksAt();
    }
    #region Button Handle

    private void JoystickStop()
    {

    }

    private void JoystickUp()
    {

    }

    private void UpBtn()
    {
        // Each dispatcher returns without raising anything when IsTimeAllow refuses, and the
        // refused press is not retried.
        if (!IsTimeAllow)
            return;
        if(UpBtnEvent!=null)
        {
            UpBtnEvent(this, EventArgs.Empty);
        }
    }

    private void DownBtn()
    {
        if (!IsTimeAllow)
            return;
        if (DownBtnEvent != null)
        {
            DownBtnEvent(this, EventArgs.Empty);
        }
    }

    private void LeftBtn()
    {
        if (!IsTimeAllow)
            return;
        if (LeftBtnEvent != null)
        {
            LeftBtnEvent(this, EventArgs.Empty);
        }
    }

    private void RightBtn()
    {
        if (!IsTimeAllow)
            return;
        if (RightBtnEvent != null)
        {
            RightBtnEvent(this, EventArgs.Empty);
        }
    }
    /// <summary>
    /// 确定键
    /// </summary>
    private void CenterBtn()
    {
        if (!IsTimeAllow)
            return;
        if (ConfirmBtnEvent != null)
        {
            ConfirmBtnEvent(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// 回到上一层
    /// </summary>
    public void BackBtn()
    {
        if (!IsTimeAllow)
            return;
        if (BackBtnEvent != null)
        {
            BackBtnEvent(this, EventArgs.Empty);
        }
    }
    #endregion

    private bool isPressedBtn;
    private bool IsTimeAllow
    {
        // Reading this property has a side effect: a true result records the current frame. With
        // lastFrameCount at 100, frame 101 gives a difference of 1 and is rejected; frame 102
        // gives 2, is allowed, and records 102. Because lastFrameCount starts at 0, frames 0 and 1
        // are rejected.
        get { if (Time.frameCount - lastFrameCount > 1) { lastFrameCount = Time.frameCount; ; return true; } else return false; }
    }

    public static Telecontroller Ins
    {
        get
        {
            if(ins == null)
            {
                // Falls back to a scene search when Awake has not run or the instance was
                // destroyed; returns null if no Telecontroller exists.
                ins = GameObject.FindObjectOfType<Telecontroller>() as Telecontroller;
            }
            return ins;
        }
    }
}
