/*
 * An option button that shows a name, holds an action to run and keeps a selected flag in step
 * with a highlight object. Set supplies the action and the starting state; Select and Unselect
 * change flag and highlight together.
 */
using UnityEngine;
using System;

public class ItemOptionBtn : MonoBehaviour
{
    public bool IsSelected { get { return iselected; } }


    public Action BtnEvent;
    public GameObject mSelectedObject;

    public UILabel mLbBtn;

    private UIEventTrigger uiTrigger;

    private bool iselected;

    /// <summary>
    /// Starts through Select or Unselect so the flag and the highlight object agree from the start.
    /// </summary>
    public void Set(string optionName, Action _evnt, bool selected = false)
    {
        mLbBtn.text = optionName;
        BtnEvent = _evnt;
        iselected = selected;

        uiTrigger = GetComponent<UIEventTrigger>();

        if (iselected)
        {
            Select();
        }
        else
        {
            Unselect();
        }
    }

    /// <summary>
    /// Does nothing until Set has supplied a non-null action.
    /// </summary>
    public void Excute()
    {
        if (BtnEvent != null)
        {
            BtnEvent();
        }
    }

    public void Select()
    {
        mSelectedObject.SetActive(true);
        iselected = true;
    }

    public void Unselect()
    {
        mSelectedObject.SetActive(false);
        iselected = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
