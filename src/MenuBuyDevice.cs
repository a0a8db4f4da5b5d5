/*
 * Shows a buy-device prompt on layer 2 whose OK button restores the previous awakeLayer, has
 * MenuDanceChoose open its announcement and closes the prompt. Hovering scales the button up by 8
 * percent.
 */
using UnityEngine;

public class MenuBuyDevice : BaseUI
{
    UIEventTrigger btnOk;
    int preLayer;
    public void OnHoverOver()
    {
        btnOk.transform.localScale = Vector3.one * 1.08f;
    }
    public void OnHoverOut()
    {
        btnOk.transform.localScale = Vector3.one;
    }
    public override void Init()
    {
        // The button is looked up by hierarchy path in Init, so the hover handlers need Init to
        // have run first.
        btnOk = transform.Find("UI/Btns/BtnOk").GetComponent<UIEventTrigger>();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        btnOk.onClick.Add(new EventDelegate(NextPage));
    }
    #region 事件
    public override void NextPage()
    {
        GameManager.UIMgr.awakeLayer = preLayer;
        // The announcement is opened before this prompt closes.
        GameManager.UIMgr.Get<MenuDanceChoose>().OpenAnnouncement();
        GameManager.UIMgr.Close<MenuBuyDevice>(true);
    }
    #endregion
}
