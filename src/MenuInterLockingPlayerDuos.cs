/*
 * Runs a two-player rhythm round in which both players get the same notes at the same times. Start
 * subscribes to InterlockingMgr's static lifecycle events, sets the status to Ready and then
 * Playing, and builds one set of note pools per player; the ready handler loads the rhythm data
 * and places the birth points for both sides. While the status is Playing, FixedUpdate feeds both
 * players' tracked hand positions, handles the first-loading or cache wait, spawns every note that
 * is now due from the pools, and updates the calorie bar. AddScore refreshes one side's score and
 * combo display, and PrePage handles going back. Near the end of the video the status is set to
 * Finished, and the finish handler opens the next page and closes this one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using At.Networking;

public class MenuInterLockingPlayerDuos : BaseUI
{
    /// <summary>
    /// Stays true until the video reports PLAYING during Playing status; while true, FixedUpdate
    /// drives the loading page and PrePage leaves straight to the menu without asking.
    /// </summary>
    bool b_FirstLoading = true;

    public Vector2 m_TextureSize;//双人互动红绿光 摄像机的贴图大小

    public ItemScoreRanks m_scoreRanks;
    List<RhythmModeDataCls> oriDatas = new List<RhythmModeDataCls>();
    List<RhythmModeDataCls> curDatas = new List<RhythmModeDataCls>();

    /// <summary>
    /// Set in the ready handler to the video length, or to 400 when the length is zero or negative.
    /// </summary>
    private double danceDuration = 10;                  //歌曲时长

    /// <summary>
    /// Number of birth points shown per side: the smaller of the configured point count and the
    /// m1_TranPoints count.
    /// </summary>
    int RING_NUMBER;
    /// <summary>
    /// Cursor to the next oriDatas entry not yet spawned; it only moves forward, and ResetData sets
    /// it back to 0.
    /// </summary>
    int dataIdnex = 0;
    double curTime = 0;                                //歌曲当前播放时间
    #region 计时
    /// <summary>
    /// Set in Start. If cached play has not started within CacheAllowTime seconds, FixedUpdate sets
    /// b_CacheOverTime once, which shows the network error and lets PrePage leave during loading.
    /// </summary>
    float cacheStartTime;
    float CacheAllowTime = 14;
    bool b_CacheOverTime = false;
    #endregion
    #region Calories
    public GameObject processEffect;
    public UILabel caloriesNum;
    public UISprite caloriesProcess;
    #endregion
    #region loading
    public ItemReadyLoading m_ReadyPage;
    #endregion
    #region 玩家1
    public ARPlayerCom m_1Player;
    public List<RhythmBirthPointCom> m1_TranPoints = new List<RhythmBirthPointCom>();
    /// <summary>
    /// 动画
    /// </summary>
    TweenScale m1_TsLbComboReward;
    TweenPosition m1_TpLbComboReward;
    TweenAlpha m1_TaLbComboReward;

    /// <summary>
    /// 连击数
    /// </summary>
    public UILabel m1_LbCombo;
    /// <summary>
    /// 总分数
    /// </summary>
    public UILabel m1_LbScore;
    /// <summary>
    /// 连击奖励
    /// </summary>
    public UILabel m1_LbComboReward;
    /// <summary>
    /// 连击声音
    /// </summary>
    AudioSource m1_ComboAudio;
    /// <summary>
    /// 连击数动画
    /// </summary>
    public TweenScale m1_TsCombo;

    /// <summary>
    /// 连击数
    /// </summary>
    private int m1_comboNum = 0;
    #endregion
    #region 玩家2
    public ARPlayerCom m_2Player;
    public List<RhythmBirthPointCom> m2_TranPoints = new List<RhythmBirthPointCom>();

    /// <summary>
    /// 动画
    /// </summary>
    TweenScale m2_TsLbComboReward;
    TweenPosition m2_TpLbComboReward;
    TweenAlpha m2_TaLbComboReward;

    /// <summary>
    /// 连击数
    /// </summary>
    public UILabel m2_LbCombo;
    /// <summary>
    /// 总分数
    /// </summary>
    public UILabel m2_LbScore;
    /// <summary>
    /// 连击奖励
    /// </summary>
    public UILabel m2_LbComboReward;
    /// <summary>
    /// 连击声音
    /// </summary>
    AudioSource m2_ComboAudio;
    /// <summary>
    /// 连击数动画
    /// </summary>
    public TweenScale m2_TsCombo;

    /// <summary>
    /// 连击数
    /// </summary>
    private int m2_comboNum = 0;
    #endregion
    
    //灯组生成器
    public GameObject m_effectA1;
    public GameObject m_effectA2;
    public GameObject m_effectA3;
    public GameObject m_effectA4;
    public GameObject m_effectB1;
    public GameObject m_effectB2;
    public GameObject m_effectB3;
    public GameObject m_effectB4;

    public GameObject obj_ObjMemoryPools1;
    public GameObject obj_ObjMemoryPools2;
    public GameObject obj_RhythmTapCom;
    public GameObject obj_RhythmSlideCom;
    public GameObject obj_RhythmShiftCom;
    public GameObject obj_RhythmHoldCom;

    public ObjMemoryPools m_ObjMemoryPoolsTapCom1;
    public ObjMemoryPools m_ObjMemoryPoolsSlideCom1;
    public ObjMemoryPools m_ObjMemoryPoolsShiftCom1;
    public ObjMemoryPools m_ObjMemoryPoolsHoldCom1;

    public ObjMemoryPools m_ObjMemoryPoolsTapCom2;
    public ObjMemoryPools m_ObjMemoryPoolsSlideCom2;
    public ObjMemoryPools m_ObjMemoryPoolsShiftCom2;
    public ObjMemoryPools m_ObjMemoryPoolsHoldCom2;
    /// <summary>
    /// m_scoreRanks receives both scores on every call; a side's labels change only for areaId 0 or
    /// 1. The shown combo is m_ContinuityAdd minus 1, clamped at 0, so a counter of 3 shows 2. Side
    /// 0's score label reads the manager's GetScore(0), while side 1's uses the p2Score argument.
    /// </summary>
    public void AddScore(int areaId, int comboAdd, int p1Socre, int p2Score, ConstGame.GameJudge judge)
    {
        m_scoreRanks.UpdateScores(p1Socre, p2Score, areaId, judge);

        if(areaId == 0)
        {
            if (!InterlockingMgr.Ins.GameData.ContainsKey(0))
                return;

            m1_comboNum = InterlockingMgr.Ins.GameData[0].m_ContinuityAdd - 1;
            m1_LbScore.text = "" + InterlockingMgr.Ins.GetScore(0);
            m1_LbCombo.text = "" + (m1_comboNum < 0 ? 0 : m1_comboNum); //1是中间的值.减去1得到0是起始值

            // A counter of 0 shrinks the combo label to nothing, and reaching 3 grows it to full
            // size; other values leave its scale unchanged.
            if (InterlockingMgr.Ins.GameData[0].m_ContinuityAdd == 0)
                ComboNumTweenScale(0, false);
            else if (InterlockingMgr.Ins.GameData[0].m_ContinuityAdd == 3)
                ComboNumTweenScale(0, true);


            if (comboAdd > 0)
            {
                m1_LbComboReward.text = "COMOBO+" + comboAdd;

                // The reward label's components are looked up on the first reward and cached. The
                // three tweens are used below without a null check, so the label must carry them;
                // the AudioSource is optional.
                if (m1_TsLbComboReward == null)
                    m1_TsLbComboReward = m1_LbComboReward.gameObject.GetComponent<TweenScale>();

                if (m1_TpLbComboReward == null)
                    m1_TpLbComboReward = m1_LbComboReward.gameObject.GetComponent<TweenPosition>();

                if (m1_TaLbComboReward == null)
                    m1_TaLbComboReward = m1_LbComboReward.gameObject.GetComponent<TweenAlpha>();

                if (m1_ComboAudio == null)
                    m1_ComboAudio = m1_LbComboReward.gameObject.GetComponent<AudioSource>();

                if (m1_ComboAudio != null)
                    m1_ComboAudio.Play();

                // All three tweens restart from their start values, but only scale and position
                // are played forward here.
                m1_TaLbComboReward.ResetToBeginning();
                m1_TsLbComboReward.ResetToBeginning();
                m1_TpLbComboReward.ResetToBeginning();

                m1_TsLbComboReward.PlayForward();
                m1_TpLbComboReward.PlayForward();
            }
        }
        else if(areaId == 1)
        {     
            if (!InterlockingMgr.Ins.GameData.ContainsKey(1))
                return;

            m2_comboNum = InterlockingMgr.Ins.GameData[1].m_ContinuityAdd - 1;
            // Unlike side 0, this label shows the p2Score passed in rather than reading the
            // manager.
            m2_LbScore.text = "" + p2Score;
            m2_LbCombo.text = "" + (m2_comboNum < 0 ? 0 : m2_comboNum); //1是中间的值.减去1得到0是起始值

            if (InterlockingMgr.Ins.GameData[1].m_ContinuityAdd == 0)
                ComboNumTweenScale(1, false);
            else if (InterlockingMgr.Ins.GameData[1].m_ContinuityAdd == 3)
                ComboNumTweenScale(1, true);


            if (comboAdd > 0)
            {
                m2_LbComboReward.text = "连击+" + comboAdd;

                if (m2_TsLbComboReward == null)
                    m2_TsLbComboReward = m2_LbComboReward.gameObject.GetComponent<TweenScale>();

                if (m2_TpLbComboReward == null)
                    m2_TpLbComboReward = m2_LbComboReward.gameObject.GetComponent<TweenPosition>();

                if (m2_TaLbComboReward == null)
                    m2_TaLbComboReward = m2_LbComboReward.gameObject.GetComponent<TweenAlpha>();

                if (m2_ComboAudio == null)
                    m2_ComboAudio = m2_LbComboReward.gameObject.GetComponent<AudioSource>();

                if (m2_ComboAudio != null)
                    m2_ComboAudio.Play();

                m2_TaLbComboReward.ResetToBeginning();
                m2_TsLbComboReward.ResetToBeginning();
                m2_TpLbComboReward.ResetToBeginning();

                m2_TsLbComboReward.PlayForward();
                m2_TpLbComboReward.PlayForward();
            }
        }         
    }

    /// <summary>
    /// 连击数变化动画
    /// </summary>
    /// <param name="iShow"></param>
    void ComboNumTweenScale(int area, bool iShow)
    {
        // The tween starts from the label's current scale, so a new call taken mid-animation
        // continues from where the label is. Any area other than 0 drives player 2's label.
        if (area == 0)
        {
            m1_TsCombo.from = m1_TsCombo.transform.localScale;
            m1_TsCombo.to = iShow ? Vector3.one : Vector3.zero;

            m1_TsCombo.duration = 0.4f;
            m1_TsCombo.ResetToBeginning();
            m1_TsCombo.PlayForward();
        }
        else
        {
            m2_TsCombo.from = m2_TsCombo.transform.localScale;
            m2_TsCombo.to = iShow ? Vector3.one : Vector3.zero;

            m2_TsCombo.duration = 0.4f;
            m2_TsCombo.ResetToBeginning();
            m2_TsCombo.PlayForward();
        }
    }
    public override void NextPage() { }
    public override void PrePage()
    {
        // Example: cached play that is still loading and has not hit the cache timeout ignores the
        // back action entirely, without pausing.
        if (!b_CacheOverTime && b_FirstLoading)
        {
            if (GameManager.Ins.IsCached2Play)
                return;
        }

        // The status is paused before either branch, so play halts while the popup is open; Cancel
        // sets it back to Playing.
        InterlockingMgr.Ins.ChangeStatus(GameStatus.Paused);

        // During first loading the page exits at once, stopping cached playback first if that was
        // in use; later the player must confirm in the popup.
        if (b_FirstLoading)
        {
            if (GameManager.Ins.IsCached2Play)
            {
                BaseT<IMIMainDepthTex>.Ins.Close();
                ImiMediaView.Instance.StopCachePlay();
            }
            InterlockingMgr.Ins.ChangeStatus(GameStatus.Break);
            GameManager.LoadScene(GameManager.SceneID.S_InMenu);
        }
        else
        {
            IMIMainDepthTex.Open(true);
            MenuPopupBox.OpenIt("是否返回主页",
                11,
                () =>
                {
                    BaseT<IMIMainDepthTex>.Ins.Close();
                    InterlockingMgr.Ins.ChangeStatus(GameStatus.Break);
                    GameManager.LoadScene(GameManager.SceneID.S_InMenu);
                },
                () =>
                {
                    BaseT<IMIMainDepthTex>.Ins.Close();
                    InterlockingMgr.Ins.ChangeStatus(GameStatus.Playing);
                },
                "确定",
                "取消",
                3090
                );
        }
    }
    /// <summary>
    /// Resets the playback time and note cursor, rereads the local data, takes the rhythm list from
    /// GetRhythmDatas(true), and rebuilds the birth points from the manager's rhythmPoints.
    /// </summary>
    private void ResetData()
    {
        curTime = 0;
        curDatas.Clear();
        dataIdnex = 0;

        InterlockingMgr.Ins.LocalExcelDataRead();
        oriDatas = InterlockingMgr.Ins.GetRhythmDatas(true);

        InitRingPlace(InterlockingMgr.Ins.rhythmPoints);
    }

    public void Start()
    {
        // The handlers are attached before the status changes below. InterlockingMgr's events are
        // static, so OnDestroy must detach them.
        InterlockingMgr.OnReady += InterlockingMgr_OnReady;
        InterlockingMgr.OnStart += InterlockingMgr_OnStart;
        InterlockingMgr.OnPause += InterlockingMgr_OnPause;
        InterlockingMgr.OnResume += InterlockingMgr_OnResume;
        InterlockingMgr.OnFinish += InterlockingMgr_OnFinish;

        InterlockingMgr.Ins.ChangeStatus(GameStatus.Ready);
        InterlockingMgr.Ins.ChangeStatus(GameStatus.Playing);

       m_scoreRanks.SetInitData(GameStaticDataMgr.GetRhythmGlobalConfig());
        m_scoreRanks.Show(true,true); //互动节奏ar版 设置标题的模式，和分数刷新

        // 0.15 matches what ShowCalories shows for less than 1 calorie.
        caloriesProcess.fillAmount = 0.15f;
        caloriesNum.text = "0";
        processEffect.SetActive(false);


        int contentId = System.Convert.ToInt32(GameManager.m_RhythmSelect.id);
        string videoName = GameManager.m_RhythmSelect.materialName + "_AR_" + GameManager.Ins.RhythmDiffToString(InterlockingMgr.Ins.curDiff);

        BuryingPointMgr.Post_ARBuryingPoint(InterlockingMgr.Ins.curPicType);
        Debug.LogError("AR Mode 开始打点标记 " + contentId + "__" + videoName);
        BuryingPointMgr.BuryingPointBeginDance(contentId, videoName, 1); //打点 互动节奏ar版。

        //设置摄像机显示大小
        m_1Player.Init(InterlockingMgr.Ins.curPicType,m_TextureSize);
        m_2Player.Init(InterlockingMgr.Ins.curPicType, m_TextureSize);

        // Starts the cache timeout clock that FixedUpdate compares against CacheAllowTime.
        b_FirstLoading = true;
        cacheStartTime = Time.time;
        BuryingPointMgr.BuryingPointMenu("UiEvent", "UiArRun");

        if (GameManager.Ins.IsCached2Play)
        {
            IMIMainDepthTex.Open(true);
            BaseT<IMIMainDepthTex>.Ins.ShowBackTip(false);
        }
        else
            BaseT<IMIMainDepthTex>.Ins.Close();

        // Each player gets its own pool for each of the four note types, built on
        // obj_ObjMemoryPools1 or obj_ObjMemoryPools2, so the two sides draw their note objects
        // separately.
        m_ObjMemoryPoolsTapCom1 = new ObjMemoryPools(8, obj_RhythmTapCom, obj_ObjMemoryPools1, 1);
        m_ObjMemoryPoolsSlideCom1 = new ObjMemoryPools(8, obj_RhythmSlideCom, obj_ObjMemoryPools1, 1);
        m_ObjMemoryPoolsShiftCom1 = new ObjMemoryPools(8, obj_RhythmShiftCom, obj_ObjMemoryPools1, 1);
        m_ObjMemoryPoolsHoldCom1 = new ObjMemoryPools(8, obj_RhythmHoldCom, obj_ObjMemoryPools1, 1);

        m_ObjMemoryPoolsTapCom2 = new ObjMemoryPools(8, obj_RhythmTapCom, obj_ObjMemoryPools2, 1);
        m_ObjMemoryPoolsSlideCom2 = new ObjMemoryPools(8, obj_RhythmSlideCom, obj_ObjMemoryPools2, 1);
        m_ObjMemoryPoolsShiftCom2 = new ObjMemoryPools(8, obj_RhythmShiftCom, obj_ObjMemoryPools2, 1);
        m_ObjMemoryPoolsHoldCom2 = new ObjMemoryPools(8, obj_RhythmHoldCom, obj_ObjMemoryPools2, 1);
    }
    private void OnDestroy()
    {
        // Without these removals, the static events would keep calling handlers on this destroyed
        // page.
        InterlockingMgr.OnReady -= InterlockingMgr_OnReady;
        InterlockingMgr.OnStart -= InterlockingMgr_OnStart;
        InterlockingMgr.OnPause -= InterlockingMgr_OnPause;
        InterlockingMgr.OnResume -= InterlockingMgr_OnResume;
        InterlockingMgr.OnFinish -= InterlockingMgr_OnFinish;

        InterlockingMgr.Ins.ClearEvtCb();
    }
    #region 事件处理
    /// <summary>
    /// Stops calorie counting. If side 0 has no game data it returns without opening a page or
    /// closing this one. In mode 1 the ranking page comes first and later opens the result page
    /// itself; other modes go straight to the result.
    /// </summary>
    void InterlockingMgr_OnFinish()
    {
        GameManager.CaloriesMgr.StopCountCalories();

        if (!InterlockingMgr.Ins.GameData.ContainsKey(0))
            return;

        if (InterlockingMgr.Ins.curMode == 1)
        {
            GameManager.UIMgr.Add<MenuInterLockingRanking>();
        }
        else
            GameManager.UIMgr.Add<MenuInterLockingResult>();
        GameManager.UIMgr.Close<MenuInterLockingPlayerDuos>(true);
    }
    void InterlockingMgr_OnResume()
    {
        GameManager.CaloriesMgr.PauseCountCalories(false);
    }

    void InterlockingMgr_OnPause()
    {
        GameManager.CaloriesMgr.PauseCountCalories(true);
    }

    void InterlockingMgr_OnStart()
    {
        GameManager.CaloriesMgr.StartCountCalories();
    }

    void InterlockingMgr_OnReady()
    {
        // Example: a video that reports a length of 0 gives a danceDuration of 400.
        danceDuration = InterlockingMgr.Ins.VideoMgr.Length;
        if (danceDuration <= 0)
            danceDuration = 400;
        ResetData();//reset data
    }
    #endregion
    /// <summary>
    /// The two ids start at different values, -1 and -2, before the first poll.
    /// </summary>
    int mid = -1;
    int sid = -2;
    void FixedUpdate()
    {
        // The main and sub player ids are polled every fixed step, so tracking follows whoever
        // currently stands on each side.
        mid = IMIPlayerManager.Instance.GetMainPlayerId();
        sid = IMIPlayerManager.Instance.GetSubPlayerId();

        m_1Player.UptHandFoot(IMIPlayerManager.Instance.GetPlayerInfoByID(mid)); //实时更新玩家的2个都位置
        m_2Player.UptHandFoot(IMIPlayerManager.Instance.GetPlayerInfoByID(sid));

        m_1Player.SetId(mid);     //设置ID
        m_2Player.SetId(sid);

        float z = 0;
        if (IMIPlayerManager.Instance.GetMainPlayerInfo() != null)
        {
            z = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerPosition().z;
        }

        // Loading handling, note spawning and calorie display all run only while the status is
        // Playing.
        if (InterlockingMgr.Ins.curStatus == GameStatus.Playing)
        {         
            if(b_FirstLoading)
            {
                if(GameManager.Ins.IsCached2Play)
                {
                    // Cached play shows the download percentage and network info on the loading
                    // page every step until the video starts.
                    float value = ImiMediaView.Instance.percentsAvailable;
                    m_ReadyPage.SetCacheValue(value);
                    m_ReadyPage.SetNetInfo(ImiMediaView.Instance.downloadSpeed, ImiMediaView.Instance.remainingTime);
                    if (!b_CacheOverTime)
                    {
                        // Example: 15 seconds after Start with no playback yet exceeds the
                        // 14-second allowance, so the back tip and error are shown, and the flag
                        // keeps this from repeating.
                        if (Time.time - cacheStartTime > CacheAllowTime)
                        {
                            BaseT<IMIMainDepthTex>.Ins.ShowBackTip(true);
                            m_ReadyPage.ShowNetError(true);
                            b_CacheOverTime = true;
                        }
                    }
                    if (InterlockingMgr.Ins.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                    {
                        b_FirstLoading = false;
                        BaseT<IMIMainDepthTex>.Ins.Close();
                        processEffect.SetActive(true);
                        // If some of the video was cached, the loading page's FalseLoading runs
                        // with OnFirstLoadingEnd as its callback; with nothing cached, the
                        // callback runs directly.
                        if (value> 0)
                        {
                            m_ReadyPage.FalseLoading(0.2f, OnFirstLoadingEnd, 0.2f);
                        }
                        else
                            OnFirstLoadingEnd();
                    }
                }
                else
                {//否则应该是MV没有准备，转圈
                    // Without caching, the page simply waits for the video to play and then always
                    // goes through FalseLoading.
                    if (InterlockingMgr.Ins.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                    {
                        b_FirstLoading = false;
                        processEffect.SetActive(true);
                        m_ReadyPage.FalseLoading(0.2f, OnFirstLoadingEnd, 0.2f);
                    }
                }
            }
            // Spawning runs on every Playing step, even while first loading is still in progress.
            uptInterLockingCreater();//实时更新生成系统

            ShowCalories(GameManager.CaloriesMgr.GetCurCalories());
        }
    }

    /// <summary>
    /// Both sides get the same positions and tip directions. Example: with 6 configured points and
    /// 8 birth points, points 0 to 5 are set up and shown, and 6 and 7 are hidden. The loop runs
    /// over m1_TranPoints' count and indexes m2_TranPoints too, so side 2 needs at least as many
    /// entries.
    /// </summary>
    public void InitRingPlace(RhythmModePointsCls lst)
    {
        int pointsNum = lst.RhythmModePointClass.Count;
        int birthNum = m1_TranPoints.Count;
        RING_NUMBER = pointsNum > birthNum ? birthNum : pointsNum;
        
        for (int i = 0; i < birthNum; i++)
        {
            m1_TranPoints[i].gameObject.SetActive(i < RING_NUMBER);
            m2_TranPoints[i].gameObject.SetActive(i < RING_NUMBER);
            if (i < pointsNum)
            {
                m1_TranPoints[i].Init(lst.RhythmModePointClass[i].id, new Vector3(lst.RhythmModePointClass[i].posX, lst.RhythmModePointClass[i].posY,0), lst.RhythmModePointClass[i].tipDir);
                m2_TranPoints[i].Init(lst.RhythmModePointClass[i].id, new Vector3(lst.RhythmModePointClass[i].posX, lst.RhythmModePointClass[i].posY,0), lst.RhythmModePointClass[i].tipDir);
            }
        }
    }
    /// <summary>
    /// Linear search by m_Id. When no entry matches, the note falls back to the first birth point;
    /// an empty list throws.
    /// </summary>
    public RhythmBirthPointCom GetBirthPointCom(int id,List<RhythmBirthPointCom> coms)
    {
        foreach(RhythmBirthPointCom com in coms)
        {
            if(com.m_Id == id)
            {
                return com;
            }
        }
        return coms[0];
    }

    /// <summary>
    /// 节奏闯关 方环模式的进度条相关
    /// </summary>
    void uptInterLockingCreater()
    {
        // Example: with a 180-second video, a time of 179.6 is past the 0.5-second margin, so the
        // round finishes and nothing more is spawned.
        curTime = InterlockingMgr.Ins.VideoMgr.Time; //1.找到当前的时间， 播放可以的滚动条。

        if (InterlockingMgr.Ins.VideoMgr.Length > 0 && curTime > InterlockingMgr.Ins.VideoMgr.Length - 0.5f)
        {
            InterlockingMgr.Ins.ChangeStatus(GameStatus.Finished);
            return;
        }
        curDatas.Clear();           //每次实时更新的时候都清除

        bool iBLoop = true;

        // Takes every entry in order whose appearTime has passed and stops at the first one that
        // has not. Example: with appear times 1.0, 1.2 and 3.0 and a current time of 1.5, the
        // first two are spawned and the cursor rests at 2. An entry listed after a later one waits
        // until that later one is due.
        while (iBLoop) //一个while循环 将出现动作的节点加入拍摄序列
        {

            if (dataIdnex < oriDatas.Count && curTime >= oriDatas[dataIdnex].appearTime) //精灵显示的提前时间  当前视频播放时间大于点的出现时间
            {

                curDatas.Add(oriDatas[dataIdnex]);

                dataIdnex++;
            }
            else
                iBLoop = false;
        }

        if (curDatas.Count <= 0)
            return;

        for (int i = 0; i < curDatas.Count; i++) //dataIndex是方环上当前动作的数量，
        {
            int birth = System.Convert.ToInt32(curDatas[i].bornPoint); //出生点
            // Entries whose type is not in TypeDic are skipped, though the cursor has already
            // moved past them.
            if (InterlockingMgr.Ins.TypeDic.ContainsKey(curDatas[i].type))
            {
                float appearT = curDatas[i].appearTime;
                float tipT = InterlockingMgr.Ins.TypeDic[curDatas[i].type].tipTime;
                float judgeT = InterlockingMgr.Ins.TypeDic[curDatas[i].type].judgeTime;
                int slideTarget = curDatas[i].slideDir;
                int targetId = curDatas[i].targetPoint;

                switch (InterlockingMgr.Ins.TypeDic[curDatas[i].type].prefabName)
                {
                    // Any prefab name not listed is spawned as a tap note.
                    default:
                    case ("RhythmTapCom"):
                        RhythmTapCom ht = m_ObjMemoryPoolsTapCom1.GetObjAndAdd().GetComponent<RhythmTapCom>();
                        // Each note is spawned twice, once per side, with the same timing: the
                        // copy for player 1 uses side 1's birth points, hands and pool with 1 as
                        // the second argument, and the copy for player 2 uses side 2's with 0.
                        ht.OpenIt(0, 0, GetBirthPointCom(birth, m1_TranPoints), m_1Player.handComs, m_ObjMemoryPoolsTapCom1);
                        //设置出生点和其他细节数据以及大小
                        ht.ShowRhythmPoint(appearT, tipT, judgeT);

                        RhythmTapCom ht2 = m_ObjMemoryPoolsTapCom2.GetObjAndAdd().GetComponent<RhythmTapCom>();
                        ht2.OpenIt(0, 1, GetBirthPointCom(birth, m2_TranPoints), m_2Player.handComs, m_ObjMemoryPoolsTapCom2);
                        //设置出生点和其他细节数据以及大小
                        ht2.ShowRhythmPoint(appearT, tipT, judgeT);
                        break;
                    case ("RhythmHoldCom"):
                        RhythmHoldCom hh = m_ObjMemoryPoolsHoldCom1.GetObjAndAdd().GetComponent<RhythmHoldCom>();
                        hh.OpenIt(0, 0, GetBirthPointCom(birth, m1_TranPoints), m_1Player.handComs, m_ObjMemoryPoolsHoldCom1);
                        //设置出生点和其他细节数据以及大小
                        hh.ShowRhythmPoint(appearT, tipT, curDatas[i].holdTime);

                        RhythmHoldCom hh2 = m_ObjMemoryPoolsHoldCom2.GetObjAndAdd().GetComponent<RhythmHoldCom>();
                        hh2.OpenIt(0, 1, GetBirthPointCom(birth, m2_TranPoints), m_2Player.handComs, m_ObjMemoryPoolsHoldCom2);
                        //设置出生点和其他细节数据以及大小
                        hh2.ShowRhythmPoint(appearT, tipT, curDatas[i].holdTime);
                        break;
                    case ("RhythmSlideCom"):
                        RhythmSlideCom hs = m_ObjMemoryPoolsSlideCom1.GetObjAndAdd().GetComponent<RhythmSlideCom>();
                        hs.OpenIt(0, 0, GetBirthPointCom(birth, m1_TranPoints), m_1Player.handComs, m_ObjMemoryPoolsSlideCom1);
                        //设置出生点和其他细节数据以及大小
                        hs.ShowRhythmPoint(appearT, tipT, judgeT, slideTarget);

                        RhythmSlideCom hs2 = m_ObjMemoryPoolsSlideCom2.GetObjAndAdd().GetComponent<RhythmSlideCom>();
                        hs2.OpenIt(0, 1, GetBirthPointCom(birth, m2_TranPoints), m_2Player.handComs, m_ObjMemoryPoolsSlideCom2);
                        //设置出生点和其他细节数据以及大小
                        hs2.ShowRhythmPoint(appearT, tipT, judgeT, slideTarget);
                        break;
                    case ("RhythmShiftCom"):
                        // A shift note is spawned only when its target is a different,
                        // non-negative point; otherwise the entry produces nothing.
                        if (birth != targetId && targetId >= 0)
                        {
                            RhythmShiftCom hf = m_ObjMemoryPoolsShiftCom1.GetObjAndAdd().GetComponent<RhythmShiftCom>();
                            hf.OpenIt(0, 0,
                                GetBirthPointCom(birth, m1_TranPoints),
                                GetBirthPointCom(targetId, m1_TranPoints),
                                m_1Player.handComs, m_ObjMemoryPoolsShiftCom1);
                            //设置出生点和其他细节数据以及大小
                            hf.ShowRhythmPoint(appearT, tipT, curDatas[i].shiftTime);

                            RhythmShiftCom hf2 = m_ObjMemoryPoolsShiftCom2.GetObjAndAdd().GetComponent<RhythmShiftCom>();
                            hf2.OpenIt(0, 1,
                                GetBirthPointCom(birth, m2_TranPoints),
                                GetBirthPointCom(targetId, m2_TranPoints),
                                m_2Player.handComs, m_ObjMemoryPoolsShiftCom2);
                            //设置出生点和其他细节数据以及大小
                            hf2.ShowRhythmPoint(appearT, tipT, curDatas[i].shiftTime);
                        }
                        break;
                }
            }


        }
    }
    private float CalValue;
    /// <summary>
    /// Maps calories to a fill amount that rises linearly in stretches: under 1 gives 0.15; 5 gives
    /// 0.325; 10 gives 0.5; 15 gives 0.65; 20 gives 0.8; 25 gives 0.9; 30 and above give 1.0. The
    /// effect's x position is 321 times the fill, capped at 310, so 0.9 gives 288.9 and 1.0 gives
    /// 310.
    /// </summary>
    void ShowCalories(float calories)
    {
        int iCal = (int)calories;
        caloriesNum.text = iCal + "";
        if (iCal < 1) CalValue = 0.15f; else if (iCal > 30) CalValue = 1.0f;
        else if (iCal > 20) CalValue = (iCal - 20f) * 0.02f + 0.8f;
        else if (iCal > 10) CalValue = (iCal - 10f) * 0.03f + 0.5f;
        else CalValue = iCal * 0.035f + 0.15f;
        float tmpV = 321 * CalValue;
        if (tmpV > 310) tmpV = 310;
        processEffect.transform.localPosition = new Vector3(tmpV, 0, 0);
        
        caloriesProcess.fillAmount = CalValue;
    }

    /// <summary>
    /// Called once, when first loading ends. It turns on both players' hand effects and opens the
    /// clarity tip, labeled with the "Lb_" key for the current video format; its second argument is
    /// true only for Format_8K.
    /// </summary>
    public void OnFirstLoadingEnd()
    {
        //初始化场景内的角色的后的动作节点
        m_1Player.ShowHandEff(true);
        m_2Player.ShowHandEff(true);

        if (InterlockingMgr.Ins.VideoMgr.curVideoFormat == "Format_8K")
        {
            ItemClarityTip.OpenIt(Localization.Get("Lb_" + InterlockingMgr.Ins.VideoMgr.curVideoFormat), true, -100);
        }
        else
            ItemClarityTip.OpenIt(Localization.Get("Lb_" + InterlockingMgr.Ins.VideoMgr.curVideoFormat),false,-100);
    }
}
