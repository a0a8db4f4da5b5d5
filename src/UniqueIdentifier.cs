using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One device per account: on entering the menu this box's unique identifier is registered as the
/// account's device, and the server is asked now and then which device the account is on. When
/// another device has taken the account over, a box says so and the game quits; the box waits
/// until popups are allowed (CanPopupBox: false while loading, true on the main page).
/// Guests have no account and are not checked.
/// </summary>
public class UniqueIdentifier : MonoBehaviour
{
    // Paths on DanceNetwork.httpApi; replies are {code, msg, data}.
    // Registers the device: form POST deviceId.
    private const string SetDevicePath = "imiuser/player/setUniqueDevice";
    // The account's registered device: data is the deviceId string.
    private const string GetDevicePath = "imiuser/player/getUniqueDevice";
    private const float CheckInterval = 60f;

    public static bool CanPopupBox;

    private static UniqueIdentifier ins;

    private string deviceId;
    private bool otherDevice;
    private bool boxShown;

    public static bool IsInstance
    {
        get { return ins != null; }
    }

    public static UniqueIdentifier Ins
    {
        get
        {
            if (ins == null)
            {
                GameObject go = new GameObject("UniqueIdentifier");
                DontDestroyOnLoad(go);
                ins = go.AddComponent<UniqueIdentifier>();
            }
            return ins;
        }
    }

    /// <summary>
    /// Registers this device for the logged-in account and starts checking it.
    /// </summary>
    public void SetDeviceUnique()
    {
        if (GameManager.Ins.CurLoginMode == LoginMode.Guest || !GameManager.Ins.AccountMgr.hasUser)
        {
            return;
        }
        deviceId = SystemInfo.deviceUniqueIdentifier;
        StopAllCoroutines();
        StartCoroutine(RegisterAndCheck());
    }

    private IEnumerator RegisterAndCheck()
    {
        WWWForm form = new WWWForm();
        form.AddField("deviceId", deviceId);
        using (UnityWebRequest request = UnityWebRequest.Post(DanceNetwork.httpApi + SetDevicePath, form))
        {
            SetHeaders(request);
            yield return request.SendWebRequest();
            if (request.isHttpError || request.isNetworkError)
            {
                Debug.LogWarning("UniqueIdentifier: device not registered: " + request.responseCode);
                yield break;
            }
        }

        while (!otherDevice)
        {
            yield return new WaitForSecondsRealtime(CheckInterval);
            using (UnityWebRequest request = UnityWebRequest.Get(DanceNetwork.httpApi + GetDevicePath))
            {
                SetHeaders(request);
                yield return request.SendWebRequest();
                if (request.isHttpError || request.isNetworkError)
                {
                    continue;
                }
                string current = ReadDeviceId(request.downloadHandler.text);
                if (!string.IsNullOrEmpty(current) && current != deviceId)
                {
                    otherDevice = true;
                }
            }
        }
    }

    private void Update()
    {
        if (otherDevice && !boxShown && CanPopupBox)
        {
            boxShown = true;
            MenuPopupBox.OpenItWithoutBack("您的账号已在其他设备登录，应用即将退出", 10, () =>
            {
                GlobalGameConfig.Ins.QuitGame();
            }, "确定", 3400);
        }
    }

    private static void SetHeaders(UnityWebRequest request)
    {
        request.SetRequestHeader("access-token", NetworkClass.token_access);
        request.SetRequestHeader("refresh-token", NetworkClass.token_refresh);
    }

    private static string ReadDeviceId(string text)
    {
        try
        {
            JsonData reply = JsonMapper.ToObject(text);
            if (reply.IsObject && ((IDictionary)reply).Contains("data") && reply["data"] != null)
            {
                return reply["data"].ToString();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("UniqueIdentifier: bad reply: " + e.Message);
        }
        return null;
    }
}
