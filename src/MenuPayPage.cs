using System;
using System.Collections;
using System.Collections.Generic;
using My_Umeng;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Membership pay page: the player's membership state, one ItemCommodity row per product (Up and
/// Down move, Confirm orders the selected one) and the order's QR code to scan with a phone. While
/// the QR code is shown the membership is asked again every few seconds; the page only reports what
/// the server says. Back closes the page and runs the back action.
/// </summary>
public class MenuPayPage : BaseUI
{
    [SerializeField]
    private UIGrid commodityGrid;
    [SerializeField]
    private UITexture qrTexture;
    [SerializeField]
    private UILabel qrTipLabel;
    [SerializeField]
    private UILabel priceLabel;
    [SerializeField]
    private UITexture userPortrait;
    [SerializeField]
    private UILabel nickNameLabel;
    [SerializeField]
    private UILabel vipStateLabel;

    private const float PayCheckInterval = 5f;

    private List<ItemCommodity> commodityList = new List<ItemCommodity>();
    private List<Recv_VipPayData> payDatas = new List<Recv_VipPayData>();
    private int curSelectIndex;
    private int preLayer;
    private Action backAction;
    private Coroutine payCheckCor;
    // Bumped on each order and selection change, so a late QR code of an old order is not shown.
    private int qrSerial;

    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        MyUmeng.Instance.StartPagePoint("支付页面", GetType().ToString());

        qrTexture.mainTexture = null;
        qrTipLabel.text = string.Empty;
        priceLabel.text = string.Empty;
        InitUserInfo();

        // The list fetched with the account is shown at once and replaced by a fresh one.
        if (GameManager.VipMgr.m_RecvVipPayList != null)
        {
            CreateCommodityList(GameManager.VipMgr.m_RecvVipPayList);
        }
        WebRequest.Ins.Get_CommodityList(RecvCommodityList, null);
    }

    public override void Close()
    {
        PayManager.Ins.CancelOrder();
        base.Close();
    }

    /// <summary>
    /// Runs after the page is closed with Back (null: only this page closes).
    /// </summary>
    public void SetBackAction(Action action)
    {
        backAction = action;
    }

    /// <summary>
    /// Shows the account's nickname, portrait and membership; coupons are offered to players who
    /// are not members only.
    /// </summary>
    public void InitUserInfo()
    {
        GameUserData userData = GameManager.Ins.AccountMgr.userData;
        if (userData == null)
        {
            return;
        }
        nickNameLabel.text = userData.nickName;
        if (userData.vipType == VipType.Level_1)
        {
            vipStateLabel.text = string.IsNullOrEmpty(userData.VipendTime) ? "会员" : "会员有效期至：" + userData.VipendTime;
        }
        else
        {
            vipStateLabel.text = userData.hadBeenVip ? "会员已过期" : "您还不是会员";
        }

        if (userData.userPortrait != null)
        {
            userPortrait.mainTexture = userData.userPortrait;
        }
        else if (!string.IsNullOrEmpty(userData.icon))
        {
            StartCoroutine(LoadPortrait(userData.icon));
        }

        for (int i = 0; i < commodityList.Count; i++)
        {
            commodityList[i].SetCouponState(payDatas[i].couponInfo != null && userData.vip == 0);
        }
    }

    IEnumerator LoadPortrait(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.texture != null)
            {
                GameManager.Ins.AccountMgr.userData.userPortrait = www.texture;
                userPortrait.mainTexture = www.texture;
            }
        }
    }

    #region 商品
    private void RecvCommodityList(Recv_VipPayList payList)
    {
        if (this == null || payList == null)
        {
            return;
        }
        GameManager.VipMgr.m_RecvVipPayList = payList;
        CreateCommodityList(payList);
    }

    private void CreateCommodityList(Recv_VipPayList payList)
    {
        for (int i = 0; i < commodityList.Count; i++)
        {
            Destroy(commodityList[i].gameObject);
        }
        commodityList.Clear();
        payDatas.Clear();

        GameObject prefab = GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemCommodity");
        if (prefab == null)
        {
            return;
        }
        for (int i = 0; i < payList.VipPayDatas.Count; i++)
        {
            GameObject go = Instantiate(prefab, commodityGrid.transform);
            go.name = "ItemCommodity" + i;
            ItemCommodity commodity = go.GetComponent<ItemCommodity>();
            commodity.InitCommodityInfo(i, payList.VipPayDatas[i]);
            commodity.Select(false);
            UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
            if (trigger != null)
            {
                trigger.onClick.Add(new EventDelegate(commodity.BtnOnClick));
            }
            commodityList.Add(commodity);
            payDatas.Add(payList.VipPayDatas[i]);
        }
        commodityGrid.Reposition();

        // A refreshed list keeps the focus and any QR code already shown.
        curSelectIndex = Mathf.Clamp(curSelectIndex, 0, Math.Max(0, commodityList.Count - 1));
        if (commodityList.Count > 0)
        {
            Focus(curSelectIndex);
            if (qrTexture.mainTexture == null && payCheckCor == null)
            {
                qrTipLabel.text = "按【确认】键生成支付二维码";
            }
        }
    }

    /// <summary>
    /// Focuses a product row and shows its price; the QR code of another product is taken away.
    /// </summary>
    public void SelectBtn(int index)
    {
        if (index < 0 || index >= commodityList.Count)
        {
            return;
        }
        Focus(index);
        qrSerial++;
        StopPayCheck();
        qrTexture.mainTexture = null;
        qrTipLabel.text = "按【确认】键生成支付二维码";
    }

    private void Focus(int index)
    {
        commodityList[curSelectIndex].Select(false);
        commodityList[curSelectIndex = index].Select(true);

        Recv_VipPayData data = payDatas[index];
        string price = !string.IsNullOrEmpty(data.realPrice) ? data.realPrice : (data.isPrice ? data.promotionPrice : data.productPrice);
        priceLabel.text = string.Format("￥{0}", price);
    }
    #endregion

    #region 订单
    private void RequestOrder()
    {
        if (curSelectIndex < 0 || curSelectIndex >= payDatas.Count)
        {
            return;
        }
        int serial = ++qrSerial;
        StopPayCheck();
        qrTexture.mainTexture = null;
        qrTipLabel.text = "正在生成支付二维码…";
        PayManager.Ins.CreateOrder(payDatas[curSelectIndex], result =>
        {
            if (this == null || serial != qrSerial)
            {
                return;
            }
            if (result.resultType == JallanorPayResult.ResultType.PayQRCodeSuccess)
            {
                StartCoroutine(LoadQr(result.qrUrl, serial));
            }
            else
            {
                Debug.LogError("MenuPayPage: order failed: " + result.reason);
                qrTipLabel.text = "二维码获取失败，请按【确认】键重试";
            }
        });
    }

    IEnumerator LoadQr(string url, int serial)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();
            if (serial != qrSerial)
            {
                yield break;
            }
            if (request.isNetworkError || request.isHttpError || request.responseCode != 200)
            {
                qrTipLabel.text = "二维码获取失败，请按【确认】键重试";
                yield break;
            }
            Texture2D texture = new Texture2D(512, 512);
            texture.LoadImage(request.downloadHandler.data);
            texture.Apply();
            qrTexture.mainTexture = texture;
            qrTipLabel.text = "请使用手机扫码支付";
            payCheckCor = StartCoroutine(PayCheck());
        }
    }

    /// <summary>
    /// Asks the server for the membership until it reports a new end time (VipResultTrack also
    /// refreshes this page's user info with each answer).
    /// </summary>
    IEnumerator PayCheck()
    {
        while (true)
        {
            yield return new WaitForSeconds(PayCheckInterval);
            if (VipResultTrack.Ins != null)
            {
                VipResultTrack.Ins.UpDateVipMenu(OnPayChecked);
            }
        }
    }

    private void OnPayChecked(bool isRenewed)
    {
        if (this == null || !isRenewed)
        {
            return;
        }
        StopPayCheck();
        qrSerial++;
        qrTexture.mainTexture = null;
        qrTipLabel.text = "支付成功";
        ItemCommonTip.ShowTip("会员开通成功", 2f);
    }

    private void StopPayCheck()
    {
        if (payCheckCor != null)
        {
            StopCoroutine(payCheckCor);
            payCheckCor = null;
        }
    }
    #endregion

    #region 按键
    /// <summary>
    /// Orders the selected product and shows its QR code.
    /// </summary>
    public override void NextPage()
    {
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        RequestOrder();
    }

    public override void PrePage()
    {
        base.PrePage();
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
        GameManager.UIMgr.awakeLayer = preLayer;
        Action act = backAction;
        GameManager.UIMgr.Close<MenuPayPage>(true);
        if (act != null)
        {
            act();
        }
    }

    protected override void Ins_UpBtnEvent(object sender, EventArgs e)
    {
        if (curSelectIndex > 0)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex - 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }

    protected override void Ins_DownBtnEvent(object sender, EventArgs e)
    {
        if (curSelectIndex < commodityList.Count - 1)
        {
            AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
            SelectBtn(curSelectIndex + 1);
        }
        else
        {
            AudioTip.Open(AudioTip.Audio_Click_Failed, 2);
        }
    }
    #endregion
}
