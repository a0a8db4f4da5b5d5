/*
 * Runs one rhythm dance session as a Unity component. It loads point and type tables, picks chart
 * data by difficulty and can filter it to configured points. From the filtered chart it computes
 * per-hit scores into static fields that the static AddJudge reads when it records each user's
 * judgments and pushes totals to the single or duo menu. ChangeStatus is a small state machine
 * that fires the static events and drives the video. Awake must set the instance before Init,
 * AddJudge or gesture callbacks run, and GetRhythmDatas must run before judgments, or every hit
 * scores zero.
 */
using Allezo.RhythmMode;
using System;
using System.Collections.Generic;
using UnityEngine;
public class InterlockingMgr : MonoBehaviour
{
    /// <summary>
    /// Set only by LocalExcelDataRead; while it is null or has no points, GetRhythmDatas skips
    /// filtering even when asked to filter.
    /// </summary>
    public RhythmModePointsCls rhythmPoints;
    private RhythmLogicData dataSelect;
    /// <summary>
    /// Keyed by type string; only the first entry per key is kept, and nothing here clears it, so
    /// later reads keep earlier entries.
    /// </summary>
    public Dictionary<string, RhythmModeTypeClass> TypeDic = new Dictionary<string, RhythmModeTypeClass>();
    /// <summary>
    /// Per-user statistics keyed by user id, created on demand by AddJudge and emptied by Init and
    /// on entering Ready.
    /// </summary>
    public Dictionary<int, DanceStatistics> GameData = new Dictionary<int, DanceStatistics>();
    public GameStatus curStatus;
    public SimpleVideoMgr VideoMgr;
    /// <summary>
    /// 视频或图片
    /// </summary>
    public int VideoType;

    [NonSerialized]
    public int curDiff = 2;
    [NonSerialized]
    public int curPicType = 0;

    [NonSerialized]
    public int curMode = 0;
    private MenuInterLockingPlayer menuSingle;
    private MenuInterLockingPlayerDuos menuDuo;
    //一共几个节奏点
    private static int Rhythm_PointCount;
    //计算出来的三档判定的分数
    private static int Single_PerfectScore;
    private static int Single_GeneralScore;
    private static int Single_MissScore;
    private static int Single_ComboScore;
    
    //准备阶段
    public static event Action OnReady;
    //开始
    public static event Action OnStart;
    //暂停 
    public static event Action OnPause;
    //继续
    public static event Action OnResume;
    //结束
    public static event Action OnFinish;

    /// <summary>
    /// Unity calls Awake before Start, so the instance is already set when Init registers gestures.
    /// </summary>
    private void Start()
    {
        Init();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            AddJudge(0, ConstGame.GameJudge.Great);
        }
    }

    public void Init()
    {
        GameData.Clear();
        curStatus = GameStatus.InMenu;
        if (VideoMgr == null)
        {
            VideoMgr = NGUITools.AddMissingComponent<SimpleVideoMgr>(this.gameObject);
        }
        VideoMgr.Init(VideoType, SelectUrlWithSetting(), GameManager.m_RhythmSelect.preloadPercent);
        // Both gestures go through GestureCallBack, which passes them on to EventCheck
        // subscribers.
        VeltaNix.CustomGestureManager.GetInstance().AddGesture(typeof(VeltaNix.RaiseRightHand), GestureCallBack,true);
        VeltaNix.CustomGestureManager.GetInstance().AddGesture(typeof(VeltaNix.HandsOverShoulder), GestureCallBack,true);
    }

    public void LocalExcelDataRead()
    {
        // curMode 0 reads the single-player point table; any other value reads the duo table.
        string PointName = curMode == 0 ? "RhythmModePoint" : "RhythmModePointDuos";
        RhythmModePointList Re = At.Table.StaticConfigure.ReadTable<RhythmModePointList>("LuaTable/", PointName);
        RhythmModeTypeList typeLists = At.Table.StaticConfigure.ReadTable<RhythmModeTypeList>("LuaTable/", "RhythmModeType");
        // GetRhythmDatas overwrites this with the data for curDiff.
        dataSelect = GameStaticDataMgr.CurRhythmData_Diff1;
        rhythmPoints = new RhythmModePointsCls(Re.RhythmModePoint);
        foreach (RhythmModeType item in typeLists.RhythmModeType)
        {
            if (!TypeDic.ContainsKey(item.type))
            {
                TypeDic.Add(item.type, new RhythmModeTypeClass(item));
            }

        }
    }

    public List<RhythmModeDataCls> GetRhythmDatas(bool isNeedFilter = false)
    {
        switch (curDiff)
        {
            case 1:
                dataSelect = GameStaticDataMgr.CurRhythmData_Diff1;
                break;
            case 2:
                dataSelect = GameStaticDataMgr.CurRhythmData_Diff2;
                break;
            case 3:
                dataSelect = GameStaticDataMgr.CurRhythmData_Diff3;
                break;
            case 4:
            default:
                dataSelect = GameStaticDataMgr.CurRhythmData_Diff4;
                break;
        }
        RhythmModeDataClsLst rhythmDataList = new RhythmModeDataClsLst(dataSelect.RhythmModeData);
        //是否需要根据目标节奏点的模式过滤数据
        if (isNeedFilter && rhythmPoints != null && rhythmPoints.RhythmModePointClass.Count > 0)
        {
            List<RhythmModeDataCls> filterDatas = new List<RhythmModeDataCls>();
            foreach (RhythmModeDataCls item in rhythmDataList.RhythmModeDataCls)
            {
                bool curBornPointInSetting = false;
                bool curTargetPointInSetting = false;
                foreach (RhythmModePointClass point in rhythmPoints.RhythmModePointClass)
                {
                    if (item.bornPoint == point.id) { curBornPointInSetting = true; }
                    if (item.targetPoint >= 0 && item.targetPoint == point.id) { curTargetPointInSetting = true; }
                }

                if (curBornPointInSetting)
                {
                    if (item.targetPoint < 0 || curTargetPointInSetting)
                    {
                        filterDatas.Add(item);
                    }
                }
            }
            rhythmDataList.RhythmModeDataCls = filterDatas;
        }
        //节奏点数量影响每一个得分:  三档判定的得分相同->1
        int pointCount = rhythmDataList.RhythmModeDataCls.Count;
        Rhythm_PointCount = pointCount;
        // Returning early here also keeps the divisions below from dividing by zero.
        if (pointCount == 0)
        {
            Single_PerfectScore = 0;
            Single_GeneralScore = 0;
            Single_MissScore = 0;
            Single_ComboScore = 0;
            return rhythmDataList.RhythmModeDataCls;
        }
        //理论所有节点的总得分
        int totalThd = GameManager.StaticDataMgr.RhythmGlobalConfig.score_total_judge;
        float pointC = GameManager.StaticDataMgr.RhythmGlobalConfig.monocyclic_coefficient;
        // totalThd / pointCount is integer division, so the remainder is dropped before the float
        // multiply; e.g. 100000 / 30 gives 3333, then times 0.9 gives 2999.7. A pointCount of
        // zero, from an empty or fully filtered list, has already set every per-hit score to 0.
        float normalPoint = totalThd / pointCount * pointC;
        RhythmGlobalCls globalCalss = GameStaticDataMgr.GetRhythmGlobalConfig();
        //单个节点理论得分: 
        Single_PerfectScore = (int)(normalPoint * globalCalss.rating5_perfection_coefficient);
        Single_GeneralScore = (int)(normalPoint * globalCalss.rating3_general_coefficient);
        Single_MissScore = (int)(normalPoint * globalCalss.rating1_miss_factor);
        //计算出一个单次连击的得分
        Single_ComboScore = (int)((globalCalss.combo_total_points / pointCount) * globalCalss.combo_single_coefficient);

        return rhythmDataList.RhythmModeDataCls;
    }

    public List<RhythmModeDataCls> FilterDataWithPoint(RhythmModePointsCls points)
    {
        return null;
    }

    /// <summary>
    /// 准备阶段的数据初始化
    /// </summary>
    private void OnReady_DataInit()
    {
        GameData.Clear();
    }

    /// <summary>
    /// 添加判定
    /// </summary>
    /// <param name="uID">用户ID</param>
    /// <param name="gameJudge">判定</param>
    public static void AddJudge(int uID, ConstGame.GameJudge gameJudge)
    {
        // Perfect takes the perfect score, PoorJudge the miss score, and every other judgment,
        // Great included, the general score.
        int curScore = gameJudge == ConstGame.GameJudge.Perfect ? Single_PerfectScore : gameJudge == ConstGame.GameJudge.PoorJudge ? Single_MissScore : Single_GeneralScore;
        //计算是否需要添加额外分数
        int addNum = 0;
        // Being static, this relies on Ins having been set by Awake.
        if (!Ins.GameData.ContainsKey(uID))
        {
            Ins.GameData.Add(uID, new DanceStatistics(uID));
        }
        // The streak counter is read before AddScore, so it is the streak before this hit; with
        // combo_base 10 the bonus applies when the counter is 10, 20 and so on, but not at 0 or 1.
        if (Ins.GameData[uID].m_ContinuityAdd > 1 && Ins.GameData[uID].m_ContinuityAdd % GameStaticDataMgr.GetRhythmGlobalConfig().combo_base == 0)
        {
            addNum = Single_ComboScore;
            curScore += addNum;
        }
        Ins.GameData[uID].AddScore(uID,curScore, gameJudge);

        // Single mode shows user 0's total; duo mode passes the acting user plus the totals of
        // users 0 and 1. Each menu is looked up lazily and cached, and a null lookup is retried on
        // the next judgment.
        if (Ins.curMode == 0)
        {
            if (Ins.menuSingle == null)
            {
                Ins.menuSingle = GameManager.UIMgr.Get<MenuInterLockingPlayer>();
            }
            if (Ins.menuSingle != null)
            {
                Ins.menuSingle.AddScore(Ins.GetScore(0), addNum, gameJudge);
            }
        }
        else
        {
            if (Ins.menuDuo == null)
            {
                Ins.menuDuo = GameManager.UIMgr.Get<MenuInterLockingPlayerDuos>();
            }
            if (Ins.menuDuo != null)
            {
                Ins.menuDuo.AddScore(uID, addNum, Ins.GetScore(0), Ins.GetScore(1), gameJudge);          
            }
        }
    }

    /// <summary>
    /// An unknown user scores 0 here, while GetData returns null for one.
    /// </summary>
    public int GetScore(int index)
    {
        if (GameData.ContainsKey(index)) { return GameData[index].m_Score; }
        return 0;
    }

    public DanceStatistics GetData(int index)
    {
        if (GameData.ContainsKey(index)) { return GameData[index]; }
        return null;
    }

    /// <summary>
    /// Ready is accepted from any state, Paused and Finished only from Playing, and Break only from
    /// Paused; other transitions are ignored and leave the status unchanged. Playing is set
    /// whatever the prior state, but the video starts only from Ready and resumes only from Paused.
    /// </summary>
    public void ChangeStatus(GameStatus gameStatus)
    {
        switch (gameStatus)
        {
            case GameStatus.Ready:
                if (OnReady != null)
                {
                    OnReady();
                }                
                // OnReady handlers run before the clear, so they still see the previous session's
                // statistics.
                OnReady_DataInit();
                curStatus = GameStatus.Ready;
                break;
            case GameStatus.Playing:
                if (curStatus == GameStatus.Ready)
                {
                    if (OnStart != null)
                    {
                        OnStart();
                    }
                    VideoMgr.Play();
                }
                else if (curStatus == GameStatus.Paused)
                {
                    if (OnResume != null)
                    {
                        OnResume();
                    }
                    VideoMgr.Resume();
                }
                else if (curStatus == GameStatus.Loading)
                {
                }
                curStatus = GameStatus.Playing;
                break;
            case GameStatus.Paused:
                if (curStatus == GameStatus.Playing)
                {
                    if (OnPause != null)
                    {
                        OnPause();
                    }
                    VideoMgr.Pause();
                    curStatus = GameStatus.Paused;
                }
                break;
            case GameStatus.Finished:
                if (curStatus == GameStatus.Playing)
                {
                    if(OnFinish != null)
                    {
                        OnFinish();
                    }
                    VideoMgr.Stop();
                    curStatus = GameStatus.Finished;
                }
                break;
            // Break also raises OnFinish, so its handlers cannot tell a break from a normal finish
            // by the event alone.
            case GameStatus.Break:
                if(curStatus == GameStatus.Paused)
                {
                    if (OnFinish != null)
                    {
                        OnFinish();
                    }
                    VideoMgr.Stop();
                    curStatus = GameStatus.Break;
                }
                break;
            case GameStatus.Loading:
                curStatus = GameStatus.Loading;
                break;
        }
    }

    #region 外部接口
    /// <summary>
    /// Collects gesture listeners through AddEvtCb and RemoveEvtCb; ClearEvtCb drops them all at
    /// once.
    /// </summary>
    private event Action<int, VeltaNix.CustomGesture,VeltaNix.CustomGesture.GestureEvent> EventCheck;

    public void AddEvtCb(Action<int, VeltaNix.CustomGesture, VeltaNix.CustomGesture.GestureEvent> _act)
    {
        EventCheck += _act;
    }

    public void RemoveEvtCb(Action<int, VeltaNix.CustomGesture, VeltaNix.CustomGesture.GestureEvent> _act)
    {
        EventCheck -= _act;
    }

    public void ClearEvtCb()
    {
        EventCheck = null;
    }
    #endregion

    #region 外部通讯
    private static InterlockingMgr ins;

    private void GestureCallBack(VeltaNix.CustomGesture gesture, IPlayerInfo player, VeltaNix.CustomGesture.GestureEvent gevent)
    {
        if (EventCheck != null)
        {
            // The player is reduced to its user id, so listeners get the same id type that
            // AddJudge uses as its key.
            EventCheck(player.GetUserId(), gesture, gevent);
        }
    }
    private void Awake()
    {
        // The static instance is whichever component awoke last.
        ins = this;
    }
    public static InterlockingMgr Ins
    {
        get
        {
            return ins;
        }
    }
    #endregion

    #region 通用接口
    string SelectUrlWithSetting()
    {
        string toPlay;
        VideoQuality curQuality = VideoQuality.Fast;
        // NormalMode uses the classic quality setting and RhythmMode the AR one; any other mode
        // keeps Fast.
        if (GameManager.Ins.m_CurMode == GameMode.NormalMode) { curQuality = GameManager.Ins.VideoQualityClassic; }
        else if (GameManager.Ins.m_CurMode == GameMode.RhythmMode) { curQuality = GameManager.Ins.VideoQualityAr; }
        // Fast, Normal and Best map to the clear, middle and super video; an unexpected value is
        // logged and falls back to the clear video.
        switch (curQuality)
        {
            case VideoQuality.Fast: toPlay = GameManager.m_RhythmSelect.fullMvClear; break;
            case VideoQuality.Normal: toPlay = GameManager.m_RhythmSelect.fullMvMiddle; break;
            case VideoQuality.Best: toPlay = GameManager.m_RhythmSelect.fullMvSuper; break;
            default:
                Debug.LogError("  the video quality is wrong:  " + GameManager.Ins.VideoQualityClassic);
                toPlay = GameManager.m_RhythmSelect.fullMvClear;
                break;
        }
        return toPlay;
    }
    #endregion
}
