/*
 * Membership product list reply; VipPayDatas starts as an empty list, not null.
 */
using System.Collections.Generic;

/// <summary>
/// 会员商品列表
/// </summary>
public class Recv_VipPayList
{
    public int Count;
    public List<Recv_VipPayData> VipPayDatas = new List<Recv_VipPayData>();
}
