/*
 * Shows one achievement earned in a team session. Create instantiates the ItemChallenge prefab
 * under a parent and sets its text and icon, and Finished reveals the obtained mark.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 组队中获得的成就的UIItem
/// </summary>
public class ItemChallenge : BaseT<ItemChallenge>
{
    public UILabel lb_desc; // 成就 描述
    public UISprite sp_icon; // icon
    public UISprite sp_Finished; // 已获得的成就
    public UITexture tex_Bg; // 底图

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="_desc"></param>
    public void Set(string _desc, string _icon)
    {
        lb_desc.text = _desc;
        // An empty icon name keeps the prefab's own sprite.
        if (_icon != string.Empty)
            sp_icon.spriteName = _icon;
    }

    public void Finished()
    {
        sp_Finished.gameObject.SetActive(true);
    }

    public static ItemChallenge Create(string _desc, string _icon, GameObject parent)
    {
        var item = Create(EAssetType.UIItem, "ItemChallenge", parent);
        item.Set(_desc, _icon);
        return item;
    }

}
