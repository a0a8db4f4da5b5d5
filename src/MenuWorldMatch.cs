/*
 * Popup page for the world dance match that scales in when opened. It takes over the UI manager's
 * awake layer until PrePage restores the saved value and closes it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MenuWorldMatch : BaseUI
{
    public Transform root;
    private int preLayer;

    public override void Init()
    {
        base.Init();
        My_Umeng.MyUmeng.Instance.StartPagePoint("世界舞池", this.GetType().ToString());
        layer = 2;
        // The previous awake layer is saved before it is overwritten, so PrePage can restore it.
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        // Starts from zero scale and grows to full size over 0.6 seconds with an overshooting
        // ease.
        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.6f).SetEase<Tweener>(Ease.OutBack).Play<Tweener>();
    }

    public override void NextPage()
    {

    }

    public override void PrePage()
    {
        base.PrePage();
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuWorldMatch>(true);
    }
}
