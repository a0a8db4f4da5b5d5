/*
 * A menu button that runs a click callback and passes selection highlight on to its ItemBtnAttr.
 * InitMenuBtn must run before OnSelect, because it fetches btnAttr.
 */
using System;
using UnityEngine;

public class ItemUserMenu : MonoBehaviour
{
    private UIEventTrigger eventTrigger;
    private ItemBtnAttr btnAttr;

    public void InitMenuBtn(Action onClickAct)
    {
        eventTrigger = transform.GetComponent<UIEventTrigger>();
        btnAttr = transform.GetComponent<ItemBtnAttr>();
        // Each call adds another delegate, so calling twice runs onClickAct twice per click.
        eventTrigger.onClick.Add(new EventDelegate(delegate
        {
            onClickAct();
        }));
    }

    public void OnSelect(bool state)
    {
        btnAttr.Select(state);
    }
}
