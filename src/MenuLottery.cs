/*
 * Pops up a panel: Init scales the root from zero with an overshoot ease and takes awakeLayer 2,
 * saving the previous value, which PrePage restores before closing.
 */
using DG.Tweening;
using UnityEngine;

public class MenuLottery : BaseUI
{
    public Transform root;

    private int preLayer;
    public override void Init()
    {
        base.Init();
        layer = 2;
        preLayer = GameManager.UIMgr.awakeLayer;
        GameManager.UIMgr.awakeLayer = layer;
        root.localScale = Vector3.zero;
        root.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack).Play();
    }

    public override void NextPage()
    {
       
    }

    public override void PrePage()
    {
        base.PrePage();
        GameManager.UIMgr.awakeLayer = preLayer;
        GameManager.UIMgr.Close<MenuLottery>();
    }
}
