/*
 * Sample of the Java-side user SDK: on Start it sends a pay request through LibImiUnityUser and
 * passes a Java proxy that logs the pay result fields. It also defines a login proxy whose message
 * OnGUI draws in large red text whenever that proxy exists. Pressing Escape quits the application.
 */
using UnityEngine;

public class EllerixUnityUserExample : MonoBehaviour {

    private bool startStatistic = false;


    EllerixLoginInfoCallBack ellerixLoginInfoCallBack;

    /// <summary>
    /// AndroidJavaProxy forwards calls from the Java interface named in the base constructor by
    /// method name, so onLoginSuccess and onLoginFalied must keep exactly those names even though
    /// they are private here.
    /// </summary>
    private class EllerixLoginInfoCallBack : AndroidJavaProxy
    {
        public string msg = "###";
        public EllerixLoginInfoCallBack() : base("com.vallanix.user.JXUnityUserLoginHelper$LoginResultCallback") { }

        private void onLoginSuccess(string accessToken, string refreshToken)
        {
            // The access token and refresh token go on two separate lines, and OnGUI displays that
            // two-line text.
            this.msg = accessToken + "\n" + refreshToken;
            Debug.Log("accessToken : " + accessToken);
            Debug.Log("refreshToken : " + refreshToken);
        }

        private void onLoginFalied(string error)
        {
            Debug.Log("on login error " + error);
        }
    }


    EllerixPayResultCallBack ellerixPayResultCallBack;
    private class EllerixPayResultCallBack : AndroidJavaProxy
    {
        public string msg = "###";
        public EllerixPayResultCallBack() : base("com.vallanix.user.JXUnityPayHelper$PayResultCallback") { }

        /// <summary>
        /// payResult is a live Java object, and each Get reads a Java field by name with the type
        /// given; only status is read as an int.
        /// </summary>
        private void onPayResult(AndroidJavaObject payResult)
        {
            Debug.Log("amount : " + payResult.Get<string>("amount"));
            Debug.Log("status : " + payResult.Get<int>("status"));
            Debug.Log("appOrderNo : " + payResult.Get<string>("appOrderNo"));
            Debug.Log("payOrderId : " + payResult.Get<string>("payOrderId"));
            Debug.Log("thirdPayOrderNo : " + payResult.Get<string>("thirdPayOrderNo"));
            Debug.Log("paySuccTime : " + payResult.Get<string>("paySuccTime"));
        }
    }

    private void OnGUI()
    {
        if (ellerixLoginInfoCallBack != null)
        {
            // The label fills a 960x540 area anchored at the top-left corner and uses the red,
            // size-30 style set up in Start.
            GUI.Label(new Rect(0, 0, 960, 540), ellerixLoginInfoCallBack.msg,style);
        }
    }

    GUIStyle style = new GUIStyle();
    private string loginUrl = "http://203.0.113.10:7001/qr_login_mp.html";
    private string channelID = "xbw";
    private string clientId = "YOUR_CLIENT_ID";
    private string clientSecret = "YOUR_CLIENT_SECRET";
    private string payUrl = "http://pay.example/qr_pay_code.html";
    private string playerId = "1000165";
    private string productNo = "00";
    private string mchId = "YOUR_MCH_ID";
    // Use this for initialization
    void Start () {
        style.normal.textColor = Color.red;
        style.fontSize = 30;

        // The proxy is kept in a field so the object stays referenced after Start returns while
        // the pay request is still pending.
        ellerixPayResultCallBack = new EllerixPayResultCallBack();
        LibImiUnityUser.Instance.Pay(payUrl, channelID, playerId, productNo, mchId, ellerixPayResultCallBack);
    }

    // Update is called once per frame
    void Update () {
        // GetKey stays true on every frame the key is held, so Application.Quit is requested
        // repeatedly until the app closes.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (startStatistic)
        {
        }  
    }   
}
