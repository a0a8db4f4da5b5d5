/*
 * Sets a UISprite to selectSpriteName when selected and to unSelectSpriteName otherwise; both
 * default to empty strings.
 */
using UnityEngine;

public class ItemBtnSprite : ItemBtnEffectBase
{
    public UISprite sprite;
    public string selectSpriteName = string.Empty;
    public string unSelectSpriteName = string.Empty;

    public override void OnBtnSelect(bool state)
    {
        base.OnBtnSelect(state);
        if (sprite != null)
        {
            sprite.spriteName = state ? selectSpriteName : unSelectSpriteName;
        }
    }
}
