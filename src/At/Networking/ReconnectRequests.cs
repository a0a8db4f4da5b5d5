/*
 * Defines the queue entries MyUnityWebRequest sends in order. A base entry holds a type code, a
 * URL, callbacks and a result holder, with one subclass per request kind, plus header pairs and
 * the list wrapper. Each subclass constructor sets its own type code and a fresh RequestData, and
 * SendServer relies on that code to pick the coroutine and the cast.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
namespace At.Networking
{
    //返回数据的实例化
    public class UnityWebRequestNew
    {
        public string url;//地址
        public string text;//内容
        public long responseCode;//返回值
        /// <summary>
        /// Set by the GET, JSON POST and player-info coroutines to the request they send, so
        /// InitHttp can dispose it; null until then.
        /// </summary>
        public UnityWebRequest Request;
    }

    public class Main_Reconnect
    {
        public int type;        //1是get  2是post  3是获取玩家信息  4是token的post
        public string url;
        public Action<UnityWebRequestNew> actionResult;
        /// <summary>
        /// Only GetPlayerInfo_Reconnect sets this, and only _GetPlayerInfo reads it.
        /// </summary>
        public Action<UnityWebRequestNew> actionResultError;
        /// <summary>
        /// Filled on a 200 reply and passed to the callbacks. Every constructor creates it, so it
        /// is never null on a queued entry.
        /// </summary>
        public UnityWebRequestNew RequestData;
    }
    //Post 登录 验证码检查
    public class Post_Reconnect : Main_Reconnect
    {
        public string bodyJsonString;
        public List<HandlerList> HandlerLists;
        public Post_Reconnect(string serverURL, string json, Action<UnityWebRequestNew> act, List<HandlerList> Handler)
        {
            type = 2;
            url = serverURL;
            bodyJsonString = json;
            actionResult = act;
            HandlerLists = Handler;
            RequestData = new UnityWebRequestNew();
        }
    }

    //GET  获取验证码
    public class Get_Reconnect : Main_Reconnect
    {
        public List<HandlerList> HandlerLists;
        public Get_Reconnect(string urls, Action<UnityWebRequestNew> act, List<HandlerList> Handler)
        {
            type = 1;
            url = urls;
            actionResult = act;
            HandlerLists = Handler;
            RequestData = new UnityWebRequestNew();
        }
    }

    //Get  得到玩家的信息
    public class GetPlayerInfo_Reconnect : Main_Reconnect
    {
        public List<HandlerList> HandlerLists;
        public GetPlayerInfo_Reconnect(string urls, Action<UnityWebRequestNew> act, List<HandlerList> Handler, Action<UnityWebRequestNew> actError)
        {
            type = 3;
            url = urls;
            actionResult = act;
            HandlerLists = Handler;
            actionResultError = actError;
            RequestData = new UnityWebRequestNew();
        }
    }


    //Token的Post 请求
    public class Post_GetTokenReconnect : Main_Reconnect
    {
        public Dictionary<string, string> bodyJsonString;
        public List<HandlerList> HandlerLists;
        public Post_GetTokenReconnect(string serverURL, Dictionary<string, string> json, Action<UnityWebRequestNew> act, List<HandlerList> Handler)
        {
            type = 4;
            url = serverURL;
            bodyJsonString = json;
            actionResult = act;
            HandlerLists = Handler;
            RequestData = new UnityWebRequestNew();
        }
    }


    /// <summary>
    /// Header name and value. value stays writable because the send coroutines overwrite it with
    /// the current token for the accesstoken and access-token keys.
    /// </summary>
    public class HandlerList
    {
        public string Key;
        public string value;
        public HandlerList(string K, string V)
        {
            Key = K;
            value = V;
        }
    }

    public class Reconnect_List
    {
        /// <summary>
        /// List order is send order, and the coroutines find their entry by its position.
        /// </summary>
        public List<Main_Reconnect> m_ListReconnect;
        public Reconnect_List()
        {
            m_ListReconnect = new List<Main_Reconnect>();
        }
    }
}
