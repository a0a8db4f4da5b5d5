/*
 * Shows a short tip banner under the UI root that slides in, stays, slides back out and then
 * closes itself. OpenIt creates the item and calls Init, which styles it for the icon or no-icon
 * case, places it at posY and starts two chained tweens.
 */
using UnityEngine;

public class ItemClarityTip : BaseT<ItemClarityTip>
{
    //创建一个新的提示对象
    public static void OpenIt(string LbInfo, bool isShow, float posY = 0)
    {
        //先加载资源创建出对象来
        ItemClarityTip item = Create(EAssetType.UIItem, "ItemClarityTip", GameUIRoot.Root.gameObject);
        item.Init(LbInfo, isShow, posY);
    }


    public void Init(string lb, bool b_icon, float posY)
    {
        //从控件中拿出UILable
        UILabel lbTemp = transform.Find("Parent/Info").GetComponent<UILabel>();
        //设置对应的显示
        transform.Find("Parent/Icon").gameObject.SetActive(b_icon);
        // With the icon shown, the text is dark and shifted 27 units right to clear the icon.
        // Without it, the text is light and centred.
        transform.Find("Parent/Frame").GetComponent<UISprite>().spriteName = b_icon ? "Icon_QualityVip" : "Icon_QualityNonVip";
        lbTemp.text = lb;
        lbTemp.color = b_icon ? new Color(0.31f, 0.18f, 0.05f, 1f) : new Color(0.98f, 0.78f, 0.59f, 1f);
        lbTemp.transform.localPosition = new Vector3(b_icon ? 27 : 0, -1, 0);
        transform.localPosition = new Vector3(0, posY);

        AnimStart();
    }

    //开始动画
    public void AnimStart()
    {
        // Both phases reuse one TweenPosition component. This first phase waits 2 seconds, moves
        // 300 units right over 0.5 seconds, then calls AnimEnd.
        TweenPosition animTemp = NGUITools.AddMissingComponent<TweenPosition>(this.gameObject);
        animTemp.from = transform.localPosition;
        animTemp.to = transform.localPosition + Vector3.right * 300;
        animTemp.duration = 0.5f;
        animTemp.delay = 2f;
        animTemp.AddOnFinished(AnimEnd);
        animTemp.ResetToBeginning();
        animTemp.PlayForward();
    }
    void AnimEnd()
    {
        TweenPosition animTemp = NGUITools.AddMissingComponent<TweenPosition>(this.gameObject);
        // Starts where the first tween ended, so moving 300 left returns to the start; for example
        // x 0 goes to 300 and back to 0. This phase waits 7 seconds, then calls Close.
        animTemp.from = transform.localPosition;
        animTemp.to = transform.localPosition + Vector3.left * 300;
        animTemp.duration = 0.5f;
        animTemp.delay = 7f;
        animTemp.AddOnFinished(Close);
        animTemp.ResetToBeginning();
        animTemp.PlayForward();
    }
}
