using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.Networking;
using System.IO;
using At.Networking;
using My_Umeng;

public class MenuInGame : BaseUI
{
    public GameObject logoGo;
    public ItemInGame childrenInGame;
    public ItemInGame classicInGame;
    private ItemInGame curInGame;
    /// <summary>
    /// 骨骼
    /// </summary>
    public ImiSkeletonCom SkeCom;
    /// <summary>
    /// 用于对比的
    /// </summary>
    public ImiSkeletonCom SkeCompare;
    /// <summary>
    /// 炫舞动作
    /// </summary>
    public Transform motionRoot;
    /// <summary>
    /// 炫舞动作小图片
    /// </summary>
    public List<Transform> motionPerson;
    //炫舞对比动作动画
    public TweenValueCom tweenCompareCom;

    public TweenValueCom tweenJieZouCom;

    public GameObject caloriesGo;

    /// <summary>
    /// 视频
    /// </summary>
    public UITexture videoTexture;

    /// <summary>
    /// 卡路里数字
    /// </summary>
    public UILabel caloriesNum;
    /// <summary>
    /// 游戏中加载动画
    /// </summary>
    public GameObject m_LoadingInGame;
    /// <summary>
    /// 准备时的loading
    /// </summary>
    public GameObject m_LoadingReady;
    private ItemReadyLoading itemReadyLoading;
    private bool isCacheReady = false;
    private bool canBack = false;
    private float cacheStartTime;
    private const float CanBackTime = 3f;
    /// <summary>
    /// 表演者脚下的特效
    /// </summary>
    public GameObject m_EllerixTipsEffect;
    public GameObject m_CaloriesUi;
    /// <summary>
    /// 游戏暂停ui
    /// </summary>
    public UIWidget pauseRoot;

    /// <summary>
    /// 游戏进度显示
    /// </summary>
    public UISprite progressValue;
    /// <summary>
    /// [Tv摄像头] 背景遮罩
    /// </summary>
    public GameObject cameraBg;
    /// <summary>
    /// [Tv摄像头] 显示的视频
    /// </summary>
    public UITexture cameraTex;
    private bool canPressEnter = false;  //是否可以按返回或者回车
    private bool isPausingGame = false;//游戏是否暂停
    private Coroutine startCor;
    private float videoLength;  //开始视频播放时的
    private List<ItemMotion> motionList = new List<ItemMotion>();
    private int maxMotionCount = 10;
    private const string FirstPlayGameKey = "FirstPlayGameKey";
    private bool isInFirstGuide = false;
    private Coroutine firstTeachingCor;  //接收新手教学关闭后返回的值
    private bool isPlayComplete = false;  //是否播放完毕
    private bool isWatchMode = false;
    private GameObject motionGo;
    private bool isInitMotion = false;
    #region 显示的数值
    //单次的卡路里
    private float CalValue;
    private bool isGotMotionRes = false;
    //WiFi
    private float NiceNetSpeed = 3000;
    private float NormalNetSpeed = 2000;
    private bool isAddListener = false;
    private bool isUninstallUsb = false;  //是不是拔掉usb
    private bool isUsbDance = false;
    #endregion
    private bool show;
    private Tweener pauseTw;
    private float cal = 0.1f;

    public override void Close()
    {
        if (isAddListener)
        {
            Messenger.RemoveListener(MessageId.User_AccountHasBeenFrozen.ToString(), OnAccountChangeState);
            Messenger.RemoveListener(MessageId.User_AccountHasLogined.ToString(), OnAccountChangeState);
        }
        // 完成比例（最高100）
        var completePercent = 0;
        if (isCacheReady)
        {
            completePercent = (int)(GameManager.VideoMgr.PlayTime);
        }

        MyUmeng.Instance.Point_VideoPlay(GameManager.m_DanceSelect.Name, GameManager.m_DanceSelect.Id, GameManager.Ins.VideoTagType,
            completePercent, isPlayComplete ? "100%" : (Mathf.Clamp((int)(GameManager.VideoMgr.PlayTime / GameManager.VideoMgr.TotalLength * 100), 0, 100).ToString() + "%"));
        //关闭时卸载动作资源
        UnloadMotion();
        curInGame.UnloadAsset();

        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera || GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            SkeletonRenderer.SetRender(new Vector2(-828, -465), 458, 256, 0.56f);
        }

        if (GlobalGameConfig.Ins.IsShowSkeleton)
        {
            PlayerRenderer.Instance.CloseRenderer();
        }
        DeviceController.Instance.HideCameraTexture();
        base.Close();

        //清空无用的预制体
        Resources.UnloadUnusedAssets();
    }

    public override void Init()
    {
        MyUmeng.Instance.StartPagePoint("核心玩法", this.GetType().ToString());
        isWatchMode = GameManager.Ins.CurDeviceType == DeviceType.WatchMode;
        GameManager.VideoMgr.ResetPlayTime();
        isPlayComplete = false;
        GameManager.Ins.IsExitInGaming = false;
        cameraBg.SetActive(false);
        videoTexture.gameObject.SetActive(GlobalGameConfig.Ins.UseAVProVideo);
        caloriesGo.SetActive(GameManager.Ins.CurDeviceType != DeviceType.WatchMode);
        switch (GameManager.Ins.CurDanceLibrary)
        {
            case DanceLibrary.Children:
                curInGame = childrenInGame;
                classicInGame.gameObject.SetActive(false);
                childrenInGame.gameObject.SetActive(true);
                break;
            case DanceLibrary.Classic:
                curInGame = classicInGame;
                classicInGame.gameObject.SetActive(true);
                childrenInGame.gameObject.SetActive(false);
                break;
            default:
                Debug.LogError("MenuInGame___   Init___   curDanceLibrary is wrong: " + GameManager.Ins.CurDanceLibrary);
                return;
        }
        GameManager.CaloriesMgr.singleCalories = 0;
        GameManager.VideoMgr.IsUninstallUsb = false;
#if UNITY_ANDROID
        motionRoot.parent.gameObject.SetActive(false);
#endif
        caloriesNum.text = "0";

        NiceNetSpeed = Convert.ToSingle(GameStaticDataMgr.GetDanceGlobalConfig().MVKbsUpper);
        NormalNetSpeed = Convert.ToSingle(GameStaticDataMgr.GetDanceGlobalConfig().MVKbsMedian);

        itemReadyLoading = m_LoadingReady.GetComponent<ItemReadyLoading>();
        StartCoroutine(DelayShowLoadingBg());
        startCor = StartCoroutine(StartPlayListener());
        m_EllerixTipsEffect.SetActive(true);

        isUsbDance = GameManager.m_DanceSelect.IsUsb;
        //将ui设置到 可见状态
        curInGame.InitThemn();
        //由于片段登台不用显示载入画面，所以将ui全部隐藏掉
        if (!GameManager.m_DanceSelect.IsServerDance)
        {
            HideAllUi();
        }
        //发送开始游戏消息给机顶盒
        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
        {
            DeviceController.Instance.SendEnterGame();
        }

        logoGo.SetActive(GlobalGameConfig.Ins.IsShowInGameLogo);
    }

    /// <summary>
    /// 延时加载背景，这样后台会有缓冲时间
    /// </summary>
    /// <returns></returns>
    IEnumerator DelayShowLoadingBg()
    {
        CommonBgConfig bgConfig = GameManager.StaticDataMgr.CurBgConfig;

        // 当前背景设置与舞曲详情返回比对（此时服务端据版本限制设置了允许选择的默认背景）
        if (bgConfig != null && !GameManager.m_DanceSelect.info.Equals(bgConfig.BgName))
        {
            itemReadyLoading.Set(bgConfig);
        }
        else
        {
            itemReadyLoading.Set(GameManager.m_DanceSelect.info, GameManager.m_DanceSelect.playNumberPeople);
        }
        yield return null;

        InitMotionList();
    }

    private void HideAllUi()
    {
        curInGame.HideAllUi();
        tweenCompareCom.gameObject.SetActive(false);
        m_CaloriesUi.SetActive(false);
    }
    /// <summary>
    /// 展示游戏进行中评价
    /// </summary>
    /// <param name="judge"></param>
    public void ShowJudge(int areaId, ConstGame.GameJudge judge, int addScore, int effType)
    {
        if (isWatchMode)
        {
            return;
        }
        curInGame.ShowJudge(areaId, judge, addScore, effType);
    }

    public void ShowScreenCombo(ConstGame.GameJudge judge, int showType)
    {
        if (judge == ConstGame.GameJudge.A_Miss)
        {
            return;
        }
        ItemScreenComboEff.Show(judge, gameObject, showType, 1f);
    }

    private void InitMotionList()
    {
        motionList.Clear();
        motionGo = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIPrefab, "ItemMotion");
        for (int i = 0; i < maxMotionCount; i++)
        {
            GameObject item = Instantiate(motionGo);
            item.SetActive(false);
            ItemMotion itemCom = item.GetComponent<ItemMotion>();
            itemCom.SetDuration();
            motionList.Add(itemCom);
        }
        isInitMotion = true;
    }

    private ItemMotion GetMotion()
    {
        if (!isInitMotion)
        {
            return null;
        }
        ItemMotion temp = null;
        if (motionList.Count <= 0)
        {
            motionList.Add(Instantiate(motionGo).GetComponent<ItemMotion>());
            maxMotionCount++;
        }
        temp = motionList[0];
        motionList.Remove(temp);
        return temp;
    }

    private void RecycleMotion(ItemMotion recycleGo)
    {
        motionList.Add(recycleGo);
    }

    /// <summary>
    /// 马上更新动作
    /// </summary>
    /// <param name="areaIndex"></param>
    /// <param name="motionPath"></param>
    public void ShowMotionNow(int areaIndex, string motionPath, bool b_single)
    {
        ItemMotion item = GetMotion();
        if (item != null)
        {
            item.transform.parent = b_single ? motionRoot : motionPerson[areaIndex];
            item.Go(motionPath, () => {
                tweenCompareCom.Play();
            }, areaIndex == 1 ? Color.blue : Color.white
             ,()=> { RecycleMotion(item); });
        }
    }

    private void UnloadMotion()
    {
        motionGo = null;
        foreach (var item in motionList)
        {
            Destroy(item);
        }
        motionList.Clear();
    }

    private void ShowNetState(double netSpeed)
    {
    }

    /// <summary>
    /// 展示消耗的卡路里
    /// </summary>
    private void ShowCalories(float calories)
    {
        int curCalories = (int)calories;
        caloriesNum.text = curCalories + "";
        if (curCalories < 1)
        {
            CalValue = 0.15f;
        }
        else if (curCalories > 30)
        {
            CalValue = 1; //无限卡路里
        }
        else if (curCalories > 20)
        {
            CalValue = (curCalories - 20) * 0.02f + 0.8f;
        }
        else if (curCalories > 10)
        {
            CalValue = (curCalories - 10) * 0.03f + 0.5f;
        }
        else
        {
            CalValue = curCalories * 0.035f + 0.15f;
        }
        float width = 321 * CalValue;
        if (width > 310)
            width = 310;
    }

    /// <summary>
    /// 获取动作
    /// </summary>
    /// <param name="motionPath"></param>
    /// <returns></returns>
    private IEnumerator GetMotionByPath(string motionPath)
    {
        if (!File.Exists(GlobalGameConfig.LocalAssetPath + motionPath))
        {
            yield return StartCoroutine(DownloadRes(motionPath));
        }
        else
        {
            if (GameManager.StaticDataMgr.MotionResMD5Dict.ContainsKey(motionPath) && !GameManager.StaticDataMgr.MotionResMD5Dict[motionPath].Equals(GameManager.GetMD5HashFromFile(GlobalGameConfig.LocalAssetPath + motionPath)))
            {
                yield return StartCoroutine(DownloadRes(motionPath));
            }
        }
    }

    private IEnumerator DownloadRes(string motionPath)
    {
        // bundlePath使用ToLower会发生请求内容为null的情况
        string url = IPV6Tools.FinalUrl(GlobalGameConfig.HttpHeader + "://" + GlobalGameConfig.UpdateAddress + "/AssetBundles/");
        url += UnityWebRequest.EscapeURL(motionPath);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();

            if (!request.isHttpError && !request.isNetworkError && request.responseCode == 200)
            {
                GameManager.m_DanceSelect.isUpdateMotion = GameManager.WriteFileToDisk(GlobalGameConfig.LocalAssetPath + motionPath, request.downloadHandler.data);
            }
        }
    }
    /// <summary>
    /// 读舞曲
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartPlayListener()
    {
        cacheStartTime = Time.time;
        if (!GameManager.m_DanceSelect.isUpdateMotion)
        {
            string motionPath = "Android/motion/" + GameManager.m_DanceSelect.info.ToLower();
            yield return StartCoroutine(GetMotionByPath(motionPath));
            isGotMotionRes = true;
        }
        else
        {
            isGotMotionRes = true;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GlobalGameConfig.Ins.UseAVProVideo)
            {
                yield return new WaitUntil(() => ImiMediaView.Instance.IsAVProPlaying && isGotMotionRes);
            }
            else
            {
                if (GlobalGameConfig.Ins.IsOnlinePlay)
                {
                    //在线播放无需等待
                    ImiMediaView.Instance.StartPlay(ImiMediaView.Instance.cacheUrl, 0);
                }
                else
                {
                    while (!ImiMediaView.Instance.hasCacheCompleted || !isGotMotionRes)
                    {
                        itemReadyLoading.ShowNetError(ImiMediaView.Instance.IsPoorNetwork);
                        itemReadyLoading.SetCacheValue(ImiMediaView.Instance.percentsAvailable);
                        itemReadyLoading.SetNetInfo(ImiMediaView.Instance.downloadSpeed, (float)ImiMediaView.Instance.remainingTime);
                        // 当加载视频低于速度或时间过长时 准备完毕转圈消失
                        canBack = Time.time - cacheStartTime > CanBackTime;
                        yield return null;
                    }
                    ImiMediaView.Instance.StartLocalPlay(ImiMediaView.Instance.cacheUrl);
                }
            }
        }

        //实际时长
        float length = 1;
        float.TryParse(GameManager.m_DanceSelect.mvPeriod, out length);
        GameManager.VideoMgr.SetTotalLength(length);
        Messenger.AddListener(MessageId.User_AccountHasLogined.ToString(), OnAccountChangeState);
        Messenger.AddListener(MessageId.User_AccountHasBeenFrozen.ToString(), OnAccountChangeState);
        isAddListener = true;
        GameManager.Ins.CurDanceStartRealTime = Time.realtimeSinceStartup;
        GameManager.Ins.CurDancePauseTotalTime = 0;
        GameManager.Ins.CurDancePauseStartRealTime = 0;

        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera || GameManager.Ins.CurDeviceType == DeviceType.YDMode)
        {
            SkeletonRenderer.SetRender(new Vector2(731, 412), 458, 256, 1);
        }

        int duration = GameManager.Ins.IsVideoCached ? 0 : (int)(Time.time - GameManager.Ins.VideoStartCacheTime);
        MyUmeng.Instance.Point_VideoDownload(GameManager.m_DanceSelect.Name, GameManager.m_DanceSelect.Id,
            GameManager.Ins.VideoTagType, duration);

        isCacheReady = true;
        m_LoadingReady.SetActive(false);
        if (Convert.ToInt32(GameManager.m_DanceSelect.IsThird) == 0)
        {
#if UNITY_ANDROID
            motionRoot.parent.gameObject.SetActive(true);
#endif
        }
        videoLength = GameManager.VideoMgr.Length;
        curInGame.StartTimer(length);
        canPressEnter = true;

        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            PlayerPrefs.SetInt("CurDayGameTimesKey", ++GameManager.Ins.CurGameTimes);
            PlayerPrefs.Save();
        }

        //2019/4/24 开放TV摄像头
        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
        {
            yield return new WaitForSeconds(1f);
            DeviceController.Instance.ShowCameraTexture(cameraTex, TextureAspectMode.WidthCtrlHeight);
            yield return null;
            UITexture uiTex = cameraBg.GetComponent<UITexture>();
            uiTex.width = cameraTex.width;
            uiTex.height = cameraTex.height;
            cameraBg.SetActive(true);
            yield return new WaitForSeconds(1f);
            var isDetectCam = USBCameraDetecter.Instance.IsDetectedCamera;
            var canShow = GlobalGameConfig.Ins.IsShowSkeleton && !GlobalGameConfig.Ins.IsSharpChannel && !GlobalGameConfig.Ins.IsBrasatorChannel;

            Debug.Log("isDetectCam:  " + isDetectCam + "   isDebug: " + GlobalGameConfig.Ins.IsDebug + "   canShow: " + canShow);
            if (isDetectCam)
            {
                if (GlobalGameConfig.Ins.IsDebug || canShow)
                {
                    PlayerRenderer.Instance.Init(cameraTex);
                }
            }
        }
    }
    /// <summary>
    /// 传入一个暂停方法
    /// </summary>
    private IEnumerator FirstTeaching()
    {
        if (!PlayerPrefs.HasKey(FirstPlayGameKey))
        {
            isInFirstGuide = true;
            PlayerPrefs.SetInt(FirstPlayGameKey, 1);
            PlayerPrefs.Save();
            yield return new WaitForSeconds(2);
            GameManager.Ins.ChangeState(GameStatus.Paused);
            ItemGameTeaching.OpenIt(()=> {
                GameManager.Ins.ChangeState(GameStatus.Playing);
                isInFirstGuide = false;
            });
        }
        else
        {
            isInFirstGuide = false;
        }
    }

    private void OnAccountChangeState()
    {
        //退回主页   这里由于场景加载有点快，未全部加载完成，就调用主页Show Ui，会出错
        GameManager.Ins.ChangeState(GameStatus.Paused);
    }

    public void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsPlayer)
        {
            ShowCalories(GameManager.CaloriesMgr.GetCurCalories());
        }
        if (GameManager.ProcessMgr.m_CurStatus == GameStatus.Playing)
        {
            m_LoadingInGame.SetActive(GameManager.VideoMgr.VideoState == ImiMediaView.PLAY_STATE.LOADING);
        }
        CheckUsbUpdate();
    }

    /// <summary>
    /// 更新视频播放
    /// </summary>
    private void UpdateProgressValue()
    {
        if (videoLength > 0)
        {
            //限制进度条区域
            progressValue.width = (int)((GameManager.VideoMgr.Time / videoLength) * 1920);
        }
    }

    /// <summary>
    /// 检查usb拔插情况
    /// </summary>
    private void CheckUsbUpdate()
    {
        if (!GameManager.Ins.IsOpenUsbDetect)
        {
            return;
        }
        if (isUsbDance && !isUninstallUsb && !ImiMediaView.Instance.UsbStateListener.IsMountedUsb)
        {
            GameManager.Ins.ChangeState(GameStatus.Paused);
            isUninstallUsb = true;
            GameManager.VideoMgr.IsUninstallUsb = true;
            MenuPopupBox.OpenItWithoutBack(Localization.Get("Tip_UninstallUsb"), 10, ()=> {
                if (startCor != null)
                {
                    StopCoroutine(startCor);
                }
                //播放状态设置为Break  去音量  停止骨骼播放
                GameManager.Ins.ChangeState(GameStatus.Break);
                GameManager.LoadScene(GameManager.SceneID.S_InMenu);
            }, "确定", 3090);
        }
    }

    /// <summary>
    /// 得到实例对象
    /// </summary>
    /// <returns></returns>
    public static MenuInGame Create()
    {
        return (MenuInGame)Open("Prefab/UI/MenuInGame");
    }

    /// <summary>
    /// 弹出暂停界面
    /// </summary>
    /// <param name="state"></param>
    private void ShowPauseGame(bool state)
    {
        isPausingGame = state;
        if (state)
        {
            //记录暂停的时刻
            GameManager.Ins.CurDancePauseStartRealTime = Time.realtimeSinceStartup;

            GameManager.Ins.ChangeState(GameStatus.Paused);
            if (pauseTw != null && pauseTw.IsPlaying())
            {
                pauseTw.Kill();
            }
            pauseTw = DOTween.ToAlpha(() => pauseRoot.color
        , color => pauseRoot.color = color, 1, 0.3f);
        }
        else
        {
            //记录暂停持续时间
            GameManager.Ins.CurDancePauseTotalTime += Time.realtimeSinceStartup - GameManager.Ins.CurDancePauseStartRealTime;

            GameManager.Ins.ChangeState(GameStatus.Playing);
            if (pauseTw != null && pauseTw.IsPlaying())
            {
                pauseTw.Kill();
            }
            pauseTw = DOTween.ToAlpha(() => pauseRoot.color
        , color => pauseRoot.color = color, 0, 0.3f);
        }
    }

    public override void NextPage()
    {
        if (isInFirstGuide)
        {
            return; //第一次的教学浮层
        }
        if (!canPressEnter)
        {
            return;
        }
        ShowPauseGame(!isPausingGame);
    }

    public override void PrePage()
    {
        if (isPlayComplete)
            return; //播放完成后 按返回 忽视
        if (isUninstallUsb)
        {
            return; // usb 拔掉后 按返回 忽视
        }

        if (!canBack && !isCacheReady)
        {
            return; // 没加载完成 不允许点击返回
        }
        if (isInFirstGuide)
        {
            if (firstTeachingCor != null)
            {
                StopCoroutine(firstTeachingCor);
            }
            ItemGameTeaching.CloseIt();
            isInFirstGuide = false;
        }
        else
        {
            GameManager.Ins.ChangeState(GameStatus.Paused);
            if (!isCacheReady)
            {
                ExitBeforeCacheFinish();
            }
            else
            {
                MenuPopupBox.OpenIt("是否返回主页", 11, () =>
                {
                    GameManager.Ins.IsExitInGaming = true;
                    if (this != null)//防止读条过程中，被返回
                    {
                        if (startCor != null)
                        {
                            StopCoroutine(startCor);
                        }
                    }
                    //播放状态设置为Break  去音量  停止骨骼播放
                    GameManager.Ins.ChangeState(GameStatus.Break);
                    if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
                    {
                        DeviceController.Instance.SendExitGame();
                    }
                    GameManager.LoadScene(GameManager.SceneID.S_InMenu);

                }, () =>
                {
                    GameManager.Ins.ChangeState(GameStatus.Playing);
                    ShowPauseGame(false);
                }, "确定", "取消", 3090);
            }
        }
    }

    /// <summary>
    /// 在缓存文件之前退出场景
    /// </summary>
    public void ExitBeforeCacheFinish()
    {
        if (startCor != null)
        {
            StopCoroutine(startCor);
        }
        //取消缓存
        if (GameManager.Ins.IsCached2Play)
        {
            ImiMediaView.Instance.StopCachePlay();
        }
        GameManager.Ins.ChangeState(GameStatus.Break);
        GameManager.LoadScene(GameManager.SceneID.S_InMenu);
        if (GameManager.Ins.CurDeviceType == DeviceType.TvCamera)
        {
            DeviceController.Instance.SendExitGame();
        }
    }

    private Action m_GetDataFromServerFunc;
    /// <summary>
    /// 从服务器获取数据
    /// </summary>
    public void GetDataFromServer(Action func)
    {
        isPlayComplete = true;
        m_GetDataFromServerFunc = func;
        m_LoadingInGame.SetActive(true);
        int calories = (int)GameManager.CaloriesMgr.GetCurCalories();
        int time = Convert.ToInt32(GameManager.m_DanceSelect.mvPeriod);
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateCal");
        DanceNetwork.Post_SendCalories(calories, time, GameManager.Ins.MODEL_CLASSIS, RecvCaloriesResult);
        MyUnityWebRequest.Instance.SendServer();
    }

    private void RecvCaloriesResult(Recv_CalUpdateData CalUpdateData)
    {
        GameManager.CaloriesMgr.m_Recv_CalUpdateData = CalUpdateData;
        GameManager.CaloriesMgr.m_CalInfo.calorieOfToday = GameManager.CaloriesMgr.m_Recv_CalUpdateData.calorieOfToday;
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateMedal");
        SendUpdateMedal();
        MyUnityWebRequest.Instance.SendServer();
    }

    public void SendUpdateMedal()
    {
        DanceStatistics currData = null;
        if (GameManager.DataMgr.GetData(PlayerNameType.Player1) != null && GameManager.DataMgr.GetData(PlayerNameType.Player2) != null)
        {
            currData = GameManager.DataMgr.GetData(PlayerNameType.Player1).m_Score >= GameManager.DataMgr.GetData(PlayerNameType.Player2).m_Score ? GameManager.DataMgr.GetData(PlayerNameType.Player1) : GameManager.DataMgr.GetData(PlayerNameType.Player2);
        }
        else if (GameManager.DataMgr.GetData(PlayerNameType.Player1) != null)
        {
            currData = GameManager.DataMgr.GetData(PlayerNameType.Player1);
        }
        else if (GameManager.DataMgr.GetData(PlayerNameType.Player2) != null)
        {
            currData = GameManager.DataMgr.GetData(PlayerNameType.Player2);
        }
        else
        {
            return;
        }
        int score1 = GameManager.DataMgr.GetScore(PlayerNameType.Player1);
        int score2 = GameManager.DataMgr.GetScore(PlayerNameType.Player2);
        if (currData == null)
        {
            currData = new DanceStatistics(PlayerNameType.Player1);
        }
        if (score1 > 0 && score2 > 0)
        {
            EndDanceDouble end = new EndDanceDouble();
            end.materialId = int.Parse(GameManager.m_DanceSelect.NetID);
            end.materialName = GameManager.m_DanceSelect.Name;
            end.materialNo = GameManager.m_DanceSelect.Id;
            end.doublePlayerCount = 1;

            switch (currData.m_Stars)
            {
                case 0:
                    break;
                case 1:
                    end.star1Total = 1;
                    end.star1ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star1ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star1ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star1ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star1ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 2:
                    end.star2Total = 1;
                    end.star2ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star2ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star2ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star2ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star2ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 3:
                    end.star3Total = 1;
                    end.star3ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star3ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star3ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star3ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star3ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 4:
                    end.star4Total = 1;
                    end.star4ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star4ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star4ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star4ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star4ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 5:
                    end.star5Total = 1;
                    end.star5ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star5ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star5ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star5ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star5ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
            }
            DanceNetwork.Post_SendUpdateMedalDouble(end, RecvSendUpdateMedal);
        }
        else
        {
            EndDance end = new EndDance();
            end.materialId = int.Parse(GameManager.m_DanceSelect.NetID);
            end.materialName = GameManager.m_DanceSelect.Name;
            end.singlePlayerCount = 1;
            end.materialNo = GameManager.m_DanceSelect.Id;

            switch (currData.m_Stars)
            {
                case 0:
                    break;
                case 1:
                    end.star1Total = 1;
                    end.star1ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star1ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star1ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star1ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star1ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 2:
                    end.star2Total = 1;
                    end.star2ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star2ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star2ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star2ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star2ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 3:
                    end.star3Total = 1;
                    end.star3ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star3ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star3ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star3ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star3ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 4:
                    end.star4Total = 1;
                    end.star4ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star4ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star4ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star4ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star4ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
                case 5:
                    end.star5Total = 1;
                    end.star5ScoreJSON.missingCount = currData.m_FrequencyMiss;
                    end.star5ScoreJSON.okCount = currData.m_FrequencyOK;
                    end.star5ScoreJSON.goodCount = currData.m_FrequencyGood;
                    end.star5ScoreJSON.greatCount = currData.m_FrequencyGreat;
                    end.star5ScoreJSON.perfectCount = currData.m_FrequencyPerfect;
                    break;
            }
            DanceNetwork.Post_SendUpdateMedal(end, RecvSendUpdateMedal);
        }
    }
    private void RecvSendUpdateMedal(Recv_UpdateMedal UpdateMedal)
    {
        GameManager.MedalMgr.m_UpdateMedal = UpdateMedal;
        MyUnityWebRequest.Instance.InitHttp("reSendMedalAdd");
        DanceNetwork.Post_SendMedalAdd(Recv_SendMedalAdd);
        MyUnityWebRequest.Instance.SendServer();
    }
    private void Recv_SendMedalAdd(Recv_MedalAdd RecvMedalAdd)
    {
        GameManager.MedalMgr.m_RecvMedalAdd = RecvMedalAdd;
        for (int i = 0; i < GameManager.MedalMgr.m_RecvMedalAdd.count; i++)
        {
            if (GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].triggerWearingThis == 1)
            {
                GameManager.Ins.AccountMgr.userData.resourceName = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].resourceName;
                GameManager.Ins.AccountMgr.userData.specialResource = GameManager.MedalMgr.m_RecvMedalAdd.UpdateMedalNodes[i].specialResource;
                break;
            }
        }
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        DanceNetwork.Post_SendMedalList(1, 1000, Recv_MedalList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void Recv_MedalList(Recv_MedalListData datas)
    {
        GameManager.MedalMgr.m_MedalListData = datas;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        DanceNetwork.Post_SendCalorieTaskList(SendCalorieTaskList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendCalorieTaskList(CalEvent_SendCalorieTaskList CalorieTaskList)
    {
        GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList = CalorieTaskList;
        MyUnityWebRequest.Instance.InitHttp("reSendMenuResultReward");
        DanceNetwork.Get_SendCalWeekList(SendCalWeekList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendCalWeekList(Recv_CalWeekList WeekList)
    {
        GameManager.CaloriesMgr.m_CalEvent_Recv_CalWeekList = WeekList;
        MyUnityWebRequest.Instance.InitHttp("reSendGetCalJL");
        for (int i = 0; i < GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList.Count; i++)
        {
            DanceNetwork.Post_SendGetCalJL(new SendGetCalJL() { taskId = GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].id, datePeriod = GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList.TaskList[i].datePeriod }, SendGetCalJL);
        }
        DanceNetwork.Post_SendCalorieTaskList(SendJLCalorieTaskList);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendJLCalorieTaskList(CalEvent_SendCalorieTaskList CalorieTaskList)
    {
        GameManager.CaloriesMgr.m_CalEvent_SendCalorieTaskList = CalorieTaskList;
        int score1 = GameManager.DataMgr.GetScore(PlayerNameType.Player1);
        int score2 = GameManager.DataMgr.GetScore(PlayerNameType.Player2);
        int maxscore = score1 > score2 ? score1 : score2;
        MyUnityWebRequest.Instance.InitHttp("reSendUpdateScore");
        string danceLib;
        switch (GameManager.Ins.CurDanceLibrary)
        {
            case DanceLibrary.Children:
                danceLib = "children";
                break;
            case DanceLibrary.Classic:
            default:
                danceLib = "classic";
                break;
        }
        DanceNetwork.Post_SaveHighestScore(int.Parse(GameManager.m_DanceSelect.NetID), danceLib, () =>
        {
            m_LoadingInGame.SetActive(false);
            if (m_GetDataFromServerFunc != null)
            {
                m_GetDataFromServerFunc();
            }
        }, maxscore);
        MyUnityWebRequest.Instance.SendServer();
    }
    public void SendGetCalJL(RecvGetCalJLList JL)
    {
        if (JL == null)
        {
            return;
        }
        GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList = JL;
        GameManager.CaloriesMgr.m_CalInfo.myCalorieCoin = GameManager.CaloriesMgr.m_CalEvent_RecvGetCalJLList.calorieCoin;
    }
}
