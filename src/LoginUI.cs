using System;
using System.Collections;
using System.Collections.Generic;
using At.Networking;
using LitJson;
using UnityEngine;
using static LibImiUnityUser;

/// <summary>
/// The account login of the first scene. A stored login (the tokens MenuLoginPage saved) is
/// refreshed and used at once; without one the QR login page opens. Once the tokens are known,
/// the player's data is fetched into GameManager.Ins.AccountMgr and the game goes on to the menu
/// scene through MenuFirstScene.GoNext.
/// </summary>
public class LoginUI
{
    // Paths on DanceNetwork.httpApi; replies are {code, msg, data}.
    // Token refresh: form POST with refreshToken; data {accessToken, refreshToken}.
    private const string RefreshTokenPath = "oauth/wx/refreshToken";
    // Player data of the token's account: GET with the access-token header; data is a GameUserData.
    private const string PlayerInfoPath = "imiuser/player/getPlayerInfo";

    private const string KeyTokenAccess = "tokenAccess";
    private const string KeyTokenRefresh = "tokenRefresh";

    private static LoginUI ins;

    public static LoginUI Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new LoginUI();
            }
            return ins;
        }
    }

    /// <summary>
    /// True once the account's player data has been received.
    /// </summary>
    public bool IsLogined { get; private set; }

    /// <summary>
    /// How the running login was asked for (MenuLoginPage's Back popup depends on it).
    /// </summary>
    public RequestLoginType CurLoginType { get; private set; }

    public void LoginGame(RequestLoginType type)
    {
        CurLoginType = type;
        string access = PlayerPrefs.GetString(KeyTokenAccess, string.Empty);
        string refresh = PlayerPrefs.GetString(KeyTokenRefresh, string.Empty);
        if (!string.IsNullOrEmpty(access) && !string.IsNullOrEmpty(refresh))
        {
            NetworkClass.token_access = access;
            NetworkClass.token_refresh = refresh;
            RefreshToken();
        }
        else
        {
            OpenLoginPage();
        }
    }

    /// <summary>
    /// Forgets the stored account and opens the QR login page for another one.
    /// </summary>
    public void ChangeAccount()
    {
        ClearAccount();
        if (LibImiUnityUser.Instance != null)
        {
            LibImiUnityUser.Instance.Logout();
        }
        LoginGame(RequestLoginType.Normal);
    }

    /// <summary>
    /// Result of the QR login page: on success the tokens are stored and the player data fetched.
    /// </summary>
    public void OnLoginEvent(ImiLoginInfo info)
    {
        if (info == null || !info.loginSuccess)
        {
            Debug.LogWarning("LoginUI: login failed: " + (info == null ? "no result" : info.msg));
            IsLogined = false;
            return;
        }
        StoreTokens(info.accessToken, info.refreshToken);
        RequestPlayerInfo();
    }

    private void OpenLoginPage()
    {
        GameManager.UIMgr.Add<MenuLoginPage>();
    }

    private void StoreTokens(string access, string refresh)
    {
        NetworkClass.token_access = access;
        NetworkClass.token_refresh = refresh;
        PlayerPrefs.SetString(KeyTokenAccess, access);
        PlayerPrefs.SetString(KeyTokenRefresh, refresh);
        PlayerPrefs.Save();
    }

    private void ClearAccount()
    {
        IsLogined = false;
        NetworkClass.token_access = string.Empty;
        NetworkClass.token_refresh = string.Empty;
        PlayerPrefs.DeleteKey(KeyTokenAccess);
        PlayerPrefs.DeleteKey(KeyTokenRefresh);
        PlayerPrefs.DeleteKey("playerName");
        PlayerPrefs.DeleteKey("PlayerIdKey");
        PlayerPrefs.Save();
        GameManager.Ins.AccountMgr.Init();
    }

    private static MyUnityWebRequest Requests()
    {
        MyUnityWebRequest req = MyUnityWebRequest.Instance;
        if (req == null)
        {
            Debug.LogError("LoginUI: no MyUnityWebRequest in the scene");
        }
        return req;
    }

    private void RefreshToken()
    {
        MyUnityWebRequest req = Requests();
        if (req == null)
        {
            return;
        }
        Dictionary<string, string> form = new Dictionary<string, string>
        {
            { "refreshToken", NetworkClass.token_refresh },
        };
        req.InitHttp("Login");
        req.PostGetToken(DanceNetwork.httpApi + RefreshTokenPath, form, OnRefreshToken);
        req.SendServer();
    }

    private void OnRefreshToken(UnityWebRequestNew wr)
    {
        JsonData data = ReplyData(wr);
        if (data != null && Has(data, "accessToken") && Has(data, "refreshToken"))
        {
            StoreTokens(data["accessToken"].ToString(), data["refreshToken"].ToString());
            RequestPlayerInfo();
        }
        else
        {
            // The stored login is no longer valid: log in again with the QR code.
            Debug.LogWarning("LoginUI: stored login refused, QR login needed");
            ClearAccount();
            OpenLoginPage();
        }
    }

    private void RequestPlayerInfo()
    {
        MyUnityWebRequest req = Requests();
        if (req == null)
        {
            return;
        }
        List<HandlerList> headers = new List<HandlerList>
        {
            new HandlerList("access-token", NetworkClass.token_access),
        };
        req.InitHttp("Login");
        req.GetPlayerInfo(DanceNetwork.httpApi + PlayerInfoPath, OnPlayerInfo, headers, OnPlayerInfoError);
        req.SendServer();
    }

    private void OnPlayerInfo(UnityWebRequestNew wr)
    {
        JsonData data = ReplyData(wr);
        GameUserData user = null;
        if (data != null && data.IsObject)
        {
            try
            {
                user = JsonMapper.ToObject<GameUserData>(data.ToJson());
            }
            catch (Exception e)
            {
                Debug.LogError("LoginUI: bad player data: " + e.Message);
            }
        }
        if (user == null)
        {
            Debug.LogWarning("LoginUI: no player data for the token, QR login needed");
            ClearAccount();
            OpenLoginPage();
            return;
        }

        GameManager.Ins.AccountMgr.Set(user);
        PlayerPrefs.SetInt("PlayerIdKey", user.id);
        PlayerPrefs.SetString("playerName", string.IsNullOrEmpty(user.playerName) ? (user.nickName ?? string.Empty) : user.playerName);
        PlayerPrefs.SetInt("LastLoginModeKey", (int)LoginMode.WeiXin);
        PlayerPrefs.Save();
        IsLogined = true;

        MenuLoginPage loginPage = GameManager.UIMgr.Get<MenuLoginPage>();
        if (loginPage != null)
        {
            loginPage.ClosePage();
        }
        MenuFirstScene first = GameManager.UIMgr.Get<MenuFirstScene>();
        if (first != null)
        {
            first.GoNext();
        }
        else
        {
            Debug.LogWarning("LoginUI: logged in, but MenuFirstScene is not open to go on");
        }
    }

    private void OnPlayerInfoError(UnityWebRequestNew wr)
    {
        // No answer (network down): the retry-or-quit popup sends the request again.
        Debug.LogError("LoginUI: player data request failed: " + (wr == null ? "" : wr.responseCode + " " + wr.text));
        MyUnityWebRequest req = Requests();
        if (req != null)
        {
            req.ReSend(wr == null ? string.Empty : string.Empty + wr.responseCode);
        }
    }

    // The "data" of a successful {code, msg, data} reply, or null.
    private static JsonData ReplyData(UnityWebRequestNew wr)
    {
        if (wr == null || string.IsNullOrEmpty(wr.text))
        {
            return null;
        }
        try
        {
            JsonData reply = JsonMapper.ToObject(wr.text);
            if (!reply.IsObject || !Has(reply, "data") || reply["data"] == null)
            {
                return null;
            }
            if (Has(reply, "code") && reply["code"] != null)
            {
                string code = reply["code"].ToString();
                if (code != "0" && code != "200")
                {
                    return null;
                }
            }
            return reply["data"];
        }
        catch (Exception e)
        {
            Debug.LogError("LoginUI: bad reply: " + e.Message);
            return null;
        }
    }

    private static bool Has(JsonData json, string key)
    {
        return json.IsObject && ((IDictionary)json).Contains(key);
    }
}
