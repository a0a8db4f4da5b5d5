/// <summary>
/// 一个会员商品. Prices are text as the server sends them.
/// </summary>
public class Recv_VipPayData
{
    public string productNo;
    public string productName;
    public string productDes;
    public string productPrice;
    /// <summary>
    /// 有促销
    /// </summary>
    public bool isPrice;
    public string promotionPrice;
    public string promotionName;
    public string promotionDes;
    public int daysRemaining;
    public string realPrice;
    /// <summary>
    /// null when the product has no coupon
    /// </summary>
    public CommodityCouponInfo couponInfo;
}
