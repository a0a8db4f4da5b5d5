/*
 * Drives a VIP payment menu. Init requests the pay list from the server, and the reply is stored
 * on the VIP manager and turned into one row per entry in a scroll view. The up and down buttons
 * move a selected index over those rows and scroll the panel to keep the selection in view.
 * SetInit2VData starts a native payment with a callback proxy, and the proxy writes the result
 * status into a static field that Update polls every frame. A nonzero status stops the payment,
 * and status -9 also swaps this page for the main menu, as the back and forward handlers do.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Networking;
using LitJson;
public class MenuPayHomePage : BaseUI
{
    public GameObject m_ScrollView;
    public GameObject m_ScrollViewNode;
    public List<GameObject> m_ListData;

    public UILabel m_2VMoney;
    /// <summary>
    /// Default address. SetInit2VData replaces it for the three listed server modes and keeps this
    /// value for any other mode.
    /// </summary>
    private string payUrl = GlobalGameConfig.HttpHeader + "://paydeb.paysite.example/qr_pay_code.html";
    /// <summary>
    /// Placeholder until SetInit2VData copies the selected entry's product number.
    /// </summary>
    private string productNo = "00";
    private string mchId = "10000000";
    private EllerixPayResultCallBack ellerixPayResultCallBack;
    /// <summary>
    /// Proxy for a Java callback interface. The native side calls onPayResult by name, so its name
    /// and parameter must match the Java method.
    /// </summary>
    private class EllerixPayResultCallBack : AndroidJavaProxy
    {
        public string DebugLog = "###";

        public string msg = "###";
        public EllerixPayResultCallBack() : base("com.vallanix.user.JXUnityPayHelper$PayResultCallback")
        {

        }

        /// <summary>
        /// Only the status drives behaviour, through the static Vipstatus that Update checks. The
        /// other fields only go into DebugLog for Update to print.
        /// </summary>
        void onPayResult(AndroidJavaObject payResult)
        {

            var amount = payResult.Get<string>("amount");
            MenuPayHomePage.Vipstatus = payResult.Get<int>("status");
            var appOrderNo = payResult.Get<string>("appOrderNo");
            var payOrderId = payResult.Get<string>("payOrderId");
            var thirdPayOrderNo = payResult.Get<string>("thirdPayOrderNo");
            var paySuccTime = payResult.Get<string>("paySuccTime");
            DebugLog = "进入支付回调amount : " + amount + "\nstatus : " + MenuPayHomePage.Vipstatus + "\nappOrderNo : " + appOrderNo + "\npayOrderId : " + payOrderId + "\npayOrderId : " + payOrderId + "\nthirdPayOrderNo : " + thirdPayOrderNo + "\npaySuccTime : " + paySuccTime;
        }
    }
    public void CreatePayList()
    {
        if (m_ListData == null)
        {
            m_ListData = new List<GameObject>();
        }
        // Resets the scroll position and clip offset so a rebuilt list starts at the top, matching
        // m_pageId 0.
        m_ScrollView.transform.localPosition = new Vector3(-378, 0, 0);
        m_ScrollView.GetComponent<UIPanel>().clipOffset = Vector2.zero;
        m_ListData.Clear();
        // The template is made active so its clones start active, then it is hidden again after
        // the loop.
        m_ScrollViewNode.SetActive(true);
        for (int i = 0; i < GameManager.VipMgr.m_RecvVipPayList.VipPayDatas.Count; i++)
        {
            GameObject _CreatGameObject = GameObject.Instantiate(m_ScrollViewNode);
            _CreatGameObject.transform.parent = m_ScrollView.transform;
            // Rows are 140 units apart, starting at y 200: row 0 sits at 200 and row 2 at -80.
            _CreatGameObject.transform.localPosition = new Vector3(0, 200 - (i * 140), 0);
            _CreatGameObject.transform.localScale = Vector3.one; ;
            m_ListData.Add(_CreatGameObject);
            _CreatGameObject.GetComponent<ItemVipPayInfo>().init(GameManager.VipMgr.m_RecvVipPayList.VipPayDatas[i], i);
        }
        m_ScrollViewNode.SetActive(false);
        for (int i = 0; i < m_ListData.Count; i++)
        {
            // Every row gets a reference to the same list.
            m_ListData[i].GetComponent<ItemVipPayInfo>().m_ListData = m_ListData;
        }
        // m_pageId must index a built row, so the pay list needs at least one entry here.
        m_ListData[m_pageId].GetComponent<ItemVipPayInfo>().SelectThis();
    }
    public int m_pageId;
    public override void Init()
    {
        m_pageId = 0;
        At.Networking.BuryingPointMgr.BuryingPointMenu("PayEvent", "UiPayEnter");
            // Order matters: the HTTP helper is set up, then the request is queued with
            // Recv_GetVipPayList as its reply handler, then it is sent.
            At.Networking.MyUnityWebRequest.Instance.InitHttp(string.Empty);
            DanceNetwork.Get_SendGetVipPayList(Recv_GetVipPayList);
            At.Networking.MyUnityWebRequest.Instance.SendServer();
        
        
    }

    public void Recv_GetVipPayList(Recv_VipPayList PayList)
    {
        // Kept on the manager because CreatePayList and SetInit2VData read the list from there.
        GameManager.VipMgr.m_RecvVipPayList = PayList;
        CreatePayList();
    }

    public override void NextPage()
    {
        GameManager.UIMgr.Close<MenuPayHomePage>(true);
        MenuMainPage _MenuMainPage = GameManager.UIMgr.Add<MenuMainPage>();
        Debug.Log("LibImiUnityUser.Instance.StopPay()");
        LibImiUnityUser.Instance.StopPay();
    }

    public override void PrePage()
    {
        GameManager.UIMgr.Close<MenuPayHomePage>(true);
        MenuMainPage _MenuMainPage = GameManager.UIMgr.Add<MenuMainPage>();
        // Differs from NextPage only by recording this cancel event.
        At.Networking.BuryingPointMgr.BuryingPointMenu("PayEvent", "UiPayCancel");
        Debug.Log("LibImiUnityUser.Instance.StopPay()");
        LibImiUnityUser.Instance.StopPay();
    }

    protected override void Ins_LeftBtnEvent(object sender, EventArgs e)
    {
        // Left gives only shake and failure-sound feedback, and right does nothing.
        CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.LeftRight, null);
        AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
    }
    protected override void Ins_RightBtnEvent(object sender, EventArgs e)
    {

    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (m_pageId > 0)
        {
            // Mirrors the down-scroll window. For m_pageId 5 the panel moves to y 280 before the
            // index becomes 4.
            if (m_pageId > 3 && m_pageId < m_ListData.Count - 1)
            {
                // At index 4 the offset stays 0, so moving up to 3 shows the top of the list.
                int _y = m_pageId > 4 ? (m_pageId - 3) * 140 : 0;
                m_ScrollView.transform.localPosition = new Vector3(-378, _y, 0);
                m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -_y);
            }
            m_pageId--;
        }
        else
        {
            // Already on the first row, so the index stays clamped and the user gets failure
            // feedback.
            m_pageId = 0;
            CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown, null);
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
        m_ListData[m_pageId].GetComponent<ItemVipPayInfo>().SelectThis();
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (m_pageId < m_ListData.Count - 1)
        {
            // Scrolls only in the middle of the list. With 8 rows, index 3 moves the panel to y
            // 280 with clip offset -280 before becoming 4. Indexes below 3, and from 6 up, leave
            // the panel where it is.
            if (m_pageId > 2 && m_pageId < m_ListData.Count - 2)
            {
                m_ScrollView.transform.localPosition = new Vector3(-378, (m_pageId - 1) * 140, 0);
                m_ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -140 * (m_pageId - 1));
            }
            m_pageId++;
        }
        else
        {
            // Already on the last row, so the index stays clamped and the user gets failure
            // feedback.
            m_pageId = m_ListData.Count - 1;
            CameraShake.StartShake(Camera.main.gameObject, CameraShake.ShakeStyle.UpDown, null);
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
        m_ListData[m_pageId].GetComponent<ItemVipPayInfo>().SelectThis();
    }
    public void SetInit2VData(int id,string Money)
    {
        m_2VMoney.text = Money;
        // id indexes the stored pay list, so it must lie within that list's range.
        productNo = GameManager.VipMgr.m_RecvVipPayList.VipPayDatas[id].productNo;
        switch (GameManager.Ins.ServerMode)
        {
            case ServerModeEnum.SERVER_TEST:
                payUrl = "http://tstpay.paysite.example/qr_pay_code.html";
                break;
            case ServerModeEnum.SERVER_ONLINE:
                payUrl = "https://api.paysite.example/qr_pay_code.html";
                break;
            case ServerModeEnum.SERVER_DEBUG:
                payUrl = "http://paydeb.paysite.example/qr_pay_code.html";
                break;
        }
        Debug.LogError(payUrl + "=====" + GameManager.Ins.PlatformData + "=====" + GameManager.Ins.AccountMgr.userData.id + "=====" + productNo + "=====" + mchId);
        // A new proxy is made for each payment, and Update reads only the newest one.
        ellerixPayResultCallBack = new EllerixPayResultCallBack();
        LibImiUnityUser.Instance.Pay(payUrl, GameManager.Ins.PlatformData, GameManager.Ins.AccountMgr.userData.id + string.Empty, productNo, mchId, ellerixPayResultCallBack);
    }
    /// <summary>
    /// Static so the proxy, which holds no page reference, can pass the status to Update. A value
    /// of 0 means no pending result.
    /// </summary>
    public static int Vipstatus = 0;
    public void Update()
    {
        if (ellerixPayResultCallBack != null)
        {
            if (ellerixPayResultCallBack.DebugLog != "###")
            {
                Debug.Log(ellerixPayResultCallBack.DebugLog);
            }
        }
        // Any nonzero status ends the payment session first. The switch then decides whether to
        // leave the page.
        if (Vipstatus != 0)
        {
            Debug.Log("LibImiUnityUser.Instance.StopPay()");
            LibImiUnityUser.Instance.StopPay();
            switch (Vipstatus)
            {
                case 3:

                    break;
                case -9:
                    GameManager.UIMgr.Close<MenuPayHomePage>(true);
                    MenuMainPage _MenuMainPage = GameManager.UIMgr.Add<MenuMainPage>();
                    // Cleared before returning so the result is not handled again.
                    Vipstatus = 0;
                    return;
                default:
                    break;
            }
            // Cleared so each result is handled only once.
            Vipstatus = 0;
        }
    }
}
