/*
 * Loads everything a dance or AR rhythm session needs while the loading scene is shown, then runs
 * a stored follow-up action. SetEvent must be called before the scene starts: it stores the pre
 * and next actions and the load type that Start and GetVipPayResult read. Start runs the pre
 * action and sends the first request. Guests ask for dance detail directly, while other logins
 * first fetch VIP status and let GetVipPayResult pick the dance or AR rhythm loads. For dances,
 * the detail reply, the banner coroutine and an optional ranking reply each call GoNext, and the
 * last one to arrive stops the music, unloads assets and runs the next action.
 */
using DG.Tweening;
using LitJson;
using My_Umeng;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InLoading : MonoBehaviour
{
    /// <summary>
    /// Selected dance and AR rhythm IDs as sent to the server; an empty string makes
    /// GetVipPayResult skip the matching detail request and finish at once.
    /// </summary>
    public static string m_DanceSelectID = string.Empty;
    public static string m_RhythmSelectID = string.Empty;

    /// <summary>
    /// Kept across scene loads; each action runs at most once and is cleared after it runs, so it
    /// needs a new SetEvent before it can run again.
    /// </summary>
    private static Action PreActEvent = null;
    private static Action NextActEvent = null;

    /// <summary>
    /// Chooses what GetVipPayResult loads: 1 dance detail, 2 AR rhythm detail, any other value
    /// nothing before finishing.
    /// </summary>
    static int m_NetType = 0;
    /// <summary>
    /// Completion flags read by GoNext; the dance paths reset them before sending requests, so only
    /// this load's replies count.
    /// </summary>
    bool needGetRank = false;
    bool isGotBanerRes = false;
    bool isRecvDanceDetail = false;
    bool isRecvRank = false;

    public UIProgressBar m_ProgressBar;

    /// <summary>
    /// Null actions leave the stored ones in place rather than clearing them, so SetEvent(a)
    /// followed by SetEvent(null, b) keeps a as the pre action; the type is always overwritten.
    /// </summary>
    public static void SetEvent(Action preAct, Action nextAct = null, int type = 0, bool isPlayBgm = false)
    {
        if (isPlayBgm)
            AudioBg.Inst.PlayMusic("loading", false);

        if (preAct != null)
            PreActEvent = preAct;

        if (nextAct != null)
            NextActEvent = nextAct;

        m_NetType = type;
    }

    private void Awake()
    {
        UniqueIdentifier.CanPopupBox = false;
    }

    // Use this for initialization
    void Start()
	{
        // The pre action runs before any request is built, so whatever it changes in the selected
        // IDs or the selected dance is what gets requested.
        if (PreActEvent != null)
        {
            PreActEvent();
            PreActEvent = null;
        }
		Get_SendGetVipPayResult();
        // Only the first loading screen of the session starts the bar at zero, to be filled by
        // ProgressBarSuccess; later loading screens show it full at once.
        if (!GameManager.isShowLoadingBar)
        {
            m_ProgressBar.value = 0;
            GameManager.isShowLoadingBar = true;
        }
        else
        {
            m_ProgressBar.value = 1;
        }
    }

    public void ProgressBarSuccess() //舞曲信息加载成功
    {
        m_ProgressBar.value = 1;
    }

    /// <summary>
    /// Guests skip the VIP query and go straight to dance detail and banner with no ranking wait;
    /// other logins query VIP status, and GetVipPayResult then starts the loads picked by
    /// m_NetType.
    /// </summary>
    private void Get_SendGetVipPayResult()
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest)
        {
            isRecvDanceDetail = false;
            needGetRank = false;
            StartCoroutine(GetBanerResource());

            At.Networking.MyUnityWebRequest.Instance.InitHttp("GetDanceDetail");
            DanceNetwork.Get_AskDanceDetail(m_DanceSelectID, RecvDanceNetDetail);
            At.Networking.MyUnityWebRequest.Instance.SendServer();
        }
        else
        {
            At.Networking.MyUnityWebRequest.Instance.InitHttp(string.Empty);
            DanceNetwork.Get_SendGetVipPayResult(GetVipPayResult);
            At.Networking.MyUnityWebRequest.Instance.SendServer();
        }
    }

    public void GetVipPayResult(Recv_GetVipPayResult PayResult)
    {
        // A null result leaves the stored VIP data as it was but still goes on to the loads below.
        if (PayResult != null)
        {
            GameManager.Ins.AccountMgr.userData.VipendTime = PayResult.endTime;            
            GameManager.Ins.AccountMgr.userData.VipleftDays = PayResult.leftDays;
            // vip is cleared first and set back to 1 only when status is exactly "1", so any other
            // status, including null, counts as non VIP.
            GameManager.Ins.AccountMgr.userData.vip = 0;
            GameManager.Ins.AccountMgr.userData.materialNum = PayResult.materialNum;

            if (PayResult.status == "1")
            {
                GameManager.Ins.AccountMgr.userData.vip = 1;
            }
        }

        switch (m_NetType)
        {
            case 0:
                break;

            case 1:
                if (m_DanceSelectID != string.Empty)
                {
                    isRecvDanceDetail = false;
                    isRecvRank = false;
                    // The banner coroutine may call GoNext before its first yield when no download
                    // is needed; that cannot finish early because isRecvDanceDetail was just
                    // reset.
                    StartCoroutine(GetBanerResource());

                    At.Networking.MyUnityWebRequest.Instance.InitHttp("GetDanceDetail");
                    // Ranking is requested only when none is cached for the selected dance's
                    // NetID, and GoNext then also waits for RecvRankingInfo; int.Parse needs
                    // m_DanceSelectID to be plain digits.
                    needGetRank = !GameManager.StaticDataMgr.RankingInfoDict.ContainsKey(GameManager.m_DanceSelect.NetID);
                    if (needGetRank)
                    {
                        DanceNetwork.Post_AskRankingById(int.Parse(m_DanceSelectID), RecvRankingInfo);
                    }
                    DanceNetwork.Get_AskDanceDetail(m_DanceSelectID, RecvDanceNetDetail);
                    At.Networking.MyUnityWebRequest.Instance.SendServer();
                    // Returning here leaves the finish to GoNext, once the detail, the banner and
                    // any ranking have all arrived.
                    return;
                }
            break;

            case 2://AR节奏模式
                if (m_RhythmSelectID != string.Empty)
                {
                    At.Networking.MyUnityWebRequest.Instance.InitHttp("Get_AskARDanceDetail");
                    DanceNetwork.Get_AskARDanceDetail(m_RhythmSelectID, Recv_RhythmDetail);
                    At.Networking.MyUnityWebRequest.Instance.SendServer();
                    // The finish for this case happens in Recv_RhythmDetail.
                    return;
                }
            break;

            default:
            break;
        }

        // Reached for type 0, unknown types, or an empty selected ID: loading finishes at once
        // without any content request.
        AudioBg.Inst.StopMusic();
        Resources.UnloadUnusedAssets();

        if (NextActEvent != null)
        {
            NextActEvent();
            NextActEvent = null;
        }   
    }

    IEnumerator GetBanerResource()
    {
        // A banner already refreshed this session is not checked again. For info "Abc" the base
        // path is Android/texture/baner/baner_abc, and two-person dances fetch baner_abc_0 and
        // then baner_abc_1.
        if (!GameManager.m_DanceSelect.isUpdateBaner)
        {
            string banerPath = "Android/texture/baner/baner_" + GameManager.m_DanceSelect.info.ToLower();
            if ("double_people".Equals(GameManager.m_DanceSelect.playNumberPeople))
            {
                yield return StartCoroutine(GetBanerByPath(banerPath + "_0"));
                yield return StartCoroutine(GetBanerByPath(banerPath + "_1"));
                // The flag is set even if a download failed, since DownloadRes only stops on
                // error, so loading does not wait on the banner forever.
                isGotBanerRes = true;
                GoNext();
                yield break;
            }

            yield return StartCoroutine(GetBanerByPath(banerPath));
            isGotBanerRes = true;
            GoNext();
        }
        else
        {
            isGotBanerRes = true;
            GoNext();
        }
    }

    IEnumerator GetBanerByPath(string banerPath)
    {
        // Downloads when the file is missing, or when an expected MD5 is listed and differs from
        // the local file's hash; an existing file with no listed MD5 is kept.
        if (!File.Exists(GlobalGameConfig.LocalAssetPath + banerPath))
        {
            yield return StartCoroutine(DownloadRes(banerPath));
        }
        else if (GameManager.StaticDataMgr.BanerResMD5Dict.ContainsKey(banerPath)
            && !GameManager.StaticDataMgr.BanerResMD5Dict[banerPath].Equals(GameManager.GetMD5HashFromFile(GlobalGameConfig.LocalAssetPath + banerPath)))
        {
            yield return StartCoroutine(DownloadRes(banerPath));
        }
    }

    IEnumerator DownloadRes(string banerPath)
    {
        // The escaped relative path is appended to the AssetBundles folder URL on the update
        // server.
        string url = IPV6Tools.FinalUrl(GlobalGameConfig.HttpHeader + "://" + GlobalGameConfig.UpdateAddress + "/AssetBundles/");
        url += UnityWebRequest.EscapeURL(banerPath);
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();

            // Any failure or non-200 reply leaves the local file and isUpdateBaner as they were.
            if (request.isHttpError || request.isNetworkError || request.responseCode != 200L)
            {   //网络问题
                yield break;
            }
            // For two-person dances the second write's result overwrites the first.
            GameManager.m_DanceSelect.isUpdateBaner = GameManager.WriteFileToDisk(GlobalGameConfig.LocalAssetPath + banerPath, request.downloadHandler.data);
        }
    }

    /// <summary>
    /// Copies the server config onto the selected dance and mirrors the four judgment weights and
    /// the rhythm score into DataMgr.
    /// </summary>
    void RecvDanceNetDetail(DanceStaticConfig config, string[] bodyData, string[] eventData)
    {
        GameManager.m_DanceSelect.IsThird = config.IsThird;
        GameManager.m_DanceSelect.Dancers = config.Dancers;
        GameManager.m_DanceSelect.RhythmScore = config.RhythmScore;
        GameManager.m_DanceSelect.OKWeight = config.OKWeight;
        GameManager.m_DanceSelect.GoodWeight = config.GoodWeight;
        GameManager.m_DanceSelect.GreatWeight = config.GreatWeight;
        GameManager.m_DanceSelect.PerfectWeight = config.PerfectWeight;
        GameManager.m_DanceSelect.SpineSpdLMT = config.SpineSpdLMT;
        GameManager.m_DanceSelect.HipCSpdLMT = config.HipCSpdLMT;
        GameManager.m_DanceSelect.HeadSpdLMT = config.HeadSpdLMT;
        GameManager.m_DanceSelect.SpineAdd = config.SpineAdd;
        GameManager.m_DanceSelect.HipCAdd = config.HipCAdd;
        GameManager.m_DanceSelect.HeadAdd = config.HeadAdd;
        GameManager.m_DanceSelect.MotionDelayTime = config.MotionDelayTime;
        GameManager.m_DanceSelect.preloadLowPercent = config.preloadLowPercent;
        GameManager.m_DanceSelect.preloadMidPercent = config.preloadMidPercent;
        GameManager.m_DanceSelect.preloadHighPercent = config.preloadHighPercent;
        GameManager.m_DanceSelect.Lyricist = config.Lyricist;
        GameManager.m_DanceSelect.SongComposer = config.SongComposer;
        GameManager.m_DanceSelect.Choreographer = config.Choreographer;
        GameManager.m_BodyData = bodyData;
        GameManager.m_EventData = eventData;
        GameManager.DataMgr.sOK = GameManager.m_DanceSelect.OKWeight;
        GameManager.DataMgr.sGood = GameManager.m_DanceSelect.GoodWeight;
        GameManager.DataMgr.sGreat = GameManager.m_DanceSelect.GreatWeight;
        GameManager.DataMgr.sPerfect = GameManager.m_DanceSelect.PerfectWeight;
        GameManager.DataMgr.rhythmScore = GameManager.m_DanceSelect.RhythmScore;        
        isRecvDanceDetail = true;
        GoNext();
    }

    void RecvRankingInfo(DanceRankingInfo info)
    {
        // Adds or replaces by materialId, so a fresh reply always replaces any cached ranking.
        if (GameManager.StaticDataMgr.RankingInfoDict.ContainsKey(info.materialId))
        {
            GameManager.StaticDataMgr.RankingInfoDict[info.materialId] = info;
        }
        else
        {
            GameManager.StaticDataMgr.RankingInfoDict.Add(info.materialId, info);
        }
        isRecvRank = true;
        GoNext();
    }

    /// <summary>
    /// Called by every dance loader, and the last one to arrive passes both checks; clearing
    /// NextActEvent keeps a later duplicate call from running it twice.
    /// </summary>
    void GoNext()
    {
        if (needGetRank && !isRecvRank)
        {
            return;
        }

        if (isRecvDanceDetail && isGotBanerRes)
        {
            AudioBg.Inst.StopMusic();
            Resources.UnloadUnusedAssets();

            if (NextActEvent != null)
            {
                NextActEvent();
                NextActEvent = null;
            }
        }
    }

    void Recv_RhythmDetail(RhythmDanceConfig config, RhythmDataDIFF _diff)
    {
        // Each of the four difficulty levels arrives as a JSON string and is parsed into its own
        // static slot.
        GameStaticDataMgr.CurRhythmData_Diff1 = JsonMapper.ToObject<RhythmLogicData>(_diff.Diff1);
        GameStaticDataMgr.CurRhythmData_Diff2 = JsonMapper.ToObject<RhythmLogicData>(_diff.Diff2);
        GameStaticDataMgr.CurRhythmData_Diff3 = JsonMapper.ToObject<RhythmLogicData>(_diff.Diff3);
        GameStaticDataMgr.CurRhythmData_Diff4 = JsonMapper.ToObject<RhythmLogicData>(_diff.Diff4);

        GameManager.m_RhythmSelect.preloadPercent = Convert.ToInt32(config.preloadPercent);
        GameManager.m_RhythmSelect.preloadPercent4K = Convert.ToInt32(config.preloadPercent4K);
        GameManager.m_RhythmSelect.preloadPercent6K = Convert.ToInt32(config.preloadPercent6K);
        GameManager.m_RhythmSelect.preloadPercent8K = Convert.ToInt32(config.preloadPercent8K);

        // The AR path sends a single request, so its reply finishes loading directly without going
        // through GoNext.
        AudioBg.Inst.StopMusic();
        Resources.UnloadUnusedAssets();

        if (NextActEvent != null)
        {
            NextActEvent();
            NextActEvent = null;
        }
    }
}
