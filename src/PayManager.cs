using System;
using LitJson;
using My_Umeng;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Membership purchase. The box does not pay by itself: an order is created on the server
/// (pay/create_order) and the player pays by scanning the order's QR code with a phone. Whether the
/// player is a member afterwards is only what the server reports (VipResultTrack).
/// </summary>
public class PayManager
{
    private static PayManager ins;
    public static PayManager Ins
    {
        get
        {
            if (ins == null)
            {
                ins = new PayManager();
            }
            return ins;
        }
    }

    /// <summary>
    /// Where the pay page was opened from (e.g. "主界面标题栏"); reported with each order.
    /// </summary>
    public string Entrance;

    // Only the reply of the newest order is delivered; an older or cancelled one is dropped.
    private int orderSerial;

    /// <summary>
    /// Body of pay/thirdAuth/saveLianTongAuth (WebRequest.Post_SendUserProfile): the account
    /// profile a carrier's pay SDK hands over. No such SDK is in this build, so it carries nothing.
    /// </summary>
    public class UserProfile
    {
    }

    /// <summary>
    /// Creates an order for the product and calls back with its QR code (PayQRCodeSuccess) or the
    /// reason it failed (PayQRCodeFail). A coupon is used only where the pay page shows it: for
    /// players who are not members.
    /// </summary>
    public void CreateOrder(Recv_VipPayData product, Action<JallanorPayResult> callBack)
    {
        int serial = ++orderSerial;
        int couponId = -1;
        if (product.couponInfo != null && GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            couponId = product.couponInfo.couponId;
        }
        MyUmeng.Instance.AddEvent("支付页面_生成订单", Entrance + "_" + product.productNo);
        WebRequest.Ins.GetHuanwangPayQr(product.productNo, couponId, wr =>
        {
            if (serial != orderSerial)
            {
                return;
            }
            JallanorPayResult result = ReadOrder(wr);
            if (callBack != null)
            {
                callBack(result);
            }
        });
    }

    /// <summary>
    /// Drops the reply of the order in progress, e.g. when the pay page closes.
    /// </summary>
    public void CancelOrder()
    {
        orderSerial++;
    }

    /// <summary>
    /// Called when the game quits: no order reply is delivered any more.
    /// </summary>
    public static void DestroyPaySDK()
    {
        if (ins != null)
        {
            ins.CancelOrder();
            ins = null;
        }
    }

    /// <summary>
    /// Reads a {code, msg, data} reply of pay/create_order; the QR address is in data.qrCodeUrl
    /// (codeUrl or payUrl on other channels).
    /// </summary>
    private static JallanorPayResult ReadOrder(UnityWebRequest wr)
    {
        JallanorPayResult fail = new JallanorPayResult(JallanorPayResult.ResultType.PayQRCodeFail);
        string text = wr.downloadHandler != null ? wr.downloadHandler.text : null;
        if (string.IsNullOrEmpty(text))
        {
            fail.reason = "empty reply";
            return fail;
        }
        try
        {
            JsonData reply = JsonMapper.ToObject(text);
            if (!reply.ContainsKey("code") || reply["code"] == null || reply["code"].ToString() != "0"
                || !reply.ContainsKey("data") || reply["data"] == null)
            {
                fail.reason = Text(reply, "msg") ?? "no order";
                return fail;
            }
            JsonData data = reply["data"];
            string qrUrl = Text(data, "qrCodeUrl") ?? Text(data, "codeUrl") ?? Text(data, "payUrl");
            if (string.IsNullOrEmpty(qrUrl))
            {
                fail.reason = "no qr code";
                return fail;
            }
            JallanorPayResult result = new JallanorPayResult(JallanorPayResult.ResultType.PayQRCodeSuccess);
            result.qrUrl = qrUrl;
            result.tradeNo = Text(data, "orderNo");
            result.payType = Text(data, "channelId");
            return result;
        }
        catch (Exception e)
        {
            Debug.LogError("PayManager: bad order reply: " + e.Message);
            fail.reason = e.Message;
            return fail;
        }
    }

    private static string Text(JsonData node, string key)
    {
        if (node == null || !node.IsObject || !node.ContainsKey(key) || node[key] == null)
        {
            return null;
        }
        return node[key].ToString();
    }
}
