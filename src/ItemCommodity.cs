/*
 * Fills one purchase option from server pay data: name, prices, a scrolling description and an
 * optional coupon badge. It also forwards clicks to the pay page. The stored index links this item
 * to MenuPayPage, which is told to select it and then, one frame later, to move to its next page.
 * Select switches the button look and starts or stops the description scroll.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
public class ItemCommodity : MonoBehaviour
{
    [SerializeField]
    ItemBtnAttr btnAttr;
    [SerializeField]
    UILabel nameLabel;
    [SerializeField]
    UILabel oriPriceLabel;
    [SerializeField]
    UILabel curPriceLabel;
    [SerializeField]
    ScrollLabel selectTipLabel;

    #region 优惠券
    [SerializeField]
    UILabel couponTypeLabel;
    [SerializeField]
    UILabel deadlineLabel;
    [SerializeField]
    UILabel voucherNumLabel;
    [SerializeField]
    UILabel discountNumLabel;
    [SerializeField]
    GameObject couponRootGo;
    [SerializeField]
    GameObject voucherGo;
    [SerializeField]
    GameObject discountGo;
    #endregion

    MenuPayPage payPage;

    /// <summary>
    /// This is the index given at init, and it is passed to MenuPayPage.SelectBtn on click.
    /// </summary>
    int btnIndex;

    public void InitCommodityInfo(int id, Recv_VipPayData payData)
    {
        btnIndex = id;

        // With a promotion, the original price is struck through with NGUI's [s] tag, and the
        // promotion price, description and name are shown. Without one, only productPrice shows,
        // and its parent is moved to a fixed spot at (-434, -10).
        if (payData.isPrice)
        {
            oriPriceLabel.text = string.Format("[s]￥{0}[-]", payData.productPrice);
            curPriceLabel.text = payData.promotionPrice;
            oriPriceLabel.gameObject.SetActive(true);
            curPriceLabel.gameObject.SetActive(true);
            selectTipLabel.InitScrollLabel(payData.promotionDes);
            nameLabel.text = payData.promotionName;
        }
        else
        {
            curPriceLabel.text = payData.productPrice;
            oriPriceLabel.gameObject.SetActive(false);
            curPriceLabel.transform.parent.localPosition = new Vector3(-434, -10, 0);
            curPriceLabel.gameObject.SetActive(true);
            selectTipLabel.InitScrollLabel(payData.productDes);
            nameLabel.text = payData.productName;
        }

        // The coupon badge shows only when the data carries coupon info and the account's vip
        // value is 0. In every other case the whole badge is hidden.
        if (payData.couponInfo != null && GameManager.Ins.AccountMgr.userData.vip == 0)
        {
            couponTypeLabel.text = payData.couponInfo.couponTypeName;
            deadlineLabel.text = string.Format("有效期：剩余{0}日", payData.couponInfo.leftDay);

            // Only an exact match on this type name picks voucherGo. Any other name picks
            // discountGo. Either way the chosen object gets the intensity text.
            if (payData.couponInfo.couponTypeName.Equals("折扣券"))
            {
                //折扣券
                voucherNumLabel.text = payData.couponInfo.intensity;
                voucherGo.SetActive(true);
                discountGo.SetActive(false);


            }
            else
            {
                //减免券
                discountNumLabel.text = payData.couponInfo.intensity;
                voucherGo.SetActive(false);
                discountGo.SetActive(true);

            }
            couponRootGo.SetActive(true);
        }
        else
        {
            couponRootGo.SetActive(false);
        }
    }

    public void SetCouponState(bool state)
    {
        couponRootGo.SetActive(state);
    }

    public void BtnOnClick()
    {
        // MenuPayPage is looked up on the first click and cached. If none is found, the click does
        // nothing.
        if (payPage == null)
            payPage = GameManager.UIMgr.Get<MenuPayPage>();
        if (payPage != null)
        {
            payPage.SelectBtn(btnIndex);
            StartCoroutine(DelayEnter());
        }
    }
    IEnumerator DelayEnter()
    {
        // Waiting one frame makes NextPage run on the frame after SelectBtn. The page reference is
        // checked again before use.
        yield return null;
        if (payPage != null)
            payPage.NextPage();
    }

    public void Select(bool state)
    {
        btnAttr.Select(state);
        if (state)
        {
            selectTipLabel.PlayScroll();
        }
        else {
            selectTipLabel.StopScroll();
        }
    }
}
