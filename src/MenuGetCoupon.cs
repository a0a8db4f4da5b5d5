/*
 * Shows a coupon popup through the static OpenIt, which reuses one cached instance or adds a new
 * page. It then fills the title, chooses the voucher or discount view and shows the remaining
 * days. Init raises awakeLayer to 2. NextPage and PrePage both restore the layer, clear the cache
 * and close the page.
 */
using UnityEngine;

public class MenuGetCoupon : BaseUI
{
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel voucherNumLabel;
    [SerializeField]
    private UILabel discountNumLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private GameObject voucherGo;
    [SerializeField]
    private GameObject discountGo;
    int preLayer;
    /*********************** Base *************************/
    public override void Close()
    {
        base.Close();
    }

    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
    }

    /*********************** Function *************************/
    static MenuGetCoupon menu = null;
    public static void OpenIt(string type, string typeName, string voucherNum, int leftDay)
    {
        if (menu == null)
        { menu = GameManager.UIMgr.Add<MenuGetCoupon>(); }

        menu.titleLabel.text = typeName;
        // Type "1" shows voucherNum in the voucher view; any other type shows it in the discount
        // view. For example, OpenIt("2", name, "8", 5) shows 8 in the discount view with 5 days
        // left.
        if (type.Equals("1"))
        {
            menu.voucherNumLabel.text = voucherNum;
            menu.voucherGo.SetActive(true);
            menu.discountGo.SetActive(false);
        }
        else
        {
            menu.discountNumLabel.text = voucherNum;
            menu.voucherGo.SetActive(false);
            menu.discountGo.SetActive(true);
        }
        menu.timeLabel.text = string.Format("有效期：剩余{0}日", leftDay);
    }

    /*********************** Button *************************/
    #region 继承类方法
    public override void NextPage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        // Cleared before closing so a later OpenIt doesn't reuse this closed page.
        menu = null;
        GameManager.UIMgr.Close<MenuGetCoupon>(true);
    }

    public override void PrePage()
    {
        base.PrePage();
        GameManager.UIMgr.awakeLayer = preLayer;
        menu = null;
        GameManager.UIMgr.Close<MenuGetCoupon>(true);
    }
    #endregion
}
