/*
 * Shows one home menu button in three states, SelectAt, Selected and UnSelect, and forwards clicks
 * to the action given to Init. Awake finds the child objects by name. In the hand-mouse version a
 * state change only sets the info widget's alpha. In the other version it also toggles the
 * SelectAt highlight, shifts the info left by MoveDIS, recolours the label and swaps the icons.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class ItemHomeBtn : MonoBehaviour
{
    public ItemBtnAttr btnAttr;
    GameObject mSelected;
    GameObject mSelectAt;
    GameObject mUnSelected;
    UIWidget mInfo;

    UILabel mLb;
    GameObject mSIcon;
    GameObject mUIcon;
    /// <summary>
    /// Distance the info block moves left when unselected, 15 units by default. It is reset to zero
    /// on selection.
    /// </summary>
    public float MoveDIS = 15f;

    public UIEventTrigger m_Triger;

    public Action SelectedAct;

    public void onClick()
    {
        if (SelectedAct != null)
            SelectedAct();
    }
    /// <summary>
    /// Hand_SelectBtn专用
    /// </summary>
    public void OnHoverOver()
    {
        btnAttr.Hover(true);
    }
    /// <summary>
    /// Hand_SelectBtn专用
    /// </summary>
    public void OnHoverOut()
    {
        btnAttr.Hover(false);
    }


    public void Init(int index, System.Action _act)
    {
        // Registers this button with its shared attribute component under the given index, then
        // stores the click action.
        btnAttr.SetBtnCommonAttr(BtnType.ItemHomeBtn, index, null);
        SelectedAct = _act;
    }

    void Awake()
    {
        // The Selected, SelectAt, UnSelect and Info children must exist, because a null result
        // from Find would throw here. The label and both icons are optional and stay null when
        // absent.
        mSelected = transform.Find("Selected").gameObject;
        mSelectAt = transform.Find("SelectAt").gameObject;
        mUnSelected = transform.Find("UnSelect").gameObject;

        mInfo = transform.Find("Info").gameObject.GetComponent<UIWidget>();

        if (transform.Find("Info/Label")) mLb = transform.Find("Info/Label").GetComponent<UILabel>();
        if (transform.Find("Info/sIcon")) mSIcon = transform.Find("Info/sIcon").gameObject;
        if (transform.Find("Info/unsIcon")) mUIcon = transform.Find("Info/unsIcon").gameObject;
    }

    public void SelectAt()
    {
        mSelected.SetActive(false);
        mUnSelected.SetActive(false);

        if (GameManager.Ins.IsHandMouseVersion)
            mInfo.alpha = 1;
        else
        {
            mSelectAt.SetActive(true);
            mInfo.transform.localPosition = Vector3.zero;
            if (mLb != null) mLb.color = Color.white;
            if (mSIcon != null && mUIcon != null)
            {
                mSIcon.SetActive(true);
                mUIcon.SetActive(false);
            }
        }

    }

    public void Selected()
    {
        mSelected.SetActive(true);
        mUnSelected.SetActive(false);

        if (GameManager.Ins.IsHandMouseVersion)
            mInfo.alpha = 1;
        else
        {
            mSelectAt.SetActive(false);
            mInfo.transform.localPosition = Vector3.zero;
            if (mLb != null) mLb.color = Color.white;
            if (mSIcon != null && mUIcon != null)
            {
                mSIcon.SetActive(true);
                mUIcon.SetActive(false);
            }
        }
    }

    public void UnSelect()
    {
        mSelected.SetActive(false);
        mUnSelected.SetActive(true);

        if (GameManager.Ins.IsHandMouseVersion)
            mInfo.alpha = 0.3f;
        else
        {
            mSelectAt.SetActive(false);
            mInfo.transform.localPosition = Vector3.left * MoveDIS;
            if (mLb != null) mLb.color = Color.black;
            // Icons are swapped only when both exist, so a button with just one icon leaves it
            // unchanged.
            if (mSIcon != null && mUIcon != null)
            {
                mSIcon.SetActive(false);
                mUIcon.SetActive(true);
            }
        }
    }
}
