/*
 * Runs a QR-code login. Init raises awakeLayer to 10, remembering the previous value, scales the
 * panel in, and starts GetLoginQr. That coroutine requests a QR image URL under a fresh loginId,
 * downloads and shows the image, then waits on GetToken, which fills token and refresh from one
 * request for that loginId. When both values are present, they are stored in PlayerPrefs, success
 * is reported to LoginUI and the layer is restored; otherwise a failure is reported. ClosePage
 * stops both coroutines and restores the layer.
 */
using System;
using System.Collections;
using DG.Tweening;
using static LibImiUnityUser;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

public class MenuLoginPage : BaseUI
{
    [SerializeField] private Transform root;
    [SerializeField] private UITexture loginQrTexture;
    [SerializeField] private GameObject waitGo;
    [SerializeField] private GameObject loginGo;
    [SerializeField] private UILabel tagLabel;

    private const string clientSecret = "YOUR_CLIENT_SECRET";
    /// <summary>
    /// Holds the awakeLayer value from before this page opened; it is restored by ClosePage and
    /// after a successful login.
    /// </summary>
    private int preLayer;
    private Coroutine getLoginQrCor;
    private Coroutine getTokenCor;
    private bool isGetToken;
    /// <summary>
    /// token and refresh are written only by GetToken and read by GetLoginQr after it finishes;
    /// both stay null when the request fails or the code is not 1.
    /// </summary>
    private string token;
    private string refresh;

    public override void Init()
    {
        layer = 10;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        root.DOScale(Vector3.one, 0.4f).Play();
        getLoginQrCor = StartCoroutine(GetLoginQr());
    }

    private void ShowLoginState(bool state)
    {
        waitGo.SetActive(!state);
        loginGo.SetActive(state);
        tagLabel.text = state ? "已关注" : "未关注";
    }

    private IEnumerator GetLoginQr()
    {
        ShowLoginState(false);

        // The "N" format gives 32 hex digits without hyphens; the same id ties the QR request to
        // the token lookup.
        string loginId = Guid.NewGuid().ToString("N");
        string url = $"{DanceNetwork.PublicHttp}oauth/wxMp/getMxQrImg?deviceId={GameManager.Ins.DeviceId}&clientId=YOUR_CLIENT_ID&clientSecret={clientSecret}&appChannel={GlobalGameConfig.Ins.PlatformMode}&loginId={loginId}";
        string texUrl = null;

        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            webRequest.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            webRequest.SetRequestHeader("Accept", "application/json");
            yield return webRequest.SendWebRequest();
            Debug.Log($"Login_New get qr stateCode:{webRequest.responseCode}  text:{webRequest.downloadHandler.text}");
            if (!(webRequest.isHttpError || webRequest.isNetworkError))
            {
                string data = webRequest.downloadHandler.text;
                JsonData jsonData = JsonMapper.ToObject(data);
                // The "data" field holds the QR image URL; if it is missing, texUrl stays null and
                // only the final error is logged.
                if (jsonData["data"] != null)
                {
                    texUrl = jsonData["data"].ToString();
                }
            }
            else
            {
                Debug.LogError("Login_New Fail :" + webRequest.responseCode);
            }
        }


        if (texUrl != null)
        {
            Debug.Log($"Login_New 01_:" + texUrl);

            using (UnityWebRequest webRequestTex = UnityWebRequest.Get(texUrl))
            {
                webRequestTex.downloadHandler = new DownloadHandlerBuffer();
                yield return webRequestTex.SendWebRequest();

                // LoadImage resizes the texture to the decoded image, so 512×512 is only a
                // starting size.
                Texture2D tex2D = new Texture2D(512, 512);
                tex2D.LoadImage(webRequestTex.downloadHandler.data);
                tex2D.Apply();
                loginQrTexture.mainTexture = tex2D;
            }

            string getState = DanceNetwork.PublicHttp + "oauth/wx/getTokenByLoginId?deviceId=" + GameManager.Ins.DeviceId + "&loginId=" + loginId + "&appChannel=" + GlobalGameConfig.Ins.PlatformMode;
            Debug.Log($"Login_New 02_" + getState);

            // Yielding the Coroutine returned by StartCoroutine suspends this coroutine until
            // GetToken ends; the handle is also kept so ClosePage can stop it.
            yield return (getTokenCor = StartCoroutine(GetToken(getState)));
            if (token != null && refresh != null)
            {
                Debug.Log("Login_GetToken suc");
                ImiLoginInfo info = new ImiLoginInfo(true, "GetToken finish");
                info.accessToken = token;
                info.refreshToken = refresh;

                PlayerPrefs.SetString("tokenAccess", token);
                PlayerPrefs.SetString("tokenRefresh", refresh);
                PlayerPrefs.Save();

                LoginUI.Ins.OnLoginEvent(info);
                // The layer is restored only on success; after a failure it stays at this page's
                // layer.
                GameManager.UIMgr.awakeLayer = preLayer;
            }
            else
            {
                Debug.Log($"Login_GetToken fail token:{token != null} refresh:{refresh != null}");
                ImiLoginInfo info = new ImiLoginInfo(false, "GetToken finish");
                LoginUI.Ins.OnLoginEvent(info);
            }
        }
        else
        {
            Debug.LogError("Login_New get texUrl failed");
        }
    }

    private IEnumerator GetToken(string url)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            webRequest.downloadHandler = new DownloadHandlerBuffer();
            yield return webRequest.SendWebRequest();
            Debug.Log($"Login_New 03:{webRequest.responseCode}");
            if (!(webRequest.isHttpError || webRequest.isNetworkError))
            {
                string data = webRequest.downloadHandler.text;
                JsonData jsonData = JsonMapper.ToObject(data);
                if (jsonData["result"] != null)
                {
                    JsonData res = jsonData["result"];
                    // Only a result whose code is 1 sets the tokens; any other code leaves them as
                    // they were.
                    if (res["code"] !=null && (int)res["code"] == 1)
                    {
                        token = res["accessToken"].ToString();
                        refresh = res["refreshToken"].ToString();
                    }
                }
            }
            else
            {
                Debug.LogError($"Login_GetToken Fail:{url}");
            }
        }
    }

    public void ClosePage()
    {
        // GetToken runs as a coroutine of its own, so stopping GetLoginQr alone would leave it
        // running.
        if (getTokenCor != null)
        {
            StopCoroutine(getTokenCor);
        }

        if (getLoginQrCor != null)
        {
            StopCoroutine(getLoginQrCor);
        }

        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuLoginPage>();
    }

    public override void PrePage()
    {
        base.PrePage();
        // Both branches quit on the first button; OpenItBackClose is used unless the login type is
        // Entrance.
        if (LoginUI.Ins.CurLoginType != RequestLoginType.Entrance)
        {
            MenuPopupBox.OpenItBackClose("进入应用需要扫描二维码登录哦~", 11, () =>
            {
                // On Android the game's own QuitGame is used; on other platforms Application.Quit
                // is called.
                if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
                {
                    GlobalGameConfig.Ins.QuitGame();
                }
                else
                {
                    Application.Quit();
                }
            }, null, "退出", "登录");
        }
        else
        {
            MenuPopupBox.OpenIt("进入应用需要扫描二维码登录哦~", 11, () =>
            {
                if (Application.platform == RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
                {
                    GlobalGameConfig.Ins.QuitGame();
                }
                else
                {
                    Application.Quit();
                }
            }, null, "退出", "登录");
        }
    }

    public override void NextPage()
    {

    }
}
