/*
 * Button effect that, for hover, select and chosen, shows one object and hides its counterpart;
 * any of the six objects may be left unassigned and is then skipped.
 */
using UnityEngine;

public class ItemBtnActive : ItemBtnEffectBase
{
    public GameObject selectGo;
    public GameObject unselectGo;
    public GameObject hoverOverGo;
    public GameObject hoverOutGo;
    public GameObject beChosenGo;
    public GameObject unChosenGo;

    /// <summary>
    /// hoverOverGo follows the hover state and hoverOutGo its opposite, so exactly one is visible
    /// when both are set.
    /// </summary>
    public override void OnBtnHover(bool state)
    {
        base.OnBtnHover(state);

        if (hoverOverGo != null)
        {
            hoverOverGo.SetActive(state);
        }
        if (hoverOutGo != null)
        {
            hoverOutGo.SetActive(!state);
        }
    }

    public override void OnBtnSelect(bool state)
    {
        base.OnBtnSelect(state);

        if (selectGo != null)
        {
            selectGo.SetActive(state);
        }
        if (unselectGo != null)
        {
            unselectGo.SetActive(!state);
        }
    }

    public override void OnBtnBeChosen(bool state)
    {
        base.OnBtnBeChosen(state);
        if (beChosenGo != null)
        {
            beChosenGo.SetActive(state);
        }
        if (unChosenGo != null)
        {
            unChosenGo.SetActive(!state);
        }
    }
}
