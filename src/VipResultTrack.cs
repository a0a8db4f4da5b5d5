/*
 * Keeps the current user's VIP fields in GameManager's account data up to date from server replies
 * and tells a waiting caller the outcome. UpDateVipMenuNotInit sends a request through
 * DanceNetwork, with GetVipPayResult as its reply handler. UpDateVipMenu sends one through
 * WebRequest, and GetVipPayResultToItemDance applies that kind of reply and refreshes any open
 * menu pages. Each path holds one pending callback, which a newer request replaces and which is
 * cleared after a non-null reply is handled. The object survives scene loads and is reached
 * through Ins.
 */
using UnityEngine;
using System;
using LitJson;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.EventSystems;


public class VipResultTrack : MonoBehaviour
{
    public static VipResultTrack Ins;

    void Awake()
    {
        DontDestroyOnLoad(transform.root.gameObject);
        Ins = this;
    }
    System.Action<bool> GetVipCallBack;
    public void UpDateVipMenuNotInit(System.Action<bool> callBack = null)
    {
        // Only one callback is held, so a second call before the reply arrives replaces it and
        // only the latest caller hears the result.
        GetVipCallBack = callBack;
        DanceNetwork.Get_SendGetVipPayResult(GetVipPayResult);
    }

    public void GetVipPayResult(Recv_GetVipPayResult PayResult)
    {
        // A null reply changes nothing and leaves the pending callback in place.
        if (PayResult == null)
            return;
        Debug.Log("Vip结果数据:" + PayResult.status + "  " + PayResult.level + "  " + PayResult.leftDays + "  " +
            PayResult.endTime + "  " + PayResult.materialNum);
        GameManager.Ins.AccountMgr.userData.VipendTime = PayResult.endTime;
        GameManager.Ins.AccountMgr.userData.VipleftDays = PayResult.leftDays;
        // VIP state is reset to level 0 before the status check, so any status other than the
        // string "1", null included, leaves the user non-VIP.
        GameManager.Ins.AccountMgr.userData.vip = 0;
        GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_0;
        GameManager.Ins.AccountMgr.userData.materialNum = PayResult.materialNum;
        if (PayResult.status == "1")
        {
            GameManager.Ins.AccountMgr.userData.vip = 1;
            GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_1;
            if (GetVipCallBack != null)
            {
                GetVipCallBack(true);
            }
        }
        else
        {
            if (GetVipCallBack != null)
            {
                //显示开通界面
                GetVipCallBack(false);
            }
        }
        // Cleared so that a later reply cannot call the same caller again.
        GetVipCallBack = null;
    }

    System.Action<bool> GetVipPayResultFunc;
    /// <summary>
    /// 设置Pay界面
    /// </summary>
    public void UpDateVipMenu(System.Action<bool> func)
    {
        // Same single-slot rule as UpDateVipMenuNotInit: a newer call replaces the pending
        // callback.
        GetVipPayResultFunc = func;
        WebRequest.Ins.Get_GetVipInfo();
    }

    public void GetVipPayResultToItemDance(Recv_GetVipPayResult PayResult)
    {
        if (PayResult == null)
            return;
        // hadBeenVip is only ever set to true here, never back to false; a reply without an end time
        // (endTime empty) leaves it as it was.
        if (!string.IsNullOrEmpty(PayResult.endTime))
        {
            GameManager.Ins.AccountMgr.userData.hadBeenVip = true;
        }
        GameManager.Ins.AccountMgr.userData.VipleftDays = PayResult.leftDays;
        GameManager.Ins.AccountMgr.userData.vip = 0;
        GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_0;
        GameManager.Ins.AccountMgr.userData.materialNum = PayResult.materialNum;
        if (PayResult.status == "1")
        {
            GameManager.Ins.AccountMgr.userData.vip = 1;
            GameManager.Ins.AccountMgr.userData.vipType = VipType.Level_1;
        }
        // The callback reports whether the VIP end time moved later. CompareDate(old, new) is
        // negative when the stored end is earlier than the new one, so the callback gets true;
        // equal times give 0 and therefore false. It gets true when there is no parseable stored
        // end time, and false when the new one is unparseable.
        if (IsDate(PayResult.endTime))
        {
            if (IsDate(GameManager.Ins.AccountMgr.userData.VipendTime))
            {
                // The old VipendTime has to be compared before the next line overwrites it.
                int reault = CompareDate(GameManager.Ins.AccountMgr.userData.VipendTime, PayResult.endTime);
                GameManager.Ins.AccountMgr.userData.VipendTime = PayResult.endTime;
                if (GetVipPayResultFunc != null)
                {
                    //新的到期时间晚于原到期时间
                    GetVipPayResultFunc(reault < 0);
                }
            }
            else
            {
                GameManager.Ins.AccountMgr.userData.VipendTime = PayResult.endTime;
                if (GetVipPayResultFunc != null)
                {
                    GetVipPayResultFunc(true);

                }
            }
        }
        else
        {
            // The unparseable value is still stored, so a later reply with a valid date takes the
            // no-stored-date branch and reports true.
            GameManager.Ins.AccountMgr.userData.VipendTime = PayResult.endTime;
            if (GetVipPayResultFunc != null)
            {
                GetVipPayResultFunc(false);
            }
        }
        GetVipPayResultFunc = null;

        // Pages that the UI manager does not currently return are skipped.
        if (GameManager.UIMgr.Get<MenuPayPage>() != null)
        {
            GameManager.UIMgr.Get<MenuPayPage>().InitUserInfo();
        }
        if (GameManager.UIMgr.Get<MenuClassicDance>() != null)
        {
            GameManager.UIMgr.Get<MenuClassicDance>().UpdateDanceState();
        }
        if (GameManager.UIMgr.Get<MenuChildrenDance>() != null)
        {
            GameManager.UIMgr.Get<MenuChildrenDance>().UpdateDanceState();
        }

    }

    #region 判断两个时间的大小
    /// <summary>
    /// 是否是时间
    /// </summary>
    /// <param name="strDate"></param>
    /// <returns></returns>
    public bool IsDate(string strDate)
    {
        // Parses with the current culture; null, empty or unrecognised text makes Parse throw,
        // which is caught and reported as false.
        try
        {
            DateTime.Parse(strDate);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Returns a negative value when the first date is earlier, 0 when the two are equal, and a
    /// positive value when it is later. The caller checks both strings with IsDate first, since
    /// unrecognised text makes Convert.ToDateTime throw.
    /// </summary>
    public int CompareDate(string dateStr1, string dateStr2)
    {
        //转为标准时间
        DateTime firstDate = Convert.ToDateTime(dateStr1);
        DateTime lastDate = Convert.ToDateTime(dateStr2);
        int result = DateTime.Compare(firstDate, lastDate);
        return result;
    }
    #endregion
}
