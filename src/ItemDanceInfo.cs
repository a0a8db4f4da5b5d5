/*
 * Shows the detail panel for the selected dance: best score and stars, difficulty, name, length, a
 * preview video and the player's ranking. SetDanceInfo drives it all. It fills the score fields
 * and starts the preview through one of three playback paths chosen by GlobalGameConfig. It then
 * uses a cached ranking from RankingInfoDict or, after a delay, asks the server for one;
 * Recv_AskRankInfo parses the reply, caches it and passes it to SetRanking only while the same
 * dance is still shown. The video mask stays opaque until the active path reports that the current
 * preview URL has started, then fades out. Rank changes between days are tracked in PlayerPrefs
 * entries of the form year/month/day_rank.
 */
using DG.Tweening;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Networking;
using LitJson;
using System;

public class ItemDanceInfo:MonoBehaviour {
    public GameObject root;
    public UITexture videoMask;
    public UITexture videoTexture;

    public ItemStar star;
    public UILabel highestScore;
    public ItemDifficulty difficulty;
    public ScrollLabel danceName;
    public UILabel rankingLabel;
    public UILabel needScoreLabel;
    public UILabel curPosLabel;
    public UILabel rankFloatLabel;
    public Transform rankPos;
    public GameObject rankDesGo;
    public GameObject prePortraitGo;
    public GameObject noRankGo;
    public GameObject compareBgGo;
    /// <summary>
    /// Set on every SetDanceInfo call, even when the call returns early, so delayed rank requests
    /// and replies can be checked against the dance shown now.
    /// </summary>
    private DanceStaticConfig curConfig;
    private Tweener maskTween;
    /// <summary>
    /// URL of the preview that should be playing, or null when stopped. Start notifications and the
    /// delayed play compare against it, so late events for an older URL have no effect.
    /// </summary>
    private string curPreviewUrl;
    private Color grey = new Color(0.72f, 0.72f, 0.72f);

    public UITexture userPortrait;
    public UITexture prePortrait;

    public UIPanel rankMask;
    public UILabel rankMaskLabel;

    public UILabel danceLengthLabel;

    private string curPrePortraitUrl;
    private Coroutine curGetPorCor;
    private string curDanceId;
    /// <summary>
    /// -1 means no rank from an earlier day is known; SetRanking resets it on each call before
    /// reading PlayerPrefs.
    /// </summary>
    private int lastRank = -1;

    public VideoPlayer videoPlayer;
    public RenderTexture videoRenderTexture;

    /// <summary>
    /// Only one branch subscribes, chosen by the config flags, and RemoveMessageListener takes the
    /// same branch. The flags must not change between the two calls, or the handler stays attached.
    /// The Unity player path also routes its render texture into videoTexture.
    /// </summary>
    public void AddMessageListener() {
        if (GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
            videoPlayer.started += OnUnityStartPreview;
            videoPlayer.targetTexture = videoRenderTexture;

            videoTexture.mainTexture = videoRenderTexture;
        } else if (GlobalGameConfig.Ins.UseAVProVideo) {
            Messenger.AddListener<string>(MessageId.UI_AVProIsPlaying.ToString(), OnStartPreview);
        } else {
            Messenger.AddListener<string>(MessageId.UI_StartPreview.ToString(), OnStartPreview);
        }
    }

    public void RemoveMessageListener() {
        if (GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
            videoPlayer.started -= OnUnityStartPreview;
        } else if (GlobalGameConfig.Ins.UseAVProVideo) {
            Messenger.RemoveListener<string>(MessageId.UI_AVProIsPlaying.ToString(), OnStartPreview);
        } else {
            Messenger.RemoveListener<string>(MessageId.UI_StartPreview.ToString(), OnStartPreview);
        }
    }

    public void ShowInfo(bool state) {
        root.SetActive(state);
    }

    /// <summary>
    /// Adapts VideoPlayer.started to the URL-based handler, using the URL the player is set to.
    /// </summary>
    void OnUnityStartPreview(VideoPlayer src) {
        OnStartPreview(src.url);
    }

    /// <summary>
    /// Unmasks only when the started URL is the current one. After a stop curPreviewUrl is null, so
    /// no start event can unmask.
    /// </summary>
    void OnStartPreview(string url) {
        if (url.Equals(curPreviewUrl)) {
            ShowVideoMask(false);
        }
    }
    /// <summary>
    /// Returns early for a null config, a USB entry or the "more dances" button, leaving the
    /// panel's other fields as they were. curConfig is still replaced first.
    /// </summary>
    public void SetDanceInfo(DanceStaticConfig config) {
        curConfig = config;
        if (config == null || config.IsUsb || config.IsMoreDanceBtn) {
            return;
        }
        SetScore(config.maxScore);
        SetDifficulty(Convert.ToInt32(config.Difficulty));
        PlayPreview(config.mvCoverUrl);
        //排名信息
        if (GameManager.Ins.CurLoginMode != LoginMode.Guest) {
            rankMaskLabel.text = "排名信息正在获取中";
            // A cached ranking is shown at once. Only a dance missing from the cache triggers a
            // server request.
            if (GameManager.StaticDataMgr.RankingInfoDict.ContainsKey(config.NetID)) {
                ShowRankMask(false);
                SetRanking(GameManager.StaticDataMgr.RankingInfoDict[config.NetID]);
            } else {
                // getRankDanceId marks which dance the pending request is for. Each new selection
                // restarts the delay coroutine, so fast scrolling sends a request only for a dance
                // that stays selected for DelayGetRankTime. A NetID that is not an integer sends
                // nothing and leaves the mask as it was.
                int intId = 0;
                curDanceId = config.NetID;
                getRankDanceId = curDanceId;
                if (int.TryParse(curDanceId, out intId)) {
                    ShowRankMask(true);
                    if (getRankCor != null) {
                        StopCoroutine(getRankCor);
                    }
                    getRankCor = StartCoroutine(DelayGetRank(intId));
                }
            }
        } else {
            rankMaskLabel.text = "排名功能需微信登录";
            ShowRankMask(true);
        }
        danceName.InitScrollLabel(config.Name);
        danceLengthLabel.text = config.mvPeriodFormatted;
    }

    /// <summary>
    /// After the wait it checks that this component still exists (Unity's == reports destroyed
    /// objects as null) and that the shown dance is still the one requested.
    /// </summary>
    IEnumerator DelayGetRank(int curId) {
        yield return new WaitForSeconds(GlobalGameConfig.Ins.DelayGetRankTime);
        if (this == null) {
            yield break;
        }
        if (curConfig.NetID.Equals(getRankDanceId)) {
            WebRequest.Ins.Post_AskRankInfo(curId, Recv_AskRankInfo);
        }
    }

    /// <summary>
    /// Responses with a listed error code are only logged. A missing or empty "data" object does
    /// nothing, so the rank mask stays up.
    /// </summary>
    void Recv_AskRankInfo(UnityWebRequest wr) {
        if (DanceNetwork.errorCodes.Contains(wr.responseCode)) {
            Debug.LogWarning(wr.url + "  ::  " + wr.responseCode);
        } else {
            JsonData netData = JsonMapper.ToObject(wr.downloadHandler.text);
            if (netData["data"] != null && netData["data"].Count > 0) {
                DanceRankingInfo info = new DanceRankingInfo();
                info.materialId = netData["data"]["materialId"].ToString();
                // "rank" is read as a required integer. score, preScore and exceededPlayersPercent
                // are null-checked and parsed with TryParse, keeping 0 when parsing fails.
                // totalPlayers is the only key tested for presence with Contains before it is
                // read.
                info.rank = int.Parse(netData["data"]["rank"].ToString());
                info.score = 0;
                if (netData["data"]["score"] != null) {
                    int.TryParse(netData["data"]["score"].ToString(), out info.score); ;
                }
                info.preScore = 0;
                if (netData["data"]["preScore"] != null) {
                    int.TryParse(netData["data"]["preScore"].ToString(), out info.preScore);
                }
                info.exceededPlayersPercent = 0;
                if (netData["data"]["exceededPlayersPercent"] != null) {
                    float.TryParse(netData["data"]["exceededPlayersPercent"].ToString(), out info.exceededPlayersPercent);
                }
                info.totalPlayers = 0;
                if (((IDictionary)netData["data"]).Contains("totalPlayers") && netData["data"]["totalPlayers"] != null) {
                    int.TryParse(netData["data"]["totalPlayers"].ToString(), out info.totalPlayers);
                }
                info.leadList.Clear();
                // Each leadList entry becomes a PrePlayerInfo built from nickname, icon and
                // maxScore. SetRanking uses only the first entry, as the player just above.
                if (netData["data"]["leadList"] != null && netData["data"]["leadList"].Count > 0) {
                    PrePlayerInfo pInfo;
                    JsonData playerInfo;
                    for (int i = 0; i < netData["data"]["leadList"].Count; ++i) {
                        playerInfo = netData["data"]["leadList"][i];
                        pInfo = new PrePlayerInfo(playerInfo["nickname"].ToString(), playerInfo["icon"].ToString(), playerInfo["maxScore"].ToString());
                        info.leadList.Add(pInfo);
                    }
                }
                RecvRankInfo(info);
            }
        }
    }

    /// <summary>
    /// Fades the rank mask from its current alpha to fully shown or hidden over 0.4 seconds.
    /// </summary>
    void ShowRankMask(bool state) {
        DOTween.To(() => {
            return rankMask.alpha;
        }, (value) => {
            rankMask.alpha = value;
        }, state ? 1 : 0, 0.4f).Play();
    }

    /// <summary>
    /// The reply is cached even if this panel has since been destroyed, so reopening that dance
    /// later skips the request. It is only displayed when curDanceId still matches the reply's
    /// materialId.
    /// </summary>
    void RecvRankInfo(DanceRankingInfo info) {
        if (GameManager.StaticDataMgr.RankingInfoDict.ContainsKey(info.materialId)) {
            GameManager.StaticDataMgr.RankingInfoDict[info.materialId] = info;
        } else {
            GameManager.StaticDataMgr.RankingInfoDict.Add(info.materialId, info);
        }
        if (this == null || gameObject == null) {
            return;
        }
        if (curDanceId.Equals(info.materialId)) {
            ShowRankMask(false);
            SetRanking(info);
        }
    }

    /// <summary>
    /// A positive best score is yellow and zero is grey. The star count comes from
    /// GameManager.GetHighestStar for that score.
    /// </summary>
    void SetScore(int score) {
        highestScore.color = score > 0 ? Color.yellow : grey;
        highestScore.text = score.ToString();
        int star = GameManager.Ins.GetHighestStar(score);
        this.star.SetHighestStar(star);
    }

    string lastRankStr;//上次查询时的排名
    string curRankStr;//本次排名
    int curRank;//当前排名
    /// <summary>
    /// Ignores replies for any dance other than curConfig. If the stored current-day entry is from
    /// an earlier day, it becomes the last-day entry and the number after '_' becomes lastRank. If
    /// it is from today, lastRank comes from the existing last-day entry instead, so comparisons
    /// stay against the previous day all day.
    /// </summary>
    void SetRanking(DanceRankingInfo info) {
        if (info == null || curConfig == null) {
            return;
        }
        if (curConfig.NetID.Equals(info.materialId)) {
            lastRank = -1;
            lastRankStr = PlayerPrefs.GetString("LastDateRankKey" + info.materialId, null);
            curRankStr = PlayerPrefs.GetString("CurDateRankKey" + info.materialId, null);
            if (!string.IsNullOrEmpty(curRankStr)) {
                //如果本次存储的排名信息的时间不是今天
                if (!curRankStr.Contains(string.Format("{0}/{1}/{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day))) {
                    PlayerPrefs.SetString("LastDateRankKey" + info.materialId, curRankStr);
                    PlayerPrefs.Save();
                    int.TryParse(curRankStr.Substring(curRankStr.IndexOf("_")+1), out lastRank);
                } else {
                    if (!string.IsNullOrEmpty(lastRankStr)) {
                        int.TryParse(lastRankStr.Substring(lastRankStr.IndexOf("_") + 1), out lastRank);
                    }
                }
            }

            GameUserData userData = GameManager.Ins.AccountMgr.userData;
            // Uses the portrait texture cached in userData if there is one; otherwise it downloads
            // it once through SetWXIcon, which fills the cache.
            if (userData.userPortrait == null) {
                if (!userData.icon.Equals(string.Empty)) {
                    StartCoroutine(SetWXIcon());
                } else {
                    Debug.LogError("==玩家头像的地址是空");
                }
            } else {
                userPortrait.mainTexture = userData.userPortrait;
            }
            // A score of 0 counts as not ranked: rank details, the comparison and the leader
            // portrait are hidden, and the marker sits at the left end (-260).
            if (info.score == 0) {
                rankDesGo.SetActive(false);
                rankFloatLabel.text = string.Empty;
                noRankGo.SetActive(true);
                rankingLabel.gameObject.SetActive(false);
                rankPos.localPosition = new Vector3(-260, 0);
                prePortraitGo.SetActive(false);
                compareBgGo.SetActive(false);
            } else {
                // Today's rank is stored only when the player has a score, and it overwrites any
                // earlier entry from today.
                curRank = info.rank;
                curRankStr = string.Format("{0}/{1}/{2}_{3}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, info.rank);
                PlayerPrefs.SetString("CurDateRankKey" + info.materialId, curRankStr);
                PlayerPrefs.Save();
                noRankGo.SetActive(false);
                rankingLabel.gameObject.SetActive(true);
                //比较
                if (lastRank == -1) {
                    rankFloatLabel.text = string.Empty;
                    rankingLabel.text = info.rank.ToString();
                } else {
                    int change = lastRank - info.rank;
                    // Changes under 10000 show as whole numbers; larger ones show in thousands
                    // with one decimal, e.g. -12345 gives "12.3k".
                    string changeStr = Mathf.Abs(change) < 10000 ? Mathf.Abs(change).ToString() : (Mathf.Abs(change / 1000f)).ToString("F1")+"k";
                    if (change == 0) {
                        rankFloatLabel.text = string.Empty;
                        rankingLabel.text = info.rank.ToString();
                    } else if (change > 0) {
                        rankFloatLabel.color = Color.red;
                        rankFloatLabel.text = "↑" + changeStr;
                        rankingLabel.text = info.rank.ToString();
                    } else {
                        rankFloatLabel.color = Color.green;
                        rankFloatLabel.text = "↓" + changeStr;
                        rankingLabel.text = info.rank.ToString();
                    }
                }
                rankDesGo.SetActive(true);
                compareBgGo.SetActive(true);
                // Shows the points needed to pass the player above: preScore 9000 and score 8500
                // give 500. Rank 1 has no such line, so the percent label moves back to centre.
                if (info.rank != 1) {
                    needScoreLabel.text = string.Format("较上一名差{0}分", info.preScore - info.score);
                    curPosLabel.transform.localPosition = new Vector3(0, 15);
                } else {
                    needScoreLabel.text = string.Empty;
                    curPosLabel.transform.localPosition = Vector3.zero;
                }
                // exceededPlayersPercent is a fraction: it is multiplied by 100 for the text and
                // also used for the marker position, where 0.5 gives -260 + 235 = -25.
                curPosLabel.text = string.Format("超过{0}%的玩家", info.exceededPlayersPercent * 100);
                // With a leader entry the marker follows the percentage; without one it sits at
                // the right end (260). curPrePortraitUrl is set before the download starts, so a
                // finished older download does not overwrite the newer portrait.
                if (info.leadList != null && info.leadList.Count > 0) {
                    GetPrePortrait(prePortrait, info.leadList[0].icon);
                    prePortraitGo.SetActive(true);
                    rankPos.localPosition = new Vector3(-260f + 470 * info.exceededPlayersPercent, 0);
                    curPrePortraitUrl = info.leadList[0].icon;
                    if (curGetPorCor != null) {
                        StopCoroutine(curGetPorCor);
                    }
                    curGetPorCor = StartCoroutine(GetPrePortrait(prePortrait, info.leadList[0].icon));
                } else {
                    rankPos.localPosition = new Vector3(260f, 0);
                    prePortraitGo.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the downloaded texture in userData, so later rankings reuse it without downloading
    /// again.
    /// </summary>
    IEnumerator SetWXIcon() {
        using (WWW www = new WWW(GameManager.Ins.AccountMgr.userData.icon)) {
            yield return www;
            GameManager.Ins.AccountMgr.userData.userPortrait = www.texture;
            userPortrait.mainTexture = www.texture;
        }
    }

    /// <summary>
    /// Applies the texture only if url is still the latest leader portrait requested, then clears
    /// the coroutine handle.
    /// </summary>
    IEnumerator GetPrePortrait(UITexture texture, string url) {
        WWW www = new WWW(url);
        yield return www;
        if (url.Equals(curPrePortraitUrl)) {
            texture.mainTexture = www.texture;
        }
        curGetPorCor = null;
    }

    private string getRankDanceId;
    private Coroutine getRankCor;
    void SetDifficulty(int diff) {
        difficulty.SetDifficulty(diff);
    }

    Coroutine previewCoroutine;
    bool isAvProVideo;
    bool isUnityVideoPlayer;
    /// <summary>
    /// videoTexture is shown only when the Unity player or the AVPro path is enabled.
    /// </summary>
    private void Awake() {
        isAvProVideo = GlobalGameConfig.Ins.UseAVProVideo;
        isUnityVideoPlayer = GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview;

        videoTexture.gameObject.SetActive(isUnityVideoPlayer || isAvProVideo);
    }

    /// <summary>
    /// Both branches show the mask first. For a valid URL, the later start notification for that
    /// same URL is what fades the mask away. On the non-Unity path the previous delayed start is
    /// cancelled and playback begins 0.5 seconds later, so only the last selection in a quick
    /// series plays.
    /// </summary>
    private void PlayPreview(string url) {
        if (string.IsNullOrEmpty(url)) {
            Debug.LogError("ItemDanceInfo__  PlayPreview__  the url is null  " + curConfig.Name);

            ShowVideoMask(true);
            curPreviewUrl = null;
            if (GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
                videoPlayer.Stop();
                videoPlayer.url = null;
            } else {
                if (previewCoroutine != null) {
                    StopCoroutine(previewCoroutine);
                    previewCoroutine = null;
                }
                GameManager.VideoMgr.StopPreview();
            }
        } else {
            curPreviewUrl = url;
            ShowVideoMask(true);
            if (GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
                videoPlayer.Stop();
                videoPlayer.url = url;
                videoPlayer.Play();
            } else {
                if (previewCoroutine!=null) {
                    StopCoroutine(previewCoroutine);                    
                }
                
                GameManager.VideoMgr.StopPreview();
                previewCoroutine = StartCoroutine(DelayPlayPreview(url));
                
            }
        }
    }

    /// <summary>
    /// Rechecks the URL after the wait, because a stop or a newer selection may have replaced it.
    /// </summary>
    private IEnumerator DelayPlayPreview(string url) {
        yield return new WaitForSeconds(0.5f);
        if (curPreviewUrl == url) {
            GameManager.VideoMgr.PlayPreview(url);
        }
    }

    /// <summary>
    /// Unlike StopPreview, this always shows the mask and never calls ClearDraw.
    /// </summary>
    public void PausePreview() {
        ShowVideoMask(true);
        curPreviewUrl = null;
        if(GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
            videoPlayer.Stop();
            videoPlayer.url = null;
        } else {
            if (previewCoroutine != null) {
                StopCoroutine(previewCoroutine);
                previewCoroutine = null;
            }
            GameManager.VideoMgr.StopPreview();
        }
    }

    /// <summary>
    /// Leaves the mask as it is. isClear only matters on the non-Unity path, where it also calls
    /// VideoMgr.ClearDraw.
    /// </summary>
    public void StopPreview(bool isClear = true) {
        curPreviewUrl = null;
        if (GlobalGameConfig.Ins.UseUnityVideoPlayerWhenPreview) {
            videoPlayer.Stop();
            videoPlayer.url = null;
        } else {
            if (previewCoroutine != null) {
                StopCoroutine(previewCoroutine);
                previewCoroutine = null;
            }
            GameManager.VideoMgr.StopPreview();

            if (isClear) {
                GameManager.VideoMgr.ClearDraw();
            }
        }
    }

    /// <summary>
    /// Any running fade is killed first, without completing, so a show cannot be undone by an older
    /// fade. Hiding always fades from opaque white to alpha 0 over 0.4 seconds, whatever the
    /// current colour.
    /// </summary>
    public void ShowVideoMask(bool show) {
        if (show) {
            if (maskTween != null) {
                maskTween.Kill(false);
            }
            videoMask.alpha = 1;
        } else {
            if (maskTween != null) {
                maskTween.Kill(false);
            }
            maskTween = DOTween.ToAlpha(()=> { return new Color(1, 1, 1, 1); }, (Color curColor)=> {
                videoMask.color = curColor;
            }, 0, 0.4f);
        }
    }
}
