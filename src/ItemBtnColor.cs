/*
 * Tints a UIWidget on select, and on chosen when isUseChosenColor is set, restoring the colour
 * read in Awake when either state is cleared.
 */
using UnityEngine;

public class ItemBtnColor : ItemBtnEffectBase
{
    public UIWidget widget;
    public Color selectColor;

    public bool isUseChosenColor;
    public Color beChosenColor;
    private Color originalColor;

    void Awake ()
    {
        if (widget != null)
        {
            originalColor = widget.color;
        }
    }

    public override void OnBtnSelect(bool state)
    {
        base.OnBtnSelect(state);
        if (widget != null)
        {
            widget.color = state ? selectColor : originalColor;
        }
    }

    public override void OnBtnBeChosen(bool state)
    {
        base.OnBtnBeChosen(state);
        // Select and chosen both reset to originalColor on false, so whichever call runs last
        // decides the colour.
        if (isUseChosenColor && widget != null)
        {
            widget.color = state ? beChosenColor : originalColor;
        }
    }
}
