/*
 * Shows whether the account is VIP and how much of its zone capacity is used.
 */
using UnityEngine;
public class ItemVipState : MonoBehaviour
{
    public UILabel curDanceCount;

    public GameObject vip;
    public GameObject notVip;

    public void SetVipState(VipType vipType)
    {
        // Only Level_0 and Level_1 are handled; any other value leaves both objects as they were.
        switch (vipType)
        {
            case VipType.Level_0:
                vip.SetActive(false);
                notVip.SetActive(true);
                break;
            case VipType.Level_1:
                vip.SetActive(true);
                notVip.SetActive(false);
                break;
        }

        var totalCount = GameManager.Ins.AccountMgr.userData.materialNum;
        // The shown count is capped at capacity: 12 USB dances with capacity 10 shows 10/10.
        var curCount = DanceNetwork.UsbDanceCount > totalCount ? (int)totalCount : DanceNetwork.UsbDanceCount;
        SetDanceCountState(curCount, totalCount);
    }

    public void SetDanceCountState(int curCount, int totalCount)
    {
        curDanceCount.text = string.Format("专区容量 {0}/{1}首", curCount, totalCount);
    }
}
