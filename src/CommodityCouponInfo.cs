/// <summary>
/// 商品的优惠券
/// </summary>
public class CommodityCouponInfo
{
    public int couponId;
    public string couponName;
    /// <summary>
    /// "折扣券" or a reduction coupon
    /// </summary>
    public string couponTypeName;
    /// <summary>
    /// 折扣或减免的力度
    /// </summary>
    public string intensity;
    public int leftDay;
    public string startTime;
    public string endTime;
}
