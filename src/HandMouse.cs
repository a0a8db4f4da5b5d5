/*
 * Drives an on-screen hand cursor from the tracked main player's skeleton and turns dwelling over
 * UI colliders into hover and click messages. Each frame, Update refreshes the main player id.
 * CheckControl then picks the raised hand and maps its joint offset into centred UI coordinates
 * through a Kalman filter, and HandMove eases the hand sprite and its follow sprite toward that
 * point. HandEventDetect then raycasts from the hand sprite into the UI layer. These steps share
 * nowHandState, the filtered hand positions, the hover object pair and the countdown in leftTime,
 * so they have to run in that order. Start needs a HandMouseController in the scene for the model
 * depth and the fallback camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HandMouse : MonoBehaviour
{
    public enum NowHandState
    {
        None = 0,
        LeftHand = 1,
        RightHand = 2,
    }

    private GameObject hoverObject;
    private GameObject lastHoverObject;
    /// <summary>
    /// Object that last received OnHover(true); compared with each new ray hit to detect a change
    /// of target.
    /// </summary>
    private GameObject lastStrongAttractObject;//上一次检测到的物体
    /// <summary>
    /// True once the enter step has run for lastHoverObject; cleared when the ray lands on a
    /// different object so the enter step runs again.
    /// </summary>
    private bool isLastChange;//物体是否发生改变
    /// <summary>
    /// When false, HandEventDetect still raycasts but skips hover tracking and the dwell countdown;
    /// SetShowHand sets it to the inverse of its isInput flag.
    /// </summary>
    private bool isUnMouseInput = false;//是否是用户有移动
    /// <summary>
    /// Fraction of the remaining gap the hand sprite covers per frame; at zero or below the sprite
    /// jumps straight to the target.
    /// </summary>
    private float handOpenLerpMove = 0.1f;//手插值移动

    private int screenWidth;
    private int screenHeight;
    //Z轴深度
    private int m_HandZAxisDistance = 0;
    /// <summary>
    /// Scales the vertical distance between joints 3 and 0 into the side length of the virtual
    /// plane.
    /// </summary>
    private float sizeParameter = 0.6f;//0.8目前感觉手较大，写真实0.6
    /// <summary>
    /// Added with the pelvis span to joint 1's height to give the vertical origin of the virtual
    /// plane.
    /// </summary>
    private float heightParameter = -0.2f;//调节y轴高度参数

    private float hipSpan;//骨盆跨度
    private float standardLength = 0;//标准虚拟平面长度
    private float virtualScreenHeight;//虚拟屏幕高度
    private float virtualScreenWidth = 0.0f;//虚拟屏幕宽度

    private Vector2 rightHandPos;
    private Vector2 leftHandPos;

    private Vector2 rightHandPosForNgui;
    private Vector2 leftHandPosForNgui;

    private Ray ray;
    private RaycastHit rayHit;

    private float heightRatio;//屏幕高度比例
    private float widthRatio;//屏幕宽度比例
    /// <summary>
    /// Virtual plane width and height are both standardLength times this, so the plane is square.
    /// </summary>
    private float ratio = 0.8f;

    KalmanFilter leftKalman = new KalmanFilter();//左手卡尔曼滤波
    KalmanFilter rightKalman = new KalmanFilter();//右手卡尔曼滤波

    Vector2 LHandPos;
    Vector2 RHandPos;

    /// <summary>
    /// -1 means no tracked player; CheckControl and HandMove only act when this is 0 or above.
    /// </summary>
    private int controlId = -1;//游戏控制id
    private int lastControlId = -1;//记录上一个游戏控制id
    private bool isChangeMainPlayerId = false;//主玩家是否发生改变

    [SerializeField] private Camera uiCamera;

    public UISprite TipHand;
    public UISprite leftHand;
    public UISprite rightHand;
    public UISprite leftHandFill;
    public UISprite leftHandFillBg;
    public UISprite rightHandFill;
    public UISprite rightHandFillBg;
    public Transform leftFollowHand;
    public Transform rightFollowHand;
    public Transform handPointer;

    public static HandMouse instance = null;

    float leftTime = 0.0f;
    private float AttractTime = 0.2f;
    /// <summary>
    /// Dwell time of the current target: Standard_Check_Seconds by default, or a per-tag value
    /// taken from tagFillDic.
    /// </summary>
    private float hoverSeconds = 1.0f;
    /// <summary>
    /// Dead zone in UI units: the hand sprite only moves when both its x and y differ from the
    /// target by more than this.
    /// </summary>
    private float handMoveSmooth = 1.5f;

    public bool IsHandMouseOpen { get { return doCheck; } }

    /// <summary>
    /// Maps a collider tag to its dwell seconds; a value of zero or less disables clicking on that
    /// tag. May be null, in which case every target uses the default dwell.
    /// </summary>
    public Dictionary<string, float> tagFillDic = new Dictionary<string, float>();

    /// <summary>
    /// Set when OnClick is sent; ResetMouseEvent clears it again in the same frame.
    /// </summary>
    private bool isConfirm;

    /// <summary>
    /// Tracking state per joint, copied from the skeletons each frame; CheckControl requires state
    /// 2 before it picks a hand or rescales the plane.
    /// </summary>
    private int[] jointState = new int[20];

    private float smoothParameter = 0.1f;

    //过渡
    Vector3 leftVec_Temp = Vector3.zero;
    Vector3 rightVec_Temp = Vector3.zero;
    float downSmooth = 0.3f;

    private bool doCheck = false;

    /// <summary>
    /// Rewritten every Update; it only reaches hoverSeconds when a hover change or ResetMouseEvent
    /// copies it there.
    /// </summary>
    public float Standard_Check_Seconds = 1;

    private bool isPausingCheck = false;

    List<Vector3> jointsPos;
    ImiSkeleton[] skeletons;

    /// <summary>
    /// Set while hovering an object tagged HandMouseStrongAttract; the follow sprite then eases
    /// toward that object instead of toward the hand.
    /// </summary>
    private bool isStrongAttract;

    private const float EnterAttractSmooth = 0.12f;

    /// <summary>
    /// Seconds over which the follow sprite catches back up to the hand after attraction ends.
    /// </summary>
    private const float RecoverTotalTime = 0.5f;

    private float recoverFollowTimer;

    /// <summary>
    /// World-space gap above which the follow sprite closes in proportion to the gap instead of to
    /// frame time.
    /// </summary>
    private const float MoveDistanceThreshold = 0.05f;

    private Vector3 tempLeftHandPos;
    private Vector3 tempRightHandPos;
    private float tempLeftHandDistance;
    private float tempRightHandDistance;

    /// <summary>
    /// Returns the cached instance, or searches the scene when there is none. Unity's bool test
    /// also treats a destroyed instance as missing. With zero or several HandMouse components, it
    /// logs an error and returns null.
    /// </summary>
    public static HandMouse GetInstance()
    {
        if (!instance)
        {
            UnityEngine.Object[] objects = FindObjectsOfType(typeof(HandMouse));
            if (objects.Length == 1)
                instance = (HandMouse)objects[0];
            else
                Debug.LogError("There needs to be only one active HandMouse script on a GameObject in your scene.        length:" + objects.Length);
        }
        return instance;
    }

    /// <summary>
    /// 手势事件初始化
    /// </summary>
    public void Init(Dictionary<string, float> _tagFill, bool _isShowHand)
    {
        // Init always shows the hands, whatever _isShowHand holds, and enables hover tracking.
        tagFillDic = _tagFill;
        SetDoCheck(true);
        SetShowHand(true);
        isUnMouseInput = true;
        isChangeMainPlayerId = true;
    }

    /// <summary>
    /// 隐藏手势和关闭手势验证
    /// </summary>
    public void Hide()
    {
        SetDoCheck(false);
        SetShowHand(false);
    }
    /// <summary>
    /// 关闭手势
    /// </summary>
    public void Close()
    {
        // Destroys the host GameObject, so once destruction completes the cached instance tests
        // false and GetInstance searches again.
        Destroy(gameObject);
    }

    /// <summary>
    /// 暂停手势
    /// </summary>
    /// <param name="isPausing"></param>
    public void PauseCheck(bool isPausing)
    {
        // While paused, a ray hit is handled like a hit on a Mask collider: the hover ends and the
        // countdown resets.
        isPausingCheck = isPausing;
    }

    /// <summary>
    /// 手势开关
    /// </summary>
    public void SetDoCheck(bool flag)
    {
        doCheck = flag;
    }
    /// <summary>
    /// 显示手势贴图
    /// </summary>
    public void SetShowHand(bool flag, bool isInput = false)
    {
        // isInput true stops hover tracking; when the sprites are also being shown, they are
        // parked 100 units below the bottom edge of the screen.
        isUnMouseInput = !isInput;
        leftHand.gameObject.SetActive(flag);
        rightHand.gameObject.SetActive(flag);
        leftFollowHand.gameObject.SetActive(flag);
        rightFollowHand.gameObject.SetActive(flag);
        if (flag && isInput)
        {
            leftHand.gameObject.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f - 100, m_HandZAxisDistance);
            rightHand.gameObject.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f - 100, m_HandZAxisDistance);
            leftFollowHand.gameObject.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f - 100, m_HandZAxisDistance);
            rightFollowHand.gameObject.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f - 100, m_HandZAxisDistance);
        }
    }
    /// <summary>
    /// 显示提示贴图
    /// </summary>
    public void SetShowTip(bool flag)
    {
    }
    /// <summary>
    /// 显示游戏Title
    /// </summary>
    private void SetShowTitle(bool flag)
    {
        TipHand.gameObject.SetActive(flag);
    }

    // Use this for initialization
    void Start()
    {
        // The countdown starts full, so the first hover needs a complete dwell.
        leftTime = hoverSeconds;
        //模型距离
        m_HandZAxisDistance = HandMouseController.GetInstance().ModelDistance;
        if (uiCamera == null)
        {
            uiCamera = HandMouseController.GetInstance().uiCamera;
        }
        // Screen size is cached once; the mapping and the parking positions keep these values even
        // if the resolution changes later.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
    }

    public bool isDownLoading;

    // Update is called once per frame
    void Update()
    {
        // Default dwell is 1 s while downloading and 1.25 s otherwise.
        if (isDownLoading)
        {
            Standard_Check_Seconds = 1;
        }
        else
        {
            Standard_Check_Seconds = 1.25f;
        }

        if (IMIPlayerManager.Instance.GetPlayerCount() > 0)
        {
            controlId = IMIPlayerManager.Instance.GetMainPlayerId();
            // A new main player id raises isChangeMainPlayerId. When nobody is tracked, both ids
            // drop to -1, so a returning player counts as new.
            if (lastControlId != controlId)
            {
                lastControlId = controlId;
                isChangeMainPlayerId = true;
            }
        }
        else
        {
            controlId = -1;
            lastControlId = -1;
        }
        // CheckControl updates nowHandState and the filtered positions that HandMove and
        // HandEventDetect read in the same frame.
        CheckControl();
        HandMove(nowHandState);
        HandEventDetect(nowHandState);
    }

    // 返回首要玩家对应的骨骼
    private void CheckControl()
    {
        if (controlId >= 0)
        {
            // Joint positions and tracking states are re-read every frame; the indices below
            // address both sequences in the same joint order.
            jointsPos = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerJointsPos().ToList();
            skeletons = IMIPlayerManager.Instance.GetMainPlayerInfo().GetSkeletons();

            for (int i = 0; i < skeletons.Length; i++)
            {
                jointState[i] = (int)skeletons[i].jointTrackingState;
            }

            // Hand choice has hysteresis. To enter a hand, that hand's joint (10 right, 6 left)
            // and joint 2 must both be in state 2, and the hand's joint must be above joint 0 and
            // the other hand's joint. Staying on a hand needs only one of three looser height
            // tests. Right is tested first, but the two entry tests cannot both hold, because of
            // the last comparison.
            switch (nowHandState)
            {
                case NowHandState.None:
                    if (jointState[10] == 2 && jointState[2] == 2 && jointsPos[10].y > jointsPos[0].y && jointsPos[10].y > jointsPos[6].y)//手，左肩和脊柱关节点可见
                    {
                        nowHandState = NowHandState.RightHand;
                    }
                    else if (jointState[6] == 2 && jointState[2] == 2 && jointsPos[6].y > jointsPos[0].y && jointsPos[6].y > jointsPos[10].y)//手，右肩和脊柱关节点可见
                    {
                        nowHandState = NowHandState.LeftHand;
                    }
                    else
                    {
                        nowHandState = NowHandState.None;
                    }
                    break;
                case NowHandState.LeftHand:
                    if (jointsPos[6].y > jointsPos[0].y || jointsPos[5].y > jointsPos[1].y || jointsPos[7].y > jointsPos[0].y)
                    {
                        nowHandState = NowHandState.LeftHand;
                    }
                    else
                    {
                        nowHandState = NowHandState.None;
                    }
                    break;
                case NowHandState.RightHand:
                    if (jointsPos[10].y > jointsPos[0].y || jointsPos[9].y > jointsPos[1].y || jointsPos[11].y > jointsPos[0].y)
                    {
                        nowHandState = NowHandState.RightHand;
                    }
                    else
                    {
                        nowHandState = NowHandState.None;
                    }
                    break;
                default:
                    break;
            }


            // The mapping is refreshed only when joints 3 and 0 are both in state 2; otherwise the
            // previous filtered positions stay in use.
            if (jointState[3] == 2 && jointState[0] == 2)
            {
                // Example: joints 3 and 0 one metre apart give standardLength 0.6 and a 0.48 m
                // square virtual plane.
                standardLength = (jointsPos[3].y - jointsPos[0].y) * sizeParameter;//单位m，标准虚拟平面长度
                virtualScreenHeight = standardLength * ratio * 1.0f; //比例单位从0.8变1.0
                virtualScreenWidth = standardLength * ratio;
                hipSpan = Math.Abs(jointsPos[16].x - jointsPos[12].x);//骨盆跨度
                //左右手坐标
                leftHandPos.x = -(jointsPos[6].x - jointsPos[4].x + 0.02f);
                // Vertical offsets are measured from joint 1's height plus hipSpan plus
                // heightParameter. Horizontal offsets are taken from joints 4 and 8 with 0.02 m
                // nudges, and the left x is negated.
                leftHandPos.y = jointsPos[6].y - (jointsPos[1].y + hipSpan + heightParameter);
                rightHandPos.x = jointsPos[10].x - jointsPos[8].x - 0.02f;
                rightHandPos.y = jointsPos[10].y - (jointsPos[1].y + hipSpan + heightParameter);
                //坐标转换
                ConvertToNguiPos();
                // Both filters are advanced on every refresh, whichever hand is active, with
                // timestamps in milliseconds of real time.
                LHandPos = leftKalman.Process(leftHandPosForNgui.x, leftHandPosForNgui.y, (long)(Time.realtimeSinceStartup * 1000));
                leftHandPosForNgui = LHandPos;

                RHandPos = rightKalman.Process(rightHandPosForNgui.x, rightHandPosForNgui.y, (long)(Time.realtimeSinceStartup * 1000));
                rightHandPosForNgui = RHandPos;
            }
        }
        else
        {
            // With no player, all four sprites are parked at y -648.
            leftHand.transform.localPosition = new Vector3(0, -648, m_HandZAxisDistance);
            rightHand.transform.localPosition = new Vector3(0, -648, m_HandZAxisDistance);
            leftFollowHand.localPosition = new Vector3(0, -648, m_HandZAxisDistance);
            rightFollowHand.localPosition = new Vector3(0, -648, m_HandZAxisDistance);
        }
    }

    /// <summary>
    /// 换算成与屏幕匹配的数据
    /// </summary>
    private void ConvertToNguiPos()
    {
        // Worked example at 1920x1080 with a 0.48 m plane: widthRatio is 4000 and heightRatio is
        // 2250. A right-hand offset of 0.12 m gives x = 0.12*4000-960 = -480, and a height offset
        // of 0.24 m gives y = 540-540 = 0. Results are centred on the middle of the screen.
        heightRatio = screenHeight / virtualScreenHeight;
        widthRatio = screenWidth / virtualScreenWidth;

        // The outer negation makes the left x equal to half the width plus the scaled (joint 6
        // minus joint 4 plus 0.02) offset. The right x is the scaled joint 10 offset minus half
        // the width.
        leftHandPosForNgui.x = -(leftHandPos.x * widthRatio - screenWidth * 0.5f);
        leftHandPosForNgui.y = leftHandPos.y * heightRatio - screenHeight * 0.5f;
        rightHandPosForNgui.x = (rightHandPos.x * widthRatio - screenWidth * 0.5f);
        rightHandPosForNgui.y = rightHandPos.y * heightRatio - screenHeight * 0.5f;
    }

    public NowHandState nowHandState = NowHandState.None;

    /// <summary>
    /// The parameter shadows the field of the same name; Update passes the field.
    /// </summary>
    private void HandMove(NowHandState nowHandState)
    {
        if (controlId >= 0)
        {
            switch (nowHandState)
            {
                // With no hand chosen, all sprites sit 0.6 screen heights below centre, just past
                // the bottom edge.
                case NowHandState.None:
                    leftHand.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    rightHand.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    leftFollowHand.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    rightFollowHand.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    break;
                case NowHandState.LeftHand:
                    rightHand.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    rightFollowHand.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    if (leftHand != null)
                    {
                        if (handMoveSmooth < 0)
                        {
                            handMoveSmooth = 0;
                        }
                        // If either axis is within handMoveSmooth, the sprite stays put.
                        // Otherwise, with a lerp of 0.1, a 200-unit gap shrinks to 180 in the next
                        // frame.
                        if (Mathf.Abs(leftHand.transform.localPosition.x - leftHandPosForNgui.x) > handMoveSmooth && Mathf.Abs(leftHand.transform.localPosition.y - leftHandPosForNgui.y) > handMoveSmooth)
                        {

                            if (handOpenLerpMove > 0)//手动缓动
                            {
                                leftHand.transform.localPosition = new Vector3(Mathf.Lerp(leftHand.transform.localPosition.x, leftHandPosForNgui.x, handOpenLerpMove), Mathf.Lerp(leftHand.transform.localPosition.y, leftHandPosForNgui.y, handOpenLerpMove), m_HandZAxisDistance);
                            }
                            else
                            {
                                leftHand.transform.localPosition = new Vector3(leftHandPosForNgui.x, leftHandPosForNgui.y, m_HandZAxisDistance);
                            }
                        }
                    }
                    if (!isStrongAttract)
                    {
                        // recoverFollowTimer is zeroed when attraction starts and only advances
                        // here, so after release the lerp factor grows from 0 to 1 over
                        // RecoverTotalTime. After that, gaps above MoveDistanceThreshold close
                        // with factor dis*5, which Lerp clamps to 1, so a gap of 0.2 or more
                        // snaps. Smaller gaps close with deltaTime*5.
                        if (recoverFollowTimer <= RecoverTotalTime)
                        {
                            recoverFollowTimer += Time.deltaTime;
                            leftFollowHand.transform.position = Vector3.Lerp(leftFollowHand.transform.position, leftHand.transform.position, recoverFollowTimer / RecoverTotalTime);
                        }
                        else
                        {
                            // Converting to Vector2 drops z, so only the x and y gap counts.
                            var dis = Mathf.Abs(Vector2.Distance(leftFollowHand.position, leftHand.transform.position));
                            if (dis > MoveDistanceThreshold)
                            {
                                leftFollowHand.position = Vector3.Lerp(leftFollowHand.transform.position, leftHand.transform.position, dis * 5f);
                            }
                            else
                            {
                                leftFollowHand.position = Vector3.Lerp(leftFollowHand.transform.position, leftHand.transform.position, Time.deltaTime * 5f);
                            }
                        }
                    }
                    else if (hoverObject != null)
                    {
                        // While attracted, the follow sprite covers 12% of the remaining way to
                        // the hovered object each frame.
                        leftFollowHand.transform.position = Vector3.Lerp(leftFollowHand.transform.position, hoverObject.transform.position, EnterAttractSmooth);
                    }
                    break;
                case NowHandState.RightHand:
                    leftHand.transform.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    leftFollowHand.localPosition = new Vector3(0, -(screenHeight) * 0.5f * 1.2f, m_HandZAxisDistance);
                    if (rightHand != null)
                    {
                        // Mirrors the left-hand branch, using the right sprites and
                        // rightHandPosForNgui.
                        if (Mathf.Abs(rightHand.transform.localPosition.x - rightHandPosForNgui.x) > handMoveSmooth && Mathf.Abs(rightHand.transform.localPosition.y - rightHandPosForNgui.y) > handMoveSmooth)
                        {
                            if (handOpenLerpMove > 0)
                            {
                                rightHand.transform.localPosition = new Vector3(Mathf.Lerp(rightHand.transform.localPosition.x, rightHandPosForNgui.x, handOpenLerpMove), Mathf.Lerp(rightHand.transform.localPosition.y, rightHandPosForNgui.y, handOpenLerpMove), m_HandZAxisDistance);
                            }
                            else
                            {
                                rightHand.transform.localPosition = new Vector3(rightHandPosForNgui.x, rightHandPosForNgui.y, m_HandZAxisDistance);
                            }
                        }
                    }
                    if (!isStrongAttract)
                    {
                        if (recoverFollowTimer <= RecoverTotalTime)
                        {
                            recoverFollowTimer += Time.deltaTime;
                            rightFollowHand.transform.position = Vector3.Lerp(rightFollowHand.transform.position, rightHand.transform.position, recoverFollowTimer / RecoverTotalTime);
                        }
                        else
                        {
                            var dis = Mathf.Abs(Vector2.Distance(rightFollowHand.position, rightHand.transform.position));
                            if (dis > MoveDistanceThreshold)
                            {
                                rightFollowHand.position = Vector3.Lerp(rightFollowHand.transform.position, rightHand.transform.position, dis * 5f);
                            }
                            else
                            {
                                rightFollowHand.position = Vector3.Lerp(rightFollowHand.transform.position, rightHand.transform.position, Time.deltaTime * 5f);
                            }
                        }
                    }
                    else if (hoverObject != null)
                    {
                        rightFollowHand.transform.position = Vector3.Lerp(rightFollowHand.transform.position, hoverObject.transform.position, EnterAttractSmooth);

                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 判断点击是否在屏幕
    /// </summary>
    private bool IsInScreen(Vector3 pos)
    {
        // True when pos lies in the screen-sized rectangle centred on the origin, edges included.
        if (pos.y > screenHeight / 2f || pos.y < -screenHeight / 2f || pos.x > screenWidth / 2f || pos.x < -screenWidth / 2f)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 根据摄像机得到射线模拟的点
    /// </summary>
    /// <param name="pos">摄像机看到的目标点</param>
    private Vector3 CalculateLocalPosition(Vector3 pos)
    {
        // Projects the direction from the centre to pos onto the border of the screen-sized
        // rectangle centred on the origin, keeping z. Above slope 0.5625 the point lands on the
        // top or bottom edge; otherwise it lands on a side. Example at 1920x1080: (1,1) gives
        // (540,540), and (2,0.5) gives (960,240).
        Vector3 result;
        result = new Vector3();
        var x = pos.x;
        var y = pos.y;
        var z = pos.z;
        //射线在上下两侧射出的情况
        if (x == 0)
        {
            result = new Vector3(0, y > 0 ? screenHeight / 2f : -screenHeight / 2f, z);
        }
        //射线在左右两侧射出的情况
        else if (y == 0)
        {
            result = new Vector3(x > 0 ? screenWidth / 2f : -screenWidth / 2f, 0, z);
        }
        //射线在上下两侧射出的情况
        else if (Mathf.Abs(y / x) > 0.5625f)
        {
            result = new Vector3(((x > 0) ? 1 : -1) * screenHeight / 2f / Mathf.Abs(y / x), ((y > 0) ? 1 : -1) * screenHeight / 2f, z);
        }
        //射线在左右两侧射出的情况
        else
        {
            result = new Vector3(((x > 0) ? 1 : -1) * screenWidth / 2f, ((y > 0) ? 1 : -1) * screenWidth / 2f * Mathf.Abs(y / x), z);
        }
        return result;
    }
    /// <summary>
    /// Set after OnHover(true) is sent, so that losing the hand sends the matching OnHover(false)
    /// only once.
    /// </summary>
    bool isLastSendHoverOut = false;
    void HandEventDetect(NowHandState nowHandState)
    {
        switch (nowHandState)
        {
            case NowHandState.None:
                
                // Losing the hand ends the hover on the last object but leaves hoverObject and the
                // countdown as they were.
                if (isLastSendHoverOut && lastHoverObject != null)
                {
                    lastHoverObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                    isLastSendHoverOut = false;
                }
                break;
            case NowHandState.LeftHand:
                // The ray runs from the UI camera through the screen point of the drawn sprite, so
                // it hits whatever UI collider lies under the hand.
                ray = uiCamera.ScreenPointToRay(uiCamera.WorldToScreenPoint(leftHand.transform.position));
                break;
            case NowHandState.RightHand:
                ray = uiCamera.ScreenPointToRay(uiCamera.WorldToScreenPoint(rightHand.transform.position));
                break;
            default:
                break;
        }
        if (nowHandState != NowHandState.None)
        {
            // Only colliders on the UI layer within 10000 units count.
            if (Physics.Raycast(ray, out rayHit, 10000f, LayerMask.GetMask("UI")))
            {
                if (!rayHit.collider.gameObject.tag.Equals("Mask") && doCheck && !isPausingCheck)//不是遮罩范围
                {
                    if (isUnMouseInput)
                    {
                        hoverObject = rayHit.collider.gameObject;

                        //判断悬浮物体是否是同一个,悬浮时间、等等影响悬浮对象的判断
                        if (hoverObject != null)
                        {
                            // On a change of object, the old object gets OnHover(false), the
                            // countdown refills to Standard_Check_Seconds and the fills clear. The
                            // new object then gets OnHover(true).
                            if (lastHoverObject != hoverObject)
                            {
                                isLastChange = false;
                            }
                            if (!isLastChange)
                            {
                                isLastChange = true;
                                if (lastHoverObject != null)
                                {
                                    lastHoverObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);//解决onhover条件下 保存的上一个控件被关闭时     

                                    hoverSeconds = Standard_Check_Seconds;
                                    leftTime = hoverSeconds;
                                    leftHandFill.fillAmount = 0;
                                    rightHandFill.fillAmount = 0;
                                }
                                lastHoverObject = hoverObject;//保存上一个对象，判断是否是同一个对象
                                // Entering a strong-attract object captures the follow sprite and
                                // zeroes recoverFollowTimer for the later release.
                                if (hoverObject.gameObject.tag.Equals("HandMouseStrongAttract"))
                                {
                                    isStrongAttract = true;
                                    recoverFollowTimer = 0;
                                }
                                else
                                {
                                    isStrongAttract = false;
                                }
                                hoverObject.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
                                isLastSendHoverOut = true;
                            }
                        }
                        //计时操作
                        if (tagFillDic != null)
                        {
                            // A positive tag entry replaces the dwell time and trims any larger
                            // remaining time. A zero or negative entry resets the dwell state and
                            // returns before the fill background is shown, so such objects never
                            // click.
                            if (hoverObject != null && tagFillDic.ContainsKey(hoverObject.tag))
                            {
                                if (tagFillDic[hoverObject.tag] > 0)
                                {
                                    hoverSeconds = tagFillDic[hoverObject.tag];
                                    if (leftTime > hoverSeconds)
                                    {
                                        leftTime = hoverSeconds;
                                    }
                                }
                                else
                                {
                                    ResetMouseEvent();
                                    return;
                                }
                            }
                        }
                        // The countdown uses unscaled time, so it keeps running when
                        // Time.timeScale is zero. Example: with a 1.25 s dwell and 0.5 s left, the
                        // fill shows 0.6.
                        if (leftTime > 0)
                        {
                            leftTime -= Time.unscaledDeltaTime;
                        }
                        else//触发点击事件
                        {
                            // When the countdown expires, the object gets OnClick and then
                            // OnHover(false). The reset clears lastHoverObject and isLastChange,
                            // so staying on the object starts a new hover and a full countdown in
                            // the next frame.
                            if (!isConfirm)
                            {
                                Debug.Log("======================================" + rayHit.collider.gameObject.name);
                                hoverObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                                hoverObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
                                isConfirm = true;
                                lastHoverObject = null;
                                isLastChange = false;
                                ResetMouseEvent();
                            }
                        }
                        // After a click, leftTime equals hoverSeconds again, so the fill reads 0.
                        leftHandFill.fillAmount = 1 - leftTime / hoverSeconds;
                        rightHandFill.fillAmount = 1 - leftTime / hoverSeconds;
                    }
                    ShowHandFillBg(true);
                }
                else//否则重制
                {
                    // PutHoverOutEvent must run before ResetMouseEvent, which clears the
                    // hoverObject that it tests.
                    PutHoverOutEvent();
                    ResetMouseEvent();
                }
            }
            else//重制参数
            {
                // A ray that hits nothing also hides the fill backgrounds.
                PutHoverOutEvent();
                ResetMouseEvent();
                ShowHandFillBg(false);
            }
        }
    }
    //显示填充图片背景
    private void ShowHandFillBg(bool flag)
    {
        leftHandFillBg.gameObject.SetActive(flag);
        rightHandFillBg.gameObject.SetActive(flag);

    }
    /// <summary>
    /// 悬浮事件离开
    /// </summary>
    private void PutHoverOutEvent()
    {
        //上一次碰撞对象不为空，上一个碰撞对象发生了改变，执行Hover
        if (hoverObject != null && lastHoverObject != null && isLastChange)
        {
            // Only fires when the enter step ran and hoverObject is still set; after a click
            // hoverObject is already null, so nothing more is sent.
            lastHoverObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
            lastHoverObject = null;
            isLastChange = false;
        }
    }

    /// <summary>
    /// 重制悬浮和计时
    /// </summary>
    private void ResetMouseEvent()
    {
        // Returns the dwell state to its defaults but leaves lastHoverObject and isLastChange
        // untouched.
        isStrongAttract = false;
        hoverSeconds = Standard_Check_Seconds;
        leftTime = hoverSeconds;
        leftHandFill.fillAmount = 0;
        rightHandFill.fillAmount = 0;
        isConfirm = false;
        hoverObject = null;
    }
}
