/*
 * Runs the app's HTTP traffic from one persistent component: callers queue GET, JSON POST, form
 * POST and player-info requests, and nothing is sent until SendServer starts the entry at
 * m_ListReconnectIndex. Each queued coroutine sends its request and stores any access token the
 * server returns in NetworkClass and PlayerPrefs. On a 200 reply it fills the entry's RequestData,
 * starts the next entry through SendServer, then hands the data to the caller's callback. Failed
 * queued requests open a quit-or-retry box through ReSend, and retry restarts the chain at index
 * 0. Tracking posts and log uploads skip the queue and report straight to their callbacks.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;

namespace At.Networking
{
    public class MyUnityWebRequest : MonoBehaviour
    {
        /// <summary>
        /// Ordered queue of pending and finished requests. Coroutines address entries by their
        /// position in it, so entries must not be removed or reordered while a request is in
        /// flight.
        /// </summary>
        private Reconnect_List m_Reconnect_List;
        private static MyUnityWebRequest instance;
        /// <summary>
        /// Index of the next entry SendServer will start. It runs one past the entry in flight and
        /// goes back to 0 when it reaches the list's count or when the user picks retry.
        /// </summary>
        public int m_ListReconnectIndex = 0;
        public string m_ReSendId;
        /// <summary>
        /// Filled in by callers before UpDataLogFiles, which serializes it with LitJson into the
        /// upload form's data field.
        /// </summary>
        public UpLogData m_UpLogData = new UpLogData();
        // Device and session headers of the AR tracking host (BuryingPointMgr.Post_ARBuryingPoint).
        public static string mMac { get { return string.IsNullOrEmpty(GameManager.Ins.DeviceId) ? SystemInfo.deviceUniqueIdentifier : GameManager.Ins.DeviceId; } }
        /// <summary>
        /// Never null: a missing token reads as an empty string.
        /// </summary>
        public static string token { get { return NetworkClass.token_access ?? string.Empty; } }
        public static string tenantId = "10001";

        /// <summary>
        /// Null until this component's Start has run, so code that runs earlier, such as other
        /// scripts' Awake, sees null here.
        /// </summary>
        public static MyUnityWebRequest Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Keeps the whole root object alive across scene loads so the queue and its running
        /// coroutines survive scene changes. The fresh list replaces any list InitHttp made before
        /// Start.
        /// </summary>
        public void Start()
        {
            instance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject.transform.root.gameObject);
            m_Reconnect_List = new Reconnect_List();
        }

        /// <summary>
        /// Resets the queue for a new batch: disposes every request an entry still holds, empties
        /// the list, sets the index back to 0 and records reSendId. Call it before queuing a batch
        /// so the next SendServer starts at the batch's first entry instead of re-running old ones.
        /// </summary>
        public void InitHttp(string reSendId)
        {
            if (m_Reconnect_List == null)
            {
                m_Reconnect_List = new Reconnect_List();
            }
            // Only entries that have been started hold a request; each of those is disposed
            // together with its download buffer before the list is cleared.
            for (int i = 0; i < m_Reconnect_List.m_ListReconnect.Count; i++)
            {
                if (m_Reconnect_List.m_ListReconnect[i].RequestData.Request != null)
                {
                    m_Reconnect_List.m_ListReconnect[i].RequestData.Request.downloadHandler.Dispose();
                    m_Reconnect_List.m_ListReconnect[i].RequestData.Request.Dispose();
                    m_Reconnect_List.m_ListReconnect[i].RequestData.Request = null;
                }
            }
            m_Reconnect_List.m_ListReconnect.Clear();
            m_ListReconnectIndex = 0;
            m_ReSendId = reSendId;
        }


        /// <summary>
        /// Starts at most one request: the entry at m_ListReconnectIndex, picked by its type code
        /// and cast to the matching subclass, then moves the index on. Each successful queued
        /// coroutine calls this again, so one outside call walks the queue in order. With three
        /// entries, the call starts entry 0 (index 1), its success starts entry 1 (index 2), that
        /// success starts entry 2 (index 3), and entry 2's success finds 3 equal to the count and
        /// only resets the index to 0.
        /// </summary>
        public void SendServer()
        {
            if (m_ListReconnectIndex < m_Reconnect_List.m_ListReconnect.Count)
            {
                // The type code must match the subclass or the cast throws InvalidCastException.
                // An unknown code starts nothing but still moves the index on.
                if (m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex].type == 1)
                {
                    Get_Reconnect item = (Get_Reconnect)m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex];
                    StartCoroutine(
                        _Get(item.url, m_ListReconnectIndex, item.HandlerLists)
                    );
                }
                else if (m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex].type == 2)
                {
                    Post_Reconnect item = (Post_Reconnect)m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex];
                    StartCoroutine(
                        _PostJson(item.url, item.bodyJsonString, m_ListReconnectIndex, item.HandlerLists)
                    );
                }
                else if (m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex].type == 3)
                {
                    GetPlayerInfo_Reconnect item = (GetPlayerInfo_Reconnect)m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex];
                    StartCoroutine(
                        _GetPlayerInfo(item.url, m_ListReconnectIndex, item.HandlerLists)
                    );
                }
                else if (m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex].type == 4)
                {
                    Post_GetTokenReconnect item = (Post_GetTokenReconnect)m_Reconnect_List.m_ListReconnect[m_ListReconnectIndex];
                    StartCoroutine(
                        _PostGetToken(item.url, item.bodyJsonString, m_ListReconnectIndex, item.HandlerLists)
                    );
                }
                // The coroutine received its own copy of the index as id, so moving the index here
                // does not change which entry that coroutine writes to.
                m_ListReconnectIndex++;
            }
            else
            {
                // Reached once every entry has been started. Nothing is sent, so entries queued
                // later need another SendServer call, and that call begins at entry 0.
                m_ListReconnectIndex = 0;
            }
        }

        public void Update()
        {
        }

        /// <summary>
        /// Called by the queued coroutines when a request fails; player-info requests use it only
        /// for HTTP errors. error is the response code as text, shown in brackets in both the log
        /// and the box. The first callback clears all UI, plays a click sound and quits the game;
        /// the second retries.
        /// </summary>
        public void ReSend(string error)
        {
            Debug.Log("网络出现问题" + error + "，无法发送请求，继续请求或者退出应用！");
            MenuPopupBox.OpenIt("网络出现问题[" + error + "]，无法发送请求，请点击重试或者退出应用！",
                11,
                delegate
                {
                    GameManager.UIMgr.ClearAll();
                    AudioTip.Open(
                        AudioTip.Audio_Click_Normal,
                        2.0f
                    );
                    // When GlobalGameConfig.Ins is null, only the UI clearing and the sound happen
                    // and the app keeps running.
                    if (GlobalGameConfig.Ins != null)
                    {
                        GlobalGameConfig.Ins.QuitGame();
                    }
                },
                delegate
                {
                    // Restarting at 0 re-sends every entry still in the list, including ones that
                    // already got a 200, so their callbacks can run again.
                    m_ListReconnectIndex = 0;
                    SendServer();
                },
                "退出",
                "重试",
                3400
            );
        }

        #region Get
        /// <summary>
        /// Only appends a type 1 entry; nothing is sent until SendServer reaches it. HandlerLists
        /// holds extra request headers and may be null.
        /// </summary>
        public void Get(string url, Action<UnityWebRequestNew> actionResult, List<HandlerList> HandlerLists = null)
        {
            Get_Reconnect item = new Get_Reconnect(url, actionResult, HandlerLists);
            m_Reconnect_List.m_ListReconnect.Add(item);
        }

        /// <summary>
        /// Sends the queued GET at index id and settles it. The request is stored on the entry
        /// before sending so InitHttp can dispose it if the batch is reset.
        /// </summary>
        IEnumerator _Get(string url, int id, List<HandlerList> HandlerLists)
        {
            UnityWebRequest request = new UnityWebRequest(url, "GET");
            m_Reconnect_List.m_ListReconnect[id].RequestData.Request = request;
            request.downloadHandler = new DownloadHandlerBuffer();
            // The device id is sent under both the device-sn and devicesn header spellings.
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            request.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            request.SetRequestHeader("devicesn", GameManager.Ins.DeviceId);
            // Measured in seconds; a request still running after 20 seconds is aborted with an
            // error.
            request.timeout = 20;
            if (HandlerLists != null)
            {
                for (int i = 0; i < HandlerLists.Count; i++)
                {
                    // Token headers are refilled from NetworkClass.token_access on every send,
                    // overwriting the value inside the caller's HandlerList objects. A retry
                    // therefore carries the latest token, not the one given at queue time.
                    if (HandlerLists[i].Key == "accesstoken")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    else if (HandlerLists[i].Key == "access-token")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    request.SetRequestHeader(HandlerLists[i].Key, HandlerLists[i].value);
                }
            }
            yield return request.SendWebRequest();
            if (request == null)
            {
                yield return null;
            }
            if (request.downloadHandler == null)
            {
                yield return null;
            }
            // A renewed token may come back under either header spelling. The first non-empty one
            // replaces NetworkClass.token_access and is saved under the PlayerPrefs key
            // tokenAccess so it survives a restart. This runs before the status check, so even a
            // failed reply can update the token.
            string newToken = request.GetResponseHeader("accesstoken");
            if (newToken != null && newToken != string.Empty)
            {
                NetworkClass.token_access = newToken;
                PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                PlayerPrefs.Save();
            }
            else
            {
                newToken = request.GetResponseHeader("access-token");
                if (newToken != null && newToken != string.Empty)
                {
                    NetworkClass.token_access = newToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
            }
            // Exactly one branch runs. Network errors, HTTP errors (status 400 and above) and
            // every other non-200 status open ReSend. Only 200 moves the chain on, so a 204 reply
            // lands in the last branch and still opens the box.
            if (request.isNetworkError)
            {
                Debug.LogError("url:" + url + " isNetworkError!");

                ReSend(string.Empty + request.responseCode);

                yield return request.error;
            }
            else if (request.isHttpError)
            {
                Debug.LogError("url:" + url + " isHttpError responseCode:" + request.responseCode + " body:" + request.downloadHandler.text);
                ReSend(string.Empty + request.responseCode);
            }
            else if (request.responseCode == 200)
            {
                // The reply is copied into the entry's RequestData, the same object handed to the
                // callback, so it stays readable after the request below is disposed.
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.text = request.downloadHandler.text;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.url = request.url;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.responseCode = request.responseCode;

                // The next entry is started before the callback runs, so it goes out even if the
                // callback throws. Entries the callback queues are appended and reached later in
                // the same chain, unless this entry was the last one.
                SendServer();

                m_Reconnect_List.
                    m_ListReconnect[id].
                    actionResult(
                        m_Reconnect_List.m_ListReconnect[id].RequestData
                    );
            }
            else
            {
                Debug.LogError("url:" + url + " responseCode:" + request.responseCode + " body:" + request.downloadHandler.text);
                ReSend(string.Empty + request.responseCode);
            }
            // Frees the native request and its buffer once the result has been copied out.
            request.downloadHandler.Dispose();
            request.Dispose();
        }
        #endregion

        #region Post

        /// <summary>
        /// Appends a type 2 entry holding the JSON body; like Get, it waits for SendServer.
        /// </summary>
        public void Post(string serverURL, string bodyJsonString, Action<UnityWebRequestNew> actionResult, List<HandlerList> HandlerLists = null)
        {
            Post_Reconnect item = new Post_Reconnect(serverURL, bodyJsonString, actionResult, HandlerLists);
            m_Reconnect_List.m_ListReconnect.Add(item);
        }

        /// <summary>
        /// Same flow as _Get, but with a body. The string is UTF-8 encoded into a raw upload
        /// handler, and a null body sends a POST with no upload handler.
        /// </summary>
        IEnumerator _PostJson(string url, string bodyJsonString, int id, List<HandlerList> HandlerLists = null)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST");
            m_Reconnect_List.m_ListReconnect[id].RequestData.Request = request;
            if (bodyJsonString != null)
            {
                byte[] bodyRaw = Encoding.UTF8.GetBytes(bodyJsonString);
                request.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
            }
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            request.SetRequestHeader("devicesn", GameManager.Ins.DeviceId);
            request.SetRequestHeader("device-sn", GameManager.Ins.DeviceId);
            request.timeout = 20;
            if (HandlerLists != null)
            {
                for (int i = 0; i < HandlerLists.Count; i++)
                {
                    if (HandlerLists[i].Key == "access-token")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    else if (HandlerLists[i].Key == "accesstoken")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    request.SetRequestHeader(HandlerLists[i].Key, HandlerLists[i].value);
                }
            }
            yield return request.SendWebRequest();
            if (request == null)
            {
                yield return null;
            }
            if (request.downloadHandler == null)
            {
                yield return null;
            }

            string newToken = request.GetResponseHeader("accesstoken");
            if (newToken != null && newToken != string.Empty)
            {
                NetworkClass.token_access = newToken;
                PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                PlayerPrefs.Save();
            }
            else
            {
                newToken = request.GetResponseHeader("access-token");
                if (newToken != null && newToken != string.Empty)
                {
                    NetworkClass.token_access = newToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
            }
            // These failure logs also include the request body after js:.
            if (request.isNetworkError)
            {
                Debug.LogError("url:" + url + " isNetworkError!  js:" + bodyJsonString);

                ReSend(string.Empty + request.responseCode);

                yield return request.error;
            }
            else if (request.isHttpError)
            {
                Debug.LogError("url:" + url + " isHttpError responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                ReSend(string.Empty + request.responseCode);
            }
            else if (request.responseCode == 200)
            {
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.text = request.downloadHandler.text;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.url = request.url;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.responseCode = request.responseCode;

                // As in _Get, the next entry starts before this callback runs.
                SendServer();

                m_Reconnect_List.
                    m_ListReconnect[id].
                    actionResult(
                        m_Reconnect_List.m_ListReconnect[id].RequestData
                    );
            }
            else
            {
                Debug.LogError("url:" + url + " responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                ReSend(string.Empty + request.responseCode);
            }
            request.downloadHandler.Dispose();
            request.Dispose();
        }

        /// <summary>
        /// Appends a type 4 entry whose dictionary body is sent as form fields.
        /// </summary>
        public void PostGetToken(string serverURL, Dictionary<string, string> bodyJsonString, Action<UnityWebRequestNew> actionResult, List<HandlerList> HandlerLists = null)
        {
            Post_GetTokenReconnect item = new Post_GetTokenReconnect(serverURL, bodyJsonString, actionResult, HandlerLists);
            m_Reconnect_List.m_ListReconnect.Add(item);
        }

        /// <summary>
        /// UnityWebRequest.Post with a dictionary form-encodes the fields into the body and
        /// attaches a download buffer, which the later downloadHandler reads depend on. Unlike the
        /// other queued sends, it adds no device, channel or caller headers.
        /// </summary>
        IEnumerator _PostGetToken(string url, Dictionary<string, string> bodyJsonString, int id, List<HandlerList> HandlerLists = null)
        {
            UnityWebRequest request = UnityWebRequest.Post(url, bodyJsonString);
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.timeout = 20;

            yield return request.SendWebRequest();

            // The token taken here is what later requests put into their accesstoken and
            // access-token headers.
            string newToken = request.GetResponseHeader("accesstoken");
            if (newToken != null && newToken != string.Empty)
            {
                NetworkClass.token_access = newToken;
                PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                PlayerPrefs.Save();
            }
            else
            {
                newToken = request.GetResponseHeader("access-token");
                if (newToken != null && newToken != string.Empty)
                {
                    NetworkClass.token_access = newToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
            }
            if (request.isNetworkError)
            {
                Debug.LogError("url:" + url + " isNetworkError! js:" + bodyJsonString);

                ReSend(string.Empty + request.responseCode);

                yield return request.error;
            }
            else if (request.isHttpError)
            {
                Debug.LogError("url:" + url + " isHttpError responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                ReSend(string.Empty + request.responseCode);
            }
            else if (request.responseCode == 200)
            {
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.text = request.downloadHandler.text;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.url = request.url;
                m_Reconnect_List.
                    m_ListReconnect[id].
                    RequestData.responseCode = request.responseCode;

                SendServer();

                m_Reconnect_List.
                    m_ListReconnect[id].
                    actionResult(
                        m_Reconnect_List.m_ListReconnect[id].RequestData
                    );
            }
            else
            {
                Debug.LogError("url:" + url + " responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                ReSend(string.Empty + request.responseCode);
            }
            request.downloadHandler.Dispose();
            request.Dispose();
        }

        #endregion

        #region GetPlayerInfo
        /// <summary>
        /// Appends a type 3 entry. actionResultError, if given, receives network failures and
        /// non-200 replies that are not HTTP errors.
        /// </summary>
        public void GetPlayerInfo(string url, Action<UnityWebRequestNew> actionResult, List<HandlerList> HandlerLists = null, Action<UnityWebRequestNew> actionResultError = null)
        {
            GetPlayerInfo_Reconnect item = new GetPlayerInfo_Reconnect(url, actionResult, HandlerLists, actionResultError);
            m_Reconnect_List.m_ListReconnect.Add(item);
        }

        /// <summary>
        /// A 200 here calls the callback without calling SendServer, so the chain stops after a
        /// player-info entry until SendServer is called again. Only HTTP errors reach ReSend.
        /// </summary>
        IEnumerator _GetPlayerInfo(string url, int id, List<HandlerList> HandlerLists)
        {
            UnityWebRequest request = new UnityWebRequest(url, "GET");
            m_Reconnect_List.m_ListReconnect[id].RequestData.Request = request;
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            request.timeout = 20;
            if (HandlerLists != null)
            {
                for (int i = 0; i < HandlerLists.Count; i++)
                {
                    if (HandlerLists[i].Key == "access-token")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    else if (HandlerLists[i].Key == "accesstoken")
                    {
                        HandlerLists[i].value = NetworkClass.token_access;
                    }
                    request.SetRequestHeader(HandlerLists[i].Key, HandlerLists[i].value);
                }
            }
            yield return request.SendWebRequest();
            if (request == null)
            {
                yield return null;
            }
            if (request.downloadHandler == null)
            {
                yield return null;
            }
            string newToken = request.GetResponseHeader("accesstoken");
            if (newToken != null && newToken != string.Empty)
            {
                NetworkClass.token_access = newToken;
                PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                PlayerPrefs.Save();
            }
            else
            {
                newToken = request.GetResponseHeader("access-token");
                if (newToken != null && newToken != string.Empty)
                {
                    NetworkClass.token_access = newToken;
                    PlayerPrefs.SetString("tokenAccess", NetworkClass.token_access);
                    PlayerPrefs.Save();
                }
            }
            // With no error callback set, a network failure is only logged: no box appears and the
            // queue stays stopped.
            if (request.isNetworkError)
            {
                Debug.LogError("url:" + url + " isNetworkError!");
                if (m_Reconnect_List.m_ListReconnect[id].actionResultError != null)
                {
                    m_Reconnect_List.m_ListReconnect[id].RequestData.text = request.downloadHandler.text;
                    m_Reconnect_List.m_ListReconnect[id].RequestData.url = request.url;
                    m_Reconnect_List.m_ListReconnect[id].RequestData.responseCode = request.responseCode;
                    m_Reconnect_List.m_ListReconnect[id].actionResultError(m_Reconnect_List.m_ListReconnect[id].RequestData);
                }

                yield return request.error;
            }
            else
            {
                if (request.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError responseCode:" + request.responseCode + " body:" + request.downloadHandler.text);
                    ReSend(string.Empty + request.responseCode);
                }
                else if (request.responseCode == 200)
                {
                    m_Reconnect_List.m_ListReconnect[id].RequestData.text = request.downloadHandler.text;
                    m_Reconnect_List.m_ListReconnect[id].RequestData.url = request.url;
                    m_Reconnect_List.m_ListReconnect[id].RequestData.responseCode = request.responseCode;
                    m_Reconnect_List.m_ListReconnect[id].actionResult(m_Reconnect_List.m_ListReconnect[id].RequestData);
                }
                else
                {
                    Debug.LogError("url:" + url + " responseCode:" + request.responseCode + " body:" + request.downloadHandler.text);
                    if (m_Reconnect_List.m_ListReconnect[id].actionResultError != null)
                    {
                        m_Reconnect_List.m_ListReconnect[id].RequestData.text = request.downloadHandler.text;
                        m_Reconnect_List.m_ListReconnect[id].RequestData.url = request.url;
                        m_Reconnect_List.m_ListReconnect[id].RequestData.responseCode = request.responseCode;
                        m_Reconnect_List.m_ListReconnect[id].actionResultError(m_Reconnect_List.m_ListReconnect[id].RequestData);
                    }
                }
                request.downloadHandler.Dispose();
                request.Dispose();
            }
        }

#pragma warning disable CS0168 // 声明了变量，但从未使用过
        /// <summary>
        /// Builds a multipart form, with the LitJson text of m_UpLogData in the field data and
        /// bytes as the file logFiles named logName. It posts the form to the log submit path under
        /// DanceNetwork.httpApi, outside the queue, so it starts at once and no failure opens
        /// ReSend.
        /// </summary>
        public void UpDataLogFiles(byte[] bytes, string logName, string playerID, Action<UnityWebRequest> actionResult)
        {
            string Json = JsonMapper.ToJson(m_UpLogData);
            Debug.Log(Json);
            Debug.Log(logName);
            Debug.Log(playerID);

            WWWForm form = new WWWForm();
            form.AddField("data", Json);
            form.AddBinaryData("logFiles", bytes, logName);

            Instance.UpDateFiles(DanceNetwork.httpApi + "burying/dance/log/submit", form, playerID, actionResult);
        }

        /// <summary>
        /// The coroutine runs on this component, so destroying the component stops the upload.
        /// </summary>
        public void UpDateFiles(string serverURL, WWWForm form, string playerID, Action<UnityWebRequest> actionResult)
        {
            StartCoroutine(
                UpDateFile(serverURL, form, playerID, actionResult)
            );
        }

        /// <summary>
        /// Sends playerID under both player-id and playerid. Once the request completes, the
        /// callback gets the raw request whatever the outcome, errors included; it is not disposed
        /// here, so the callback can still read downloadHandler.text.
        /// </summary>
        IEnumerator UpDateFile(string url, WWWForm form, string playerID, Action<UnityWebRequest> actionResult)
        {

            UnityWebRequest request = UnityWebRequest.Post(url, form);
            Debug.Log(request + "\n" + GameManager.Ins.PlatformData);
            request.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            request.SetRequestHeader("player-id", playerID);
            request.SetRequestHeader("playerid", playerID);

            yield return request.SendWebRequest();


            if (actionResult != null)
            {
                actionResult(request);
            }
        }
#pragma warning restore CS0168 // 声明了变量，但从未使用过
        #endregion
#pragma warning disable CS0168 // 声明了变量，但从未使用过
        #region Burying
        /// <summary>
        /// Runs a tracking post at once, outside the queue. The Post_Reconnect only bundles the
        /// arguments and is never added to the list. Failures are logged but reach no callback in
        /// this overload.
        /// </summary>
        public void PostBurying(string serverURL, string bodyJsonString, Action<UnityWebRequestNew> actionResult, List<HandlerList> HandlerLists = null)
        {
            Post_Reconnect item = new Post_Reconnect(serverURL, bodyJsonString, actionResult, HandlerLists);
            StartCoroutine(
                _PostJsonBurying(item.url, item.bodyJsonString, item.HandlerLists, item.actionResult)
            );
        }

        /// <summary>
        /// Same post to another host with its own headers. actionResultError gets failed replies;
        /// trustCert is false for hosts whose certificate is checked as usual.
        /// </summary>
        public void PostBurying(string serverURL, string bodyJsonString, Action<UnityWebRequestNew> actionResult, Action<UnityWebRequestNew> actionResultError, bool trustCert, List<HandlerList> HandlerLists)
        {
            StartCoroutine(_PostJsonBurying(serverURL, bodyJsonString, HandlerLists, actionResult, actionResultError));
        }

        /// <summary>
        /// Uses a ten-second timeout, sends headers exactly as given with no token refill, and
        /// never calls ReSend or SendServer. bodyJsonString must not be null because it is encoded
        /// unconditionally. On a network error the error callback's text is request.error; on an
        /// HTTP error or any other non-200 status it is the reply body. On a 200 the success
        /// callback gets a new UnityWebRequestNew holding the URL, code and body.
        /// </summary>
        IEnumerator _PostJsonBurying(string url, string bodyJsonString, List<HandlerList> HandlerLists = null, Action<UnityWebRequestNew> actionResult = null, Action<UnityWebRequestNew> actionResultError = null)
        {
            UnityWebRequest request = new UnityWebRequest(url, "POST");
            byte[] bodyRaw = Encoding.UTF8.GetBytes(bodyJsonString);
            request.uploadHandler = (UploadHandler)new UploadHandlerRaw(bodyRaw);
            request.downloadHandler = new DownloadHandlerBuffer();
            request.SetRequestHeader("Content-Type", "application/json");
            request.SetRequestHeader("appChannel", GameManager.Ins.PlatformData);
            request.timeout = 10;
            if (HandlerLists != null)
            {
                for (int i = 0; i < HandlerLists.Count; i++)
                {
                    request.SetRequestHeader(HandlerLists[i].Key, HandlerLists[i].value);
                }
            }
            yield return request.SendWebRequest();

            string newToken = request.GetResponseHeader("access-token");
            if (request.isNetworkError)
            {
                Debug.LogError("url:" + url + " isNetworkError! js:" + bodyJsonString);
                actionResultError?.Invoke(new UnityWebRequestNew { url = request.url, responseCode = request.responseCode, text = request.error });
                yield return request.error;
            }
            else
            {
                UnityWebRequestNew requestNew = new UnityWebRequestNew();
                if (request.isHttpError)
                {
                    Debug.LogError("url:" + url + " isHttpError responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                    actionResultError?.Invoke(new UnityWebRequestNew { url = request.url, responseCode = request.responseCode, text = request.downloadHandler.text });
                }
                else if (request.responseCode == 200)
                {
                    requestNew.url = request.url;
                    requestNew.responseCode = request.responseCode;
                    requestNew.text = request.downloadHandler.text;
                    if (actionResult != null)
                    {
                        actionResult(requestNew);
                    }
                }
                else
                {
                    Debug.LogError("url:" + url + " responseCode:" + request.responseCode + " body:" + request.downloadHandler.text + " js:" + bodyJsonString);
                    actionResultError?.Invoke(new UnityWebRequestNew { url = request.url, responseCode = request.responseCode, text = request.downloadHandler.text });
                }
            }
            request.downloadHandler.Dispose();
            request.Dispose();
        }
        #endregion
#pragma warning restore CS0168 // 声明了变量，但从未使用过

        /// <summary>
        /// DebugLog and DebugLogError discard their argument.
        /// </summary>
        public void DebugLog(object Log)
        {
        }

        public void DebugLogError(object Log)
        {
        }
    }
    /// <summary>
    /// LitJson serializes these fields by name, so the field names become the JSON keys the log
    /// endpoint receives.
    /// </summary>
    public class UpLogData
    {
        public string appChannel;
        public string appVersion;
        public string deviceId;
        public string logType;
        public string osVersion;
        public string remark;
    }
}
