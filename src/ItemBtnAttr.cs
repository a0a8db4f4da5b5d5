/*
 * ItemBtnAttr is the per-button hub: on Awake it collects every ItemBtnEffectBase on the same
 * GameObject, then relays Select, Hover and BeChosen to each of them. BtnCommonAttr carries a
 * button's type, index and optional name, set through either SetBtnCommonAttr overload, and
 * ItemBtnList is a serializable wrapper around a list of buttons. A lock flag toggles an optional
 * lock marker object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BtnCommonAttr
{
    public BtnType btnType;
    public int index;
    public string btnName;

    public BtnCommonAttr(BtnType type, int i, string name = null)
    {
        btnType = type;
        index = i;
        btnName = name;
    }
}

[System.Serializable]
public class ItemBtnList
{
    public List<ItemBtnAttr> BtnList = new List<ItemBtnAttr>();
}

///包含一些让人知道自己是谁的信息就好了
public class ItemBtnAttr : MonoBehaviour
{
    public ItemBtnEffectBase[] Effects;
    //attr
    private BtnCommonAttr attr;
    //lock
    [SerializeField]
    private bool isLock;
    [SerializeField]
    private GameObject lockGo;
    public bool IsLock
    {
        get { return isLock; }
        set
        {
            isLock = value;
            if (lockGo != null)
                lockGo.SetActive(isLock);
        }
    }

    public void SetBtnCommonAttr(BtnType type,int index,string name = null)
    {
        attr = new BtnCommonAttr(type, index, name);
    }

    public void SetBtnCommonAttr(BtnCommonAttr btnAttr)
    {
        attr = btnAttr;
    }

    void Awake()
    {
        // Overwrites any inspector value with the effects found on this GameObject at Awake time.
        Effects = GetComponents<ItemBtnEffectBase>();
        if (lockGo != null)
            lockGo.SetActive(isLock);
    }

    public void Select(bool state)
    {
        for(int i=0;i< Effects.Length;i++)
        {
            Effects[i].OnBtnSelect(state);
        }
    }
    public void Hover(bool state)
    {
        for (int i = 0; i < Effects.Length; i++)
        {
            Effects[i].OnBtnHover(state);
        }
    }

    public void BeChosen(bool state)
    {
        for (int i = 0; i < Effects.Length; i++)
        {
            Effects[i].OnBtnBeChosen(state);
        }
    }
}
