/*
 * Runs the single-player rhythm screen, driven by InterlockingMgr's static lifecycle events and
 * its status. Start subscribes the handlers, switches the status to Ready then Playing, and builds
 * four object pools for note prefabs. On OnReady, ResetData loads the chart into oriDatas and
 * places the birth points. Each FixedUpdate then moves hand and foot markers to the main player's
 * skeleton, ends the first-load phase once the video reports PLAYING, and spawns pooled notes
 * whose appearTime the video clock has reached, using the dataIdnex cursor. AddScore is called
 * from outside to refresh the score and combo; OnFinish closes the screen.
 */
using UnityEngine;
using HjStream;
using System.Collections.Generic;
using IMI.SDK.Client;
using IMI.SDK;
/// <summary>
/// 律动界面：单人互动操作界面
/// </summary>
public class MenuInterLockingPlayer : BaseUI
{
    /// <summary>
    /// 渲染图片大小
    /// </summary>
    public Vector2 m_TextureSize;

    /// <summary>
    /// Hidden in the Inspector but still public; ResetData sets its width and height from
    /// m_TextureSize, truncating any fraction.
    /// </summary>
    [HideInInspector]
    /// <summary>
    /// 实时获取体感数据并显示
    /// </summary>
    public UITexture m_TexPlayer;


    /// <summary>
    /// Start fills this with the global rhythm config and shows it; AddScore forwards every score
    /// here before any check on GameData.
    /// </summary>
    public ItemScoreRanks m_scoreRanks;


    /// <summary>
    /// 圆环数量
    /// </summary>
    int RING_NUMBER = 1;
    /// <summary>
    /// 圆环出生位置组件
    /// </summary>
    public List<RhythmBirthPointCom> m_TranRingPlaces = new List<RhythmBirthPointCom>();
    /// <summary>
    /// Indexes 0 to 3 are moved each step by UptHandFoot, and the whole list is passed to every
    /// spawned note's OpenIt. Start configures the list in groups of four entries.
    /// </summary>
    public List<RhythmHandCom> handComs = new List<RhythmHandCom>();

    /// <summary>
    /// Replaced on each UptHandFoot call with the player manager's dictionary, keyed by track id.
    /// </summary>
    Dictionary<int, IPlayerInfo> m_Players = new Dictionary<int, IPlayerInfo>();
    /// <summary>
    /// Reused as ref output buffers for SkeletonPoint2DepthPoint, so no new vector is made per
    /// step.
    /// </summary>
    ImiVector4I picLHPos;
    ImiVector4I picRHPos;
    ImiVector4I picLFPos;
    ImiVector4I picRFPos;



    /// <summary>
    /// List串
    /// </summary>
    List<RhythmModeDataCls> oriDatas = new List<RhythmModeDataCls>();
    /// <summary>
    /// Holds only the notes that became due in the current step; uptInterLockingCreater clears it
    /// at the start of every call.
    /// </summary>
    List<RhythmModeDataCls> curDatas = new List<RhythmModeDataCls>();
    /// <summary>
    /// Cursor into oriDatas that only moves forward and is reset in ResetData. Because the scan
    /// stops at the first entry not yet due, oriDatas must be sorted by appearTime, or later
    /// entries wait behind an earlier undue one.
    /// </summary>
    int dataIdnex = 0;
    /// <summary>
    /// OnReady sets this to the video length, or 400 when the length is zero or negative.
    /// </summary>
    double danceDuration = 10;
    double curTime = 0.0f;

    public UILabel mLb_Time;
    public UILabel mLb_Combo;
    public UILabel mLb_Score;
    public UILabel m_LbComboReward;
    public ItemReadyLoading m_ReadyPage;
    /// <summary>
    /// These four components are looked up lazily on the combo-reward label the first time AddScore
    /// has a positive comboAdd, and are then cached.
    /// </summary>
    private TweenScale TsLbComboReward;
    private TweenPosition TpLbComboReward;
    private TweenAlpha TaLbComboReward;
    private AudioSource mComboAudio;
    /// <summary>
    /// m_TsComboShow scales the combo counter in or out; m_TsComboAdd is replayed as a pulse on
    /// each further combo step.
    /// </summary>
    public TweenScale m_TsComboShow;
    public TweenScale m_TsComboAdd;
    /// <summary>
    /// Stays true from Start until the video first reports PLAYING in FixedUpdate; it changes what
    /// PrePage does and gates the loading UI.
    /// </summary>
    bool b_FirstLoading = true;

    int comboNum;
    /// <summary>
    /// Activated once first loading ends; ShowCalories slides it along the calorie bar.
    /// </summary>
    public GameObject
        processEffect;
    public UILabel caloriesNum;
    public UISprite caloriesProcess;
    /// <summary>
    /// Caching timeout: once more than CacheAllowTime (14) seconds pass after Start without
    /// playback, FixedUpdate shows a network error once and sets b_CacheOverTime, which also lets
    /// PrePage leave the screen.
    /// </summary>
    private float cacheStartTime = 0;
    private float CacheAllowTime = 14;
    private bool b_CacheOverTime = false;


    /// <summary>
    /// Refreshes score and combo for player 0 from InterlockingMgr's GameData, then plays the
    /// combo-reward animation when comboAdd is positive.
    /// </summary>
    public void AddScore(int curSocre, int comboAdd, ConstGame.GameJudge judge)
    {
        m_scoreRanks.UpdateScores(curSocre, 0, 0, judge);
        if (!InterlockingMgr.Ins.GameData.ContainsKey(0))
            return;
        // The shown combo is one less than m_ContinuityAdd, floored at zero: m_ContinuityAdd 5
        // shows 4, and 0 gives -1, shown as 0.
        comboNum = InterlockingMgr.Ins.GameData[0].m_ContinuityAdd - 1;
        mLb_Score.text = string.Empty + InterlockingMgr.Ins.GetScore(0);
        mLb_Combo.text = string.Empty + (comboNum < 0 ? 0 : comboNum);
      
        // 0 shrinks the counter to zero scale, exactly 3 grows it to full size, above 3 replays
        // the add pulse, and 1 or 2 leave it as it is.
        switch (InterlockingMgr.Ins.GameData[0].m_ContinuityAdd)
        {
            case 0:
                ComboNumTweenScale(false,false);
                break;
            case 3:
                ComboNumTweenScale(true,false);
                break;
            default:
                if (InterlockingMgr.Ins.GameData[0].m_ContinuityAdd > 3)
                {
                    ComboNumTweenScale(true,true);
                }
                break;
        }


        if (comboAdd > 0)
        {
            m_LbComboReward.text = "COMOBO+" + comboAdd;
            // The label object must carry TweenScale, TweenPosition and TweenAlpha; the
            // AudioSource is optional and only played if present.
            if (TsLbComboReward == null)
            {
                TsLbComboReward = m_LbComboReward.gameObject.GetComponent<TweenScale>();
             }
            if (TpLbComboReward == null)
            {
                TpLbComboReward = m_LbComboReward.gameObject.GetComponent<TweenPosition>();
            }
            if (TaLbComboReward == null)
            {
                TaLbComboReward = m_LbComboReward.gameObject.GetComponent<TweenAlpha>();
            }
            if(mComboAudio==null)
                mComboAudio= m_LbComboReward.gameObject.GetComponent<AudioSource>();
            if (mComboAudio != null)
                 mComboAudio.Play();
            // All three tweens restart from their beginning, but only scale and position are
            // played forward here.
            TaLbComboReward.ResetToBeginning();
            TsLbComboReward.ResetToBeginning();
            TpLbComboReward.ResetToBeginning();
            TsLbComboReward.PlayForward();
            TpLbComboReward.PlayForward();
        }
       
    }

    /// <summary>
    /// iAdd takes priority: when it is true, iShow is ignored and only the add pulse is replayed.
    /// </summary>
    private void ComboNumTweenScale(bool iShow,bool iAdd)
    {
        if (iAdd)
        {
            m_TsComboAdd.ResetToBeginning();
            m_TsComboAdd.PlayForward();
        }
        else
        {
            // The tween starts from the current scale, so a show or hide that interrupts a running
            // one continues from where it is instead of jumping.
            m_TsComboShow.from = m_TsComboShow.transform.localScale;
            m_TsComboShow.to = iShow ? Vector3.one : Vector3.zero;
            m_TsComboShow.duration = 0.4f;
            m_TsComboShow.ResetToBeginning();
            m_TsComboShow.PlayForward();
        }
    }


    public override void Init()
    {
        base.Init();
        m_ReadyPage.Set(GameManager.m_RhythmSelect.info, "single_people");
    }
    public override void NextPage()
    {
    }
    /// <summary>
    /// Back handling. While a cached video is still loading and has not timed out, back is ignored.
    /// During any other first load it leaves at once for the menu. After play has begun it pauses
    /// and asks for confirmation first.
    /// </summary>
    public override void PrePage()
    {
        if (!b_CacheOverTime && b_FirstLoading && GameManager.Ins.IsCached2Play)
        {
            return;
        }
        // The status is paused before branching, so the popup's cancel path has to set Playing
        // again.
        InterlockingMgr.Ins.ChangeStatus(GameStatus.Paused);
        if (b_FirstLoading)
        {
            if (GameManager.Ins.IsCached2Play)
            {
                BaseT<IMIMainDepthTex>.Ins.Close();
                ImiMediaView.Instance.StopCachePlay();
            }
            InterlockingMgr.Ins.ChangeStatus(GameStatus.Break);
            GameManager.LoadScene(GameManager.SceneID.S_InMenu);
            return;
        }
        IMIMainDepthTex.Open(true);
        // Confirm closes the depth view, breaks the game and loads the menu; cancel closes the
        // depth view and resumes Playing.
        MenuPopupBox.OpenIt("是否返回主页", 11, delegate ()
        {
            BaseT<IMIMainDepthTex>.Ins.Close();
            InterlockingMgr.Ins.ChangeStatus(GameStatus.Break);
            GameManager.LoadScene(GameManager.SceneID.S_InMenu);
        }, delegate ()
        {
            BaseT<IMIMainDepthTex>.Ins.Close();
            InterlockingMgr.Ins.ChangeStatus(GameStatus.Playing);
        }, "确定", "取消", 3090);
    }

    /// <summary>
    /// Restores per-song state: the time and cursor go back to zero, the chart is reread, and the
    /// birth points are rebuilt from InterlockingMgr.rhythmPoints.
    /// </summary>
    void ResetData()
    {
        curTime = 0;
        m_TexPlayer.width = (int)m_TextureSize.x;
        m_TexPlayer.height = (int)m_TextureSize.y;
        curDatas.Clear();
        dataIdnex = 0;
        // Must come before GetRhythmDatas, which returns the data this read loads.
        InterlockingMgr.Ins.LocalExcelDataRead();// 本地读Excel表数据
        oriDatas = InterlockingMgr.Ins.GetRhythmDatas(false);
        InitRingPlace(InterlockingMgr.Ins.rhythmPoints);

    }
    /// <summary>
    /// The handlers are attached before ChangeStatus is called, so any event those status changes
    /// raise reaches this screen.
    /// </summary>
    public void Start()
    {
        InterlockingMgr.OnReady += InterlockingMgr_OnReady;
        InterlockingMgr.OnStart += InterlockingMgr_OnStart;
        InterlockingMgr.OnPause += InterlockingMgr_OnPause;
        InterlockingMgr.OnResume += InterlockingMgr_OnResume;
        InterlockingMgr.OnFinish += InterlockingMgr_OnFinish;

        // Runs for Count * 0.25 iterations; for example, eight entries give two groups of four,
        // each group set with the same four values in order.
        for (int i = 0; i < handComs.Count * 0.25f; i++)
        {
            handComs[i * 4].Set(0, 0, 7, true);
            handComs[i * 4 + 1].Set(0, 0, 11, true);
            handComs[i * 4 + 2].Set(0, 0, 15, true);
            handComs[i * 4 + 3].Set(0, 0, 19, true);

        }

        InterlockingMgr.Ins.ChangeStatus(GameStatus.Ready);
        InterlockingMgr.Ins.ChangeStatus(GameStatus.Playing);
        m_scoreRanks.SetInitData(GameStaticDataMgr.GetRhythmGlobalConfig());
        m_scoreRanks.Show(true,false);
        caloriesProcess.fillAmount = 0.15f;
        caloriesNum.text = "0";
        processEffect.SetActive(false);

        int songId = System.Convert.ToInt32(GameManager.m_RhythmSelect.id);
        string diff = GameManager.m_RhythmSelect.materialName+"_AR_"+ GameManager.Ins.RhythmDiffToString(InterlockingMgr.Ins.curDiff);

        At.Networking.BuryingPointMgr.Post_ARBuryingPoint((int)InterlockingMgr.Ins.curPicType);
        Debug.LogError("AR Mode 开始打点标记 " + songId + "__" + diff);
        At.Networking.BuryingPointMgr.BuryingPointBeginDance(songId, diff, 1);
        HideHandEffect();
        b_FirstLoading = true;
        cacheStartTime = Time.time;

        At.Networking.BuryingPointMgr.BuryingPointMenu("UiEvent", "UiArRun");

        // With cached playback the depth view stays open behind the loading page; otherwise it is
        // closed right away.
        if (GameManager.Ins.IsCached2Play)
        {
            IMIMainDepthTex.Open(true);
            BaseT<IMIMainDepthTex>.Ins.ShowBackTip(false);
        }
        else
        {
            BaseT<IMIMainDepthTex>.Ins.Close();
        }
        PreparePicture();
        // Each note type gets its own pool of eight objects under obj_ObjMemoryPools.
        int objectCount = 8;
        m_ObjMemoryPoolsTapCom = new ObjMemoryPools(objectCount, obj_RhythmTapCom, obj_ObjMemoryPools, 1);
        m_ObjMemoryPoolsSlideCom = new ObjMemoryPools(objectCount, obj_RhythmSlideCom, obj_ObjMemoryPools, 1);
        m_ObjMemoryPoolsShiftCom = new ObjMemoryPools(objectCount, obj_RhythmShiftCom, obj_ObjMemoryPools, 1);
        m_ObjMemoryPoolsHoldCom = new ObjMemoryPools(objectCount, obj_RhythmHoldCom, obj_ObjMemoryPools, 1);
    }

    /// <summary>
    /// Shows the colour renderer only for PICTURE_TYPE.COLOR; DEPTH and any other value show the
    /// depth renderer.
    /// </summary>
    private void PreparePicture()
    {
        PICTURE_TYPE type = (PICTURE_TYPE)InterlockingMgr.Ins.curPicType;
        switch (type)
        {
            case PICTURE_TYPE.COLOR:
                colorRenderer.gameObject.SetActive(true);
                depthRenderer.gameObject.SetActive(false);
                break;
            case PICTURE_TYPE.DEPTH:
            default:
                colorRenderer.gameObject.SetActive(false);
                depthRenderer.gameObject.SetActive(true);
                break;
        }      
    }

    /// <summary>
    /// The events are static, so without removing these handlers they would keep referring to this
    /// destroyed screen.
    /// </summary>
    void OnDestroy()
    {
        InterlockingMgr.OnReady -= InterlockingMgr_OnReady;
        InterlockingMgr.OnStart -= InterlockingMgr_OnStart;
        InterlockingMgr.OnPause -= InterlockingMgr_OnPause;
        InterlockingMgr.OnResume -= InterlockingMgr_OnResume;
        InterlockingMgr.OnFinish -= InterlockingMgr_OnFinish;
        InterlockingMgr.Ins.ClearEvtCb();
    }


    /// <summary>
    /// Calorie counting stops even without player 0 data; with data, curMode 1 opens the ranking
    /// screen and any other mode opens the result screen.
    /// </summary>
    private void InterlockingMgr_OnFinish()
    {
        GameManager.CaloriesMgr.StopCountCalories();
        if (!InterlockingMgr.Ins.GameData.ContainsKey(0))
            return;
        GameManager.UIMgr.Close<MenuInterLockingPlayer>(true);

        if (InterlockingMgr.Ins.curMode == 1)
        {
            GameManager.UIMgr.Add<MenuInterLockingRanking>();
        }
        else
        {
            GameManager.UIMgr.Add<MenuInterLockingResult>();
        }
    }

    private void InterlockingMgr_OnResume()
    {
        GameManager.CaloriesMgr.PauseCountCalories(false);
    }

    private void InterlockingMgr_OnPause()
    {
        GameManager.CaloriesMgr.PauseCountCalories(true);
    }

    private void InterlockingMgr_OnStart()
    {
        GameManager.CaloriesMgr.StartCountCalories();
    }

    private void InterlockingMgr_OnReady()
    {
        danceDuration = InterlockingMgr.Ins.VideoMgr.Length;
        if (danceDuration <= 0)
        {
            danceDuration = 400.0f;
        }
        ResetData();
    }

    /// <summary>
    /// Tracking runs every fixed step whatever the status; loading, spawning and calories update
    /// only while the status is Playing.
    /// </summary>
    private void FixedUpdate()
    {
        UptHandFoot(IMIPlayerManager.Instance.GetMainPlayerId());
        float posZ = 0.0f;
        if (IMIPlayerManager.Instance.GetMainPlayerInfo() != null)
        {
            posZ = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerPosition().z;
        }
        if (InterlockingMgr.Ins.curStatus == GameStatus.Playing)
        {
            if (b_FirstLoading)
            {
                if (GameManager.Ins.IsCached2Play)
                {
                    float per = ImiMediaView.Instance.percentsAvailable;
                    m_ReadyPage.SetCacheValue(per);
                    m_ReadyPage.SetNetInfo(ImiMediaView.Instance.downloadSpeed, (float)ImiMediaView.Instance.remainingTime);
                    // Checked once only: after the flag is set, the back tip and error stay shown.
                    if (!b_CacheOverTime && Time.time - cacheStartTime > CacheAllowTime)
                    {
                        BaseT<IMIMainDepthTex>.Ins.ShowBackTip(true);
                        m_ReadyPage.ShowNetError(true);
                        b_CacheOverTime = true;
                    }
                    if (InterlockingMgr.Ins.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                    {
                        b_FirstLoading = false;
                        BaseT<IMIMainDepthTex>.Ins.Close();
                        processEffect.SetActive(true);
                        // When some cache was loaded, the ready page runs a short fake load before
                        // OnFirstLoadingEnd; with none, it is called at once.
                        if (per > 0)
                        {
                            m_ReadyPage.FalseLoading(0.2f, OnFirstLoadingEnd, 0.2f);
                        }
                        else
                        {
                            OnFirstLoadingEnd();
                        }
                    }
                }
                else
                {
                    if (InterlockingMgr.Ins.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.PLAYING)
                    {
                        b_FirstLoading = false;
                        processEffect.SetActive(true);
                        m_ReadyPage.FalseLoading(0.2f, OnFirstLoadingEnd, 0.2f);
                    }
                }
            }
            mLb_Time.gameObject.SetActive(false);
            uptInterLockingCreater();
            ShowCalories(GameManager.CaloriesMgr.GetCurCalories());

        }
    }

    /// <summary>
    /// Enables min(data count, place count) birth points. For example, 5 points and 3 places enable
    /// and set up all 3 places, while 2 points and 3 places enable 2 and leave the third off and
    /// not set up.
    /// </summary>
    public void InitRingPlace(RhythmModePointsCls lst)
    {
        // 录入数据总数少于或等于组件数则全部进入录入数对应组件渲染
        // 录入数据总数大于组件数则取对应数目组件渲染
        int dataNum = lst.RhythmModePointClass.Count;
        int placeNum = m_TranRingPlaces.Count;
        RING_NUMBER = dataNum > placeNum ? placeNum : dataNum;
        for (int index = 0; index < placeNum; index++)
        {
            m_TranRingPlaces[index].gameObject.SetActive(index < RING_NUMBER);
            if (index < dataNum)
            {
                m_TranRingPlaces[index].Init(lst.RhythmModePointClass[index].id,
                    new Vector3(
                        lst.RhythmModePointClass[index].posX,
                        lst.RhythmModePointClass[index].posY, 0),
                    lst.RhythmModePointClass[index].tipDir);
            }
        }
    }

    /// <summary>
    /// Spawns every note that has become due by the video time, or ends the game near the end of
    /// the video.
    /// </summary>
    void uptInterLockingCreater()
    {
        curTime = InterlockingMgr.Ins.VideoMgr.Time;
        if (InterlockingMgr.Ins.VideoMgr.Length > 0.0f)
        {
            // Ends half a second early: with a length of 200 s, a time of 199.6 s switches to
            // Finished and spawns nothing more.
            if (curTime > InterlockingMgr.Ins.VideoMgr.Length - 0.5f)
            {
                InterlockingMgr.Ins.ChangeStatus(GameStatus.Finished);
                return;
            }
        }
        curDatas.Clear();
        bool bAdd = true;
        // Takes consecutive entries while their appearTime is not after curTime, so several notes
        // due in the same step spawn together.
        while (bAdd)
        {
            if (dataIdnex < oriDatas.Count && curTime >= oriDatas[dataIdnex].appearTime)
            {
                curDatas.Add(oriDatas[dataIdnex]);
                dataIdnex++;
            }
            else
            {
                bAdd = false;
            }
        }
        if (curDatas.Count <= 0)
            return;
        for (int i = 0; i < curDatas.Count; i++)
        {
            int SpawnPoint = System.Convert.ToInt32(curDatas[i].bornPoint);
            //生成物体
            if (InterlockingMgr.Ins.TypeDic.ContainsKey(curDatas[i].type))
            {
                float appearTime = curDatas[i].appearTime;
                float tipTime = InterlockingMgr.Ins.TypeDic[curDatas[i].type].tipTime;
                float judgeTime = InterlockingMgr.Ins.TypeDic[curDatas[i].type].judgeTime;
                int slideDir = curDatas[i].slideDir;
                int shiftPointNum = curDatas[i].targetPoint;
                switch (InterlockingMgr.Ins.TypeDic[curDatas[i].type].prefabName)
                {
                    // Any unknown prefab name is handled as a Tap.
                    default:
                    case "RhythmTapCom":
                        //创建一个Tap及位置
                        RhythmTapCom tapCom = m_ObjMemoryPoolsTapCom.GetObjAndAdd().GetComponent<RhythmTapCom>();
                        tapCom.OpenIt(0, 0,GetBirthPointCom(SpawnPoint), handComs, m_ObjMemoryPoolsTapCom);
                        //显示Tap节奏点及路径
                        tapCom.ShowRhythmPoint(appearTime, tipTime, judgeTime);
                        break;
                    case "RhythmHoldCom":
                        //创建一个Hold及位置
                        RhythmHoldCom holdCom = m_ObjMemoryPoolsHoldCom.GetObjAndAdd().GetComponent<RhythmHoldCom>();
                        holdCom.OpenIt(0, 0,GetBirthPointCom(SpawnPoint), handComs, m_ObjMemoryPoolsHoldCom);
                        //显示Hold节奏点及路径
                        holdCom.ShowRhythmPoint(appearTime, tipTime,curDatas[i].holdTime);
                        break;
                    case "RhythmSlideCom":
                        //创建一个Slide及位置
                        RhythmSlideCom slideCom = m_ObjMemoryPoolsSlideCom.GetObjAndAdd().GetComponent<RhythmSlideCom>();
                        // Slide picks the birth point by list index, while Tap, Hold and Shift's
                        // source look it up by m_Id.
                        slideCom.OpenIt(0, 0,m_TranRingPlaces[SpawnPoint], handComs, m_ObjMemoryPoolsSlideCom);
                        //显示Slide节奏点及路径
                        slideCom.ShowRhythmPoint(appearTime, tipTime, judgeTime, slideDir);
                        break;
                    case "RhythmShiftCom":
                        // A Shift spawns only when its target differs from its source and is not
                        // negative; the target is used as a list index.
                        if (SpawnPoint != shiftPointNum && shiftPointNum >= 0)
                        {
                            //创建一个Shift及位置
                            RhythmShiftCom shiftCom = m_ObjMemoryPoolsShiftCom.GetObjAndAdd().GetComponent<RhythmShiftCom>();
                            shiftCom.OpenIt(0,0, GetBirthPointCom(SpawnPoint), m_TranRingPlaces[shiftPointNum], handComs, m_ObjMemoryPoolsShiftCom);
                            //显示Shift节奏点及路径
                            shiftCom.ShowRhythmPoint(appearTime, tipTime, curDatas[i].shiftTime);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 获取出生点组件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public RhythmBirthPointCom GetBirthPointCom(int id)
    {
        // Linear search by m_Id; when none matches it falls back to the first birth point, so the
        // list must not be empty.
        foreach (RhythmBirthPointCom item in m_TranRingPlaces)
        {
            if (item.m_Id == id)
            {
                return item;
            }
        }
        return m_TranRingPlaces[0];
    }


    /// <summary>
    /// Track ids of zero or less return at once and leave the markers as they were; a positive id
    /// missing from the dictionary hides all four.
    /// </summary>
    void UptHandFoot(int trackId)
    {
        if (trackId <= 0)
            return;
        m_Players = IMIPlayerManager.Instance.GetAllPlayerInfo();
        if (trackId >= 0 && m_Players.ContainsKey(trackId))
        {
            handComs[0].gameObject.SetActive(true);
            handComs[1].gameObject.SetActive(true);
            //手
            ImiVector4 LH = m_Players[trackId].GetSkeletons()[(int)XJ_POSE.kJointWristRight].positionV4;
            ImiVector4 RH = m_Players[trackId].GetSkeletons()[(int)XJ_POSE.kJointWristLeft].positionV4;
            HjUtils.SkeletonPoint2DepthPoint(RH, (int)m_TextureSize.x, (int)m_TextureSize.y, ref picLHPos);
            HjUtils.SkeletonPoint2DepthPoint(LH, (int)m_TextureSize.x, (int)m_TextureSize.y, ref picRHPos);
            handComs[0].transform.localPosition = TurnZB(new Vector3(picLHPos.x, picLHPos.y, picLHPos.z), (int)m_TextureSize.x, (int)m_TextureSize.y);
            handComs[1].transform.localPosition = TurnZB(new Vector3(picRHPos.x, picRHPos.y, picRHPos.z), (int)m_TextureSize.x, (int)m_TextureSize.y);

            //脚
            ImiVector4 LF = m_Players[trackId].GetSkeletons()[(int)XJ_POSE.kJointAnkleRight].positionV4;
            ImiVector4 RF = m_Players[trackId].GetSkeletons()[(int)XJ_POSE.kJointAnkleLeft].positionV4;
            HjUtils.SkeletonPoint2DepthPoint(RF, (int)m_TextureSize.x, (int)m_TextureSize.y, ref picLFPos);
            HjUtils.SkeletonPoint2DepthPoint(LF, (int)m_TextureSize.x, (int)m_TextureSize.y, ref picRFPos);
            handComs[2].transform.localPosition = TurnZB(new Vector3(picLFPos.x, picLFPos.y, picLFPos.z), (int)m_TextureSize.x, (int)m_TextureSize.y);
            handComs[3].transform.localPosition = TurnZB(new Vector3(picRFPos.x, picRFPos.y, picRFPos.z), (int)m_TextureSize.x, (int)m_TextureSize.y);
        }
        else
        {
            handComs[0].gameObject.SetActive(false);
            handComs[1].gameObject.SetActive(false);
            handComs[2].gameObject.SetActive(false);
            handComs[3].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the origin from the top-left of the texture to its centre and flips y. With 640x480,
    /// point (400,100) becomes (80,140,0). Halves use integer division.
    /// </summary>
    Vector3 TurnZB(Vector3 ori, int Length, int Height)
    {
        var px = ori.x - Length / 2;
        var py = ori.y - Height / 2;
        var pz = 0;
        return new Vector3(px, -py, pz);
    }

    /// <summary>
    /// Maps whole calories to a bar fill in pieces that join up. Below 1 gives 0.15, then +0.035
    /// per calorie up to 0.5 at 10, +0.03 up to 0.8 at 20, +0.02 up to 1.0 at 30, and 1 above that.
    /// For example, 25 gives 0.9, so the effect sits at x 288.9.
    /// </summary>
    void ShowCalories(float calories)
    {
        int calInt = (int)calories;
        caloriesNum.text = calInt + "";
        if (calInt < 1)
        {
            CalValue = 0.15f;
        }
        else if (calInt > 30)
        {
            CalValue = 1;
        }
        else if (calInt > 20)
        {
            CalValue = (calInt - 20) * 0.02f + 0.8f;
        }
        else if (calInt > 10)
        {
            CalValue = (calInt - 10) * 0.03f + 0.5f;
        }
        else
        {
            CalValue = calInt * 0.035f + 0.15f;
        }
        float pos = 321 * (CalValue);
        // A full bar would put the effect at 321; it is capped at 310.
        if (pos > 310) pos = 310;
        processEffect.transform.localPosition = new Vector3(pos, 0, 0);
        caloriesProcess.fillAmount = CalValue;
    }

    public void ShowHandEffect()
    {
        ChangeHandEffect(true);
    }

    public void HideHandEffect()
    {
        ChangeHandEffect(false);
    }

    /// <summary>
    /// Every entry in handComs must have a HandEff object.
    /// </summary>
    void ChangeHandEffect(bool b_Hand)
    {
        foreach (var item in handComs)
        {
             item.HandEff.SetActive(b_Hand);
         }    
    }
    public ImiDepthRenderer depthRenderer;
    public ImiColorRenderer colorRenderer;

    public GameObject m_effect1;
    public GameObject m_effect2;
    public GameObject m_effect3;
    public GameObject m_effect4;

    public GameObject obj_ObjMemoryPools;
    public GameObject obj_RhythmTapCom;
    public GameObject obj_RhythmSlideCom;
    public GameObject obj_RhythmShiftCom;
    public GameObject obj_RhythmHoldCom;

    public ObjMemoryPools m_ObjMemoryPoolsTapCom;
    public ObjMemoryPools m_ObjMemoryPoolsSlideCom;
    public ObjMemoryPools m_ObjMemoryPoolsShiftCom;
    public ObjMemoryPools m_ObjMemoryPoolsHoldCom;

    #region ObjBornHelp
    /// <summary>
    /// Last bar fill computed by ShowCalories.
    /// </summary>
    float CalValue = 0;
    /// <summary>
    /// Called once when first loading ends: it shows the hand effects and a clarity tip for the
    /// current video format, with the second argument true only for Format_8K.
    /// </summary>
    public void OnFirstLoadingEnd()
    {
        ShowHandEffect();
        if (InterlockingMgr.Ins.VideoMgr.curVideoFormat == "Format_8K")
        {
            ItemClarityTip.OpenIt(Localization.Get("Lb_" + InterlockingMgr.Ins.VideoMgr.curVideoFormat),true,-100);
        }
        else
        {
            ItemClarityTip.OpenIt(Localization.Get("Lb_" + InterlockingMgr.Ins.VideoMgr.curVideoFormat),false,-100);
        }
    }
    #endregion
}
