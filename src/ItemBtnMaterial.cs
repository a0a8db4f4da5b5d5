/*
 * Swaps a UIWidget's material to HoverMat while it is hovered and back to the material cached in
 * Awake afterwards; with no widget assigned nothing happens.
 */
using UnityEngine;

public class ItemBtnMaterial : ItemBtnEffectBase
{
    public UIWidget Widget;

    public Material HoverMat;
    
    private Material originalMat;

    void Awake ()
    {
        if (Widget !=null)
        {
            originalMat = Widget.material;
        }
    }

    public override void OnBtnHover(bool state)
    {
        if (Widget != null)
        {
            Widget.material = state ? HoverMat : originalMat;
        }
    }
}
