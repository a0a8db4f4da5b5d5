using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's hub, on the root object "MGR" (kept across scenes): the managers, the selected
/// dance, scene changes, the device start and the play settings.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum SceneID
    {
        S_InMenu,
        S_InGame,
        S_ArInGame,
    }

    /// <summary>
    /// The scene that holds the login screen (MenuFirstScene).
    /// </summary>
    public const string FirstSceneName = "S_First";

    /// <summary>
    /// The loading scene (InLoading) that SceneAsyncLoading passes through.
    /// </summary>
    public const string LoadingSceneName = "S_Loading";

    #region 单例与管理器
    private static GameManager ins;

    /// <summary>
    /// Finds the "MGR" object, or creates it when no scene holds one.
    /// </summary>
    public static GameManager Ins
    {
        get
        {
            if (ins == null)
            {
                ins = FindObjectOfType<GameManager>();
                if (ins == null)
                {
                    new GameObject("MGR").AddComponent<GameManager>();
                }
            }
            return ins;
        }
    }

    /// <summary>
    /// True once the skeleton device has been started.
    /// </summary>
    public static bool IsInited;

    public static GameUIMgr UIMgr = new GameUIMgr();
    public static GameStaticDataMgr StaticDataMgr = new GameStaticDataMgr();
    public static GameCaloriesMgr CaloriesMgr = new GameCaloriesMgr();
    public static GameDataMgr DataMgr = new GameDataMgr();
    public static GameMedalMgr MedalMgr = new GameMedalMgr();
    public static GameVideoMgr VideoMgr = new GameVideoMgr();
    public static GameVipMgr VipMgr = new GameVipMgr();
    public static GameProcessMgr ProcessMgr = new GameProcessMgr();

    public GameAccountMgr AccountMgr;
    #endregion

    #region 当前选择
    public static DanceStaticConfig m_DanceSelect = new DanceStaticConfig();
    public static RhythmDanceCls m_RhythmSelect = new RhythmDanceCls();

    /// <summary>
    /// Per area: the reference skeleton text and the timed marks of the selected dance.
    /// </summary>
    public static string[] m_BodyData;
    public static string[] m_EventData;

    public static SubTagInfo FavoritesTagInfo = new SubTagInfo("favorites", "favorites", "我的收藏");
    public static SubTagInfo ChildrenTagInfo = new SubTagInfo("type_children", "type_children", "少儿专区");
    public static SubTagInfo UsbTagInfo = new SubTagInfo("usb_songs", "usb_songs", "U盘专区");

    /// <summary>
    /// Playback speeds offered by the config pages, and their labels (same order).
    /// </summary>
    // Normal speed is index 2 (MenuVideoConfig.NormalSpeedIndex, MenuConfigPage.NormalSpeedIndex).
    public static string[] ConfigSpeedLabel = new string[] { "0.5倍", "0.75倍", "1.0倍", "1.25倍" };
    public static float[] ConfigSpeedLevel = new float[] { 0.5f, 0.75f, 1f, 1.25f };

    /// <summary>
    /// Read by InLoading: false makes the next loading bar start empty.
    /// </summary>
    public static bool isShowLoadingBar;
    #endregion

    #region 账号/设备/平台
    public LoginMode CurLoginMode = LoginMode.None;
    public DeviceType CurDeviceType = DeviceType.None;
    public bool IsInitDevice;
    public string DeviceId;
    public string ModelPath;

    public string PlatformData
    {
        get { return GlobalGameConfig.Ins.UmengName; }
    }

    public PlatformType PlatformMode
    {
        get { return GlobalGameConfig.Ins.PlatformMode; }
    }

    public ServerModeEnum ServerMode
    {
        get { return GlobalGameConfig.Ins.ServerMode; }
    }

    public bool IsOpenUsbDetect
    {
        get { return GlobalGameConfig.Ins.IsOpenUsbDetect; }
    }

    /// <summary>
    /// 0 plays from local defaults without the server; 1 loads everything from the server.
    /// </summary>
    public int PlayMode = 1;
    public bool useLocalData;
    public double kbps;
    public bool IsHandMouseVersion;
    #endregion

    #region 流程计数与标记
    public int enterMenuTimes;
    public int enterMainPageTimes;
    public int enterGameTimes;
    public int MainSelectedItem;
    public bool NeedFirstGuide;
    public int ClassicTagIndex;
    public int ChildrenTagIndex;
    public bool IsClassicFavChanged;
    public bool IsChildrenFavChanged;
    public bool IsExitInGaming;
    public string VipTitleTip = string.Empty;
    public DanceLibrary CurDanceLibrary = DanceLibrary.None;
    public GameMode m_CurMode = GameMode.None;
    public DanceMatchModel CurDanceMatchModel = DanceMatchModel.CommonModel;
    public DanceSortType CurSortType = DanceSortType.ServerSort;
    public float MenuSelectedHeight = 350f;
    public float MenuUnSelectHeight = 300f;

    /// <summary>
    /// Guest dances started today (saved under CurDayGameTimesKey) and the daily limit.
    /// </summary>
    public int CurGameTimes;
    public int GuestLimitGameTimes = 3;

    /// <summary>
    /// Runs every frame while subscribed.
    /// </summary>
    public event Action onUpdate;
    #endregion

    #region 视频设置
    /// <summary>
    /// 1 plays the dance video through the media view.
    /// </summary>
    public int VideoType = 1;
    public bool IsCached2Play = true;
    public bool IsVideoCached;
    public float VideoStartCacheTime;
    public string VideoTagType = string.Empty;
    public VideoQuality VideoQualityClassic = VideoQuality.Fast;
    public VideoQuality VideoQualityAr = VideoQuality.Fast;
    public float VideoSpeedClassic = 1f;
    public float VideoSpeedAr = 1f;
    public bool QualityHDPermission;
    public bool QualityUltraPermission;
    #endregion

    #region 游戏与计分
    public string MODEL_CLASSIS = "classic";
    public int ScorePointCount;
    public float CurDanceLength;
    public float CurDanceStartRealTime;
    public float CurDancePauseStartRealTime;
    public float CurDancePauseTotalTime;
    public int RankChange;
    public string RankUpNumStr = "0";
    public string KEY_AR_MODE = "ArModeKey";
    #endregion

    private const string CurDayGameTimesKey = "CurDayGameTimesKey";
    private const string CurDayGameTimesStampKey = "CurDayGameTimesStampKey";
    private const string ArDifficultyKey = "ArDifficulty_";

    private string lastSceneName;
    private bool needOpenFirstScene;
    private bool connectListening;
    private readonly Dictionary<DeviceType, List<Action<bool>>> deviceCallBacks = new Dictionary<DeviceType, List<Action<bool>>>();

    #region 生命周期
    private void Awake()
    {
        // A scene that holds another "MGR" keeps the first one.
        if (ins != null && ins != this)
        {
            Destroy(gameObject);
            return;
        }
        ins = this;
        DontDestroyOnLoad(gameObject);
        Init();
    }

    private void Init()
    {
        AccountMgr = gameObject.GetComponent<GameAccountMgr>();
        if (AccountMgr == null)
        {
            AccountMgr = gameObject.AddComponent<GameAccountMgr>();
        }
        AccountMgr.Init();
        UIMgr.Init();
        CaloriesMgr.Init();
        CaloriesMgr.m_CalInfo = new CalInfo();
        DeviceId = SystemInfo.deviceUniqueIdentifier;
        ModelPath = Application.persistentDataPath + "/model";
        LoadGuestGameTimes();
        if (!connectListening)
        {
            Messenger.AddListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectState);
            Messenger.AddListener<bool>(MessageId.Device_CameraConnectState.ToString(), OnCameraConnectState);
            connectListening = true;
        }
    }

    private void OnDestroy()
    {
        if (connectListening)
        {
            Messenger.RemoveListener<bool>(MessageId.Device_AppConnectState.ToString(), OnAppConnectState);
            Messenger.RemoveListener<bool>(MessageId.Device_CameraConnectState.ToString(), OnCameraConnectState);
            connectListening = false;
        }
    }

    private void Update()
    {
        if (ins != this)
        {
            return;
        }
        CheckSceneChanged();

        // The device is started once, after the global config (permissions, remote config,
        // update check) has finished.
        if (!IsInitDevice && GlobalGameConfig.Ins != null && GlobalGameConfig.Ins.FinishInit)
        {
            InitDevice();
        }
        if (needOpenFirstScene && IsInitDevice)
        {
            needOpenFirstScene = false;
            UIMgr.Add<MenuFirstScene>();
        }

        if (ProcessMgr.m_CurStatus == GameStatus.Playing)
        {
            VideoMgr.RecordPlayTime();
        }

        if (onUpdate != null)
        {
            onUpdate();
        }
    }

    private void InitDevice()
    {
        DeviceType type = DeviceController.Instance.InitSkeleton();
        // InitSkeleton may already have set the type itself (the camera-only channel).
        if (CurDeviceType == DeviceType.None)
        {
            CurDeviceType = type;
        }
        IsInitDevice = true;
        IsInited = true;
    }

    /// <summary>
    /// Opens the first screen of a newly loaded scene. The menu scene opens its own (InMenuOpen).
    /// </summary>
    private void CheckSceneChanged()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == lastSceneName)
        {
            return;
        }
        lastSceneName = sceneName;
        if (sceneName == FirstSceneName)
        {
            needOpenFirstScene = true;
        }
        else if (sceneName == SceneID.S_ArInGame.ToString())
        {
            UIMgr.Add<MenuInterLockingIdentify>();
        }
        else if (sceneName == SceneID.S_InGame.ToString())
        {
            UIMgr.Add<MenuReadyPage>();
        }
    }
    #endregion

    #region 场景
    public static void LoadScene(SceneID sceneID)
    {
        UIMgr.ClearAll();
        // The depth view that the identify pages open belongs to the dance scene and goes with its screens.
        if (IMIMainDepthTex.Ins != null)
        {
            IMIMainDepthTex.Ins.Close();
        }
        UIMgr.awakeLayer = 0;
        if (sceneID == SceneID.S_InMenu)
        {
            ProcessMgr.ChangeState(GameStatus.InMenu);
        }
        SceneManager.LoadScene(sceneID.ToString());
    }

    /// <summary>
    /// Goes to the scene through the loading scene: InLoading runs preAct, fetches what netType
    /// asks for (1 dance detail, 2 AR detail) and then loads the scene.
    /// </summary>
    public static void SceneAsyncLoading(SceneID sceneID, Action preAct, int netType = 0, bool bgm = false)
    {
        ProcessMgr.ChangeState(GameStatus.Loading);
        InLoading.SetEvent(preAct, () =>
        {
            SceneManager.LoadSceneAsync(sceneID.ToString());
        }, netType, bgm);
        SceneManager.LoadScene(LoadingSceneName);
    }
    #endregion

    #region 游戏流程
    public void ChangeState(GameStatus status)
    {
        ProcessMgr.ChangeState(status);
    }

    public void AddScore(int areaId, int score)
    {
        DataMgr.AddScore(areaId, score);
    }

    /// <summary>
    /// Shows a judge on the in-game screen: the area's judge and added score, and the full-screen
    /// combo effect.
    /// </summary>
    public void ShowAddJudge(int areaId, ConstGame.GameJudge judge, int addScore, int effType)
    {
        MenuInGame menuInGame = UIMgr.Get<MenuInGame>();
        if (menuInGame == null)
        {
            return;
        }
        menuInGame.ShowJudge(areaId, judge, addScore, effType);
        menuInGame.ShowScreenCombo(judge, effType);
    }

    /// <summary>
    /// Starts the selected dance's video (cached or streamed at the chosen quality) and opens the
    /// player identification screen, from where the dance begins.
    /// </summary>
    public void PlayDanceVideo()
    {
        DanceStaticConfig dance = m_DanceSelect;
        string url;
        string preload;
        if (dance.IsUsb)
        {
            url = dance.UsbVideoUrl;
            preload = dance.preloadLowPercent;
            VideoTagType = "usb";
        }
        else
        {
            switch (VideoQualityClassic)
            {
                case VideoQuality.Best:
                    url = dance.mv8kUrl;
                    preload = dance.preloadHighPercent;
                    VideoTagType = "8K";
                    break;
                case VideoQuality.Normal:
                    url = dance.mv4kUrl;
                    preload = dance.preloadMidPercent;
                    VideoTagType = "4K";
                    break;
                case VideoQuality.Common:
                    url = dance.mvCommonUrl;
                    preload = dance.preloadLowPercent;
                    VideoTagType = "Common";
                    break;
                default:
                    url = dance.mv2kUrl;
                    preload = dance.preloadLowPercent;
                    VideoTagType = "2K";
                    break;
            }
            // A quality the dance does not have falls back to the first one it has.
            if (string.IsNullOrEmpty(url))
            {
                foreach (string other in new string[] { dance.mv2kUrl, dance.mvCommonUrl, dance.mv4kUrl, dance.mv6kUrl, dance.mv8kUrl })
                {
                    if (!string.IsNullOrEmpty(other))
                    {
                        url = other;
                        break;
                    }
                }
            }
        }

        float percent;
        float cacheRatio = float.TryParse(preload, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out percent) ? percent * 0.01f : 1f;

        IsVideoCached = dance.IsUsb || ImiMediaView.Instance.IsVideoCached(url);
        VideoStartCacheTime = Time.time;
        VideoMgr.PrepareDance(url, cacheRatio, dance.IsUsb);
        ProcessMgr.ChangeState(GameStatus.Ready);
        UIMgr.Add<MenuIdentifyingPlayer>();
    }

    /// <summary>
    /// Score limit of the given star (1 to 5) for classic dances; 0 for any other number.
    /// </summary>
    public int GetStarScoreLMT(int star)
    {
        GlobalStaticConfigCls config = GameStaticDataMgr.GetDanceGlobalConfig();
        switch (star)
        {
            case 1:
                return config.Score_Star1;
            case 2:
                return config.Score_Star2;
            case 3:
                return config.Score_Star3;
            case 4:
                return config.Score_Star4;
            case 5:
                return config.Score_Star5;
        }
        return 0;
    }

    /// <summary>
    /// The highest score a classic dance can give; unlimited while no total is configured.
    /// </summary>
    public int GetMaxScoreLMT()
    {
        int total = GameStaticDataMgr.GetDanceGlobalConfig().ScoreTotal;
        return total > 0 ? total : int.MaxValue;
    }

    /// <summary>
    /// Stars earned by a score in the current mode.
    /// </summary>
    public int GetHighestStar(int score)
    {
        return GetScoreToStar(score, m_CurMode);
    }

    /// <summary>
    /// Stars (0 to 5) a score reaches: each star needs at least its limit; rhythm mode uses the AR
    /// limits, every other mode the classic ones.
    /// </summary>
    public int GetScoreToStar(int score, GameMode mode)
    {
        if (score <= 0)
        {
            return 0;
        }
        int[] limits;
        if (mode == GameMode.RhythmMode)
        {
            RhythmGlobalCls config = GameStaticDataMgr.GetRhythmGlobalConfig();
            limits = new int[] { config.star_scores1, config.star_scores2, config.star_scores3, config.star_scores4, config.star_scores5 };
        }
        else
        {
            limits = new int[] { GetStarScoreLMT(1), GetStarScoreLMT(2), GetStarScoreLMT(3), GetStarScoreLMT(4), GetStarScoreLMT(5) };
        }
        int star = 0;
        for (int i = 0; i < limits.Length; i++)
        {
            if (score >= limits[i])
            {
                star = i + 1;
            }
        }
        return star;
    }
    #endregion

    #region AR舞台
    public void SelectRhythmConfig(RhythmDanceCls config)
    {
        m_RhythmSelect = config;
    }

    /// <summary>
    /// The difficulty last chosen for an AR song; 1 (easy, never locked) until one is saved.
    /// </summary>
    public int GetLocalArDifficulty(string materialNo)
    {
        return PlayerPrefs.GetInt(ArDifficultyKey + materialNo, 1);
    }

    public void SetLoaclArDifficulty(string materialNo, int difficulty)
    {
        PlayerPrefs.SetInt(ArDifficultyKey + materialNo, difficulty);
        PlayerPrefs.Save();
    }

    public string RhythmDiffToString(int difficulty)
    {
        return Localization.Get("Lb_RhythmDiff_" + difficulty);
    }
    #endregion

    #region 权限门槛
    /// <summary>
    /// Asks a guest to log in with WeChat: confirming leaves guest mode and returns to the login
    /// screen.
    /// </summary>
    public void ShowLogin_WX(string tip)
    {
        MenuPopupBox.OpenIt(tip, 11, () =>
        {
            CurLoginMode = LoginMode.None;
            PlayerPrefs.SetInt("LastLoginModeKey", (int)LoginMode.WeiXin);
            PlayerPrefs.Save();
            // The menu is entered afresh after the login.
            enterMenuTimes = 0;
            UIMgr.ClearAll();
            UIMgr.awakeLayer = 0;
            ProcessMgr.ChangeState(GameStatus.InMenu);
            SceneManager.LoadScene(FirstSceneName);
        }, null, "登录", "取消", 3090);
    }

    /// <summary>
    /// The pay page is for logged-in users only: guests get the login prompt instead.
    /// </summary>
    public void ShowPayPage(Action openPayPage)
    {
        if (CurLoginMode == LoginMode.Guest)
        {
            ShowLogin_WX("会员相关功能需要微信登录，是否现在登录");
            return;
        }
        if (openPayPage != null)
        {
            openPayPage();
        }
    }

    /// <summary>
    /// Runs act when the network is up; otherwise offers a retry.
    /// </summary>
    public void CheckInternet(Action act)
    {
        if (AndroidUtils.GetInstance().IsNetworkAvalible())
        {
            if (act != null)
            {
                act();
            }
            return;
        }
        MenuPopupBox.OpenIt("网络连接失败，请检查网络后重试", 11, () =>
        {
            CheckInternet(act);
        }, null, "重试", "取消", 3090);
    }
    #endregion

    #region 设备连接
    /// <summary>
    /// Calls back when a device of the given type reports its connection state. A callback is
    /// kept until a connect arrives; adding the same callback twice keeps one.
    /// </summary>
    public void AddDeviceCallBack(DeviceType type, Action<bool> callBack)
    {
        if (callBack == null)
        {
            return;
        }
        List<Action<bool>> list;
        if (!deviceCallBacks.TryGetValue(type, out list))
        {
            list = new List<Action<bool>>();
            deviceCallBacks.Add(type, list);
        }
        if (!list.Contains(callBack))
        {
            list.Add(callBack);
        }
    }

    private void OnAppConnectState(bool state)
    {
        NotifyDevice(DeviceType.Mobile, state);
    }

    private void OnCameraConnectState(bool state)
    {
        NotifyDevice(DeviceType.TvCamera, state);
    }

    private void NotifyDevice(DeviceType type, bool state)
    {
        List<Action<bool>> list;
        if (!deviceCallBacks.TryGetValue(type, out list) || list.Count == 0)
        {
            return;
        }
        // A copy is called, since a callback may add itself again.
        Action<bool>[] calls = list.ToArray();
        if (state)
        {
            list.Clear();
        }
        foreach (Action<bool> call in calls)
        {
            call(state);
        }
    }
    #endregion

    #region 游客次数
    /// <summary>
    /// The guest count is kept per day: a count saved on an earlier day starts again at 0.
    /// </summary>
    private void LoadGuestGameTimes()
    {
        bool sameDay = PlayerPrefs.HasKey(CurDayGameTimesStampKey) && TimeStampCheckSameDay(PlayerPrefs.GetFloat(CurDayGameTimesStampKey));
        CurGameTimes = sameDay ? PlayerPrefs.GetInt(CurDayGameTimesKey, 0) : 0;
        if (!sameDay)
        {
            PlayerPrefs.SetInt(CurDayGameTimesKey, 0);
            PlayerPrefs.SetFloat(CurDayGameTimesStampKey, TimeStampMark());
            PlayerPrefs.Save();
        }
    }
    #endregion

    #region 资源MD5
    /// <summary>
    /// Loads the release list of hot-update files (one "name|md5|size" line per file) and keeps the
    /// MD5 of each banner and motion file, so stale local copies are downloaded again.
    /// </summary>
    public void GetLocalFileMD5()
    {
        StartCoroutine(LoadFileMD5List());
    }

    private IEnumerator LoadFileMD5List()
    {
        using (UnityWebRequest request = UnityWebRequest.Get(GlobalGameConfig.Ins.ChannelReleaseAddress))
        {
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError || request.downloadHandler == null || string.IsNullOrEmpty(request.downloadHandler.text))
            {
                Debug.Log("GetLocalFileMD5: release list not loaded " + request.error);
                yield break;
            }
            string[] lines = request.downloadHandler.text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string[] parts = line.Split(new char[] { '|', ',' });
                if (parts.Length < 2)
                {
                    continue;
                }
                GameFileVersionConfig file = new GameFileVersionConfig();
                file.filename = parts[0].Trim();
                file.md5text = parts[1].Trim();
                if (file.filename.Contains("/baner/"))
                {
                    StaticDataMgr.BanerResMD5Dict[file.filename] = file.md5text;
                }
                else if (file.filename.Contains("/motion/"))
                {
                    StaticDataMgr.MotionResMD5Dict[file.filename] = file.md5text;
                }
            }
        }
    }
    #endregion

    #region 工具
    public static string GetMD5HashFromFile(string fileName)
    {
        return MD5Utils.GetMD5HashFromFile(fileName);
    }

    /// <summary>
    /// Writes the bytes to path, creating its folder; false when the write fails.
    /// </summary>
    public static bool WriteFileToDisk(string path, byte[] data)
    {
        try
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(path, data);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError("WriteFileToDisk failed: " + path + "  " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Now, in seconds since 1970 (UTC). Stored as a float it keeps about a minute's precision.
    /// </summary>
    public static float TimeStampMark()
    {
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return (float)Convert.ToInt64(ts.TotalSeconds);
    }

    /// <summary>
    /// True when the stamp falls on today's local date.
    /// </summary>
    public static bool TimeStampCheckSameDay(float timeStamp)
    {
        DateTime stamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timeStamp).ToLocalTime();
        return stamp.Date == DateTime.Now.Date;
    }
    #endregion
}
