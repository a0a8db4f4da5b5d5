/*
 * Base for button effects: three empty virtual hooks that ItemBtnAttr calls, with that component
 * required alongside.
 */
using UnityEngine;

[RequireComponent(typeof(ItemBtnAttr))]
public abstract class ItemBtnEffectBase : MonoBehaviour
{
    public virtual void OnBtnHover(bool state)
    {

    }
    public virtual void OnBtnSelect(bool state)
    {

    }
    public virtual void OnBtnBeChosen(bool state)
    {

    }
}
