/*
 * One button in the dance-library tag menu. InitBtnInfo picks its background and icon from the
 * tag's recNo and the current library, and saves the icon colour as its unselected colour.
 * Selected, SelectAt and UnSelect switch between three visual states. OnClick passes the index set
 * by SetIndex to the current library menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTagBtn:MonoBehaviour {
    public UISprite icon;
    public UISprite bgSprite;
    public UILabel tagName;
    public ItemBtnAttr btnAttr;

    public Color iconSelectColor;

    public List<UITweener> tweenerList;
    public Color childrenSelectColor;
    public Color classicSelectColor;

    /// <summary>
    /// Only the latest and hot tags in the non-Children library clear this, keeping their icon
    /// colour in every state. Nothing sets it back to true.
    /// </summary>
    bool isChangeIconColor = true;
    private Color normalColor;

    int index;
    string tagNo;
    /// <summary>
    /// The GameObject is renamed to the tag's recNo. Any recNo not listed gets Icon_Difficulty in
    /// both libraries.
    /// </summary>
    public void InitBtnInfo(SubTagInfo tagInfo) {
        transform.name = tagInfo.recNo;
        tagNo = tagInfo.recNo;
        string iconSpt = null;
        if (GameManager.Ins.CurDanceLibrary == DanceLibrary.Children) {
            bgSprite.spriteName = "Bg_Tag_Children";
            switch (tagInfo.recNo) {
                case "favorites":
                    iconSpt = "Icon_Favorite";
                    break;
                case "type_children":
                    iconSpt = "Icon_Tag01_Children";
                    break;
                case "type_free":
                    iconSpt = "Icon_Free";
                    break;
                default:
                    iconSpt = "Icon_Difficulty";
                    break;
            }
        } else {
            bgSprite.spriteName = "Bg_Score";
            switch (tagInfo.recNo) {
                case "latest_songs":
                    iconSpt = "Icon_New";
                    isChangeIconColor = false;
                    break;
                case "hot_songs":
                    iconSpt = "Icon_Hot";
                    isChangeIconColor = false;
                    break;
                case "favorites":
                    iconSpt = "Icon_Favorite";
                    break;
                case "type_free":
                    iconSpt = "Icon_Free";
                    break;
                case "type_hot":
                    iconSpt = "Icon_Dance";
                    break;
                case "type_fitness":
                    iconSpt = "Icon_Fitness";
                    break;
                case "usb_songs":
                    iconSpt = "Icon_Usb";
                    break;
                case "douyin":
                    iconSpt = "Icon_DY";
                    break;
                case "zunba":
                    iconSpt = "Icon_ZB";
                    break;
                case "type_spica":
                    iconSpt = "Icon_ZW";
                    break;
                default:
                    iconSpt = "Icon_Difficulty";
                    break;
            }
        }

        tagName.text = tagInfo.recName;
        icon.spriteName = iconSpt;

        // Captured once, after the sprite is set. UnSelect restores this colour, so InitBtnInfo
        // must run before any selection call.
        normalColor = icon.color;
        icon.MakePixelPerfect();
    }

    public string TagNo {
        get {
            return tagNo;
        }
    }

    /// <summary>
    /// index is this button's position in ItemTagMenu's flat list. Only the Children and Classic
    /// libraries are handled; anything else is logged.
    /// </summary>
    public void OnClick() {
        switch (GameManager.Ins.CurDanceLibrary) {
            case DanceLibrary.Children:
                if (GameManager.UIMgr.Get<MenuChildrenDance>() != null) {
                    GameManager.UIMgr.Get<MenuChildrenDance>().EnterTag(index);
                }
                break;
            case DanceLibrary.Classic:
                if (GameManager.UIMgr.Get<MenuClassicDance>() != null) {
                    GameManager.UIMgr.Get<MenuClassicDance>().EnterTag(index);
                }
                break;
            default:
                Debug.LogError("ItemTagBtn__   the curDanceLibrary is wrong: " + GameManager.Ins.CurDanceLibrary);
                break;
        }
    }

    internal void SetIndex(int i) {
        index = i;
    }

    /// <summary>
    /// Marks the button as chosen with a white background. The tweens restart forward from their
    /// current state without being reset.
    /// </summary>
    public void Selected() {
        if (isChangeIconColor) {
            icon.color = iconSelectColor;
        }
        btnAttr.Select(true);
        btnAttr.Hover(false);
        btnAttr.BeChosen(true);
        foreach (UITweener item in tweenerList) {
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.PlayForward();
        }
        bgSprite.color = Color.white;
        bgSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Focus state: tweens are re-enabled and reset before playing, and the background takes the
    /// selection colour of the current library.
    /// </summary>
    public void SelectAt() {
        if (isChangeIconColor) {
            icon.color = iconSelectColor;
        }
        btnAttr.Select(true);
        btnAttr.Hover(true);
        btnAttr.BeChosen(false);
        foreach (UITweener item in tweenerList) {
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.enabled = true;
            item.ResetToBeginning();
            item.PlayForward();
        }

        bgSprite.color = GameManager.Ins.CurDanceLibrary == DanceLibrary.Children ? childrenSelectColor : classicSelectColor;
        bgSprite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Disables the tweens and puts rotation and scale back to neutral, so the next selection
    /// starts from rest.
    /// </summary>
    public void UnSelect() {
        if (isChangeIconColor) {
            icon.color = normalColor;
        }
        btnAttr.Select(false);
        btnAttr.Hover(false);
        btnAttr.BeChosen(false);
        foreach (UITweener item in tweenerList) {
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.enabled = false;
        }
        bgSprite.gameObject.SetActive(false);
    }
}
