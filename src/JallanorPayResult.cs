/// <summary>
/// 支付结果
/// </summary>
public class JallanorPayResult
{
    public string payType;
    public string tradeNo;
    public string reason;
    public string qrUrl;
    public ResultType resultType;

    /// <summary>
    /// Only the result type is set here; payType, tradeNo, reason and qrUrl stay null until the
    /// caller assigns them.
    /// </summary>
    public JallanorPayResult(ResultType type)
    {
        resultType = type;
    }

    public enum ResultType
    {
        PayQRCodeSuccess = 0,
        PayQRCodeFail = 1,
    }
}
