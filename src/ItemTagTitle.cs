/*
 * Tab title for one menu page. OpenIt creates it from the "ItemTagTitle" UI asset, and Init stores
 * page id, text and button attributes and starts it unselected. A click passes PAGE_ID to the
 * action set with SetClickAction. Three visual states each show one of three backgrounds, and a
 * USB variant swaps the text label for a USB title and icon.
 */
using System;
using UnityEngine;

public class ItemTagTitle : BaseT<ItemTagTitle>
{
    public ItemBtnAttr btnAttr;

    public UISprite mBg;
    public UISprite mBgSelected;
    public UISprite mBgSelectAt;
    public UISprite mBgCircle;
	public UILabel mLb;

	public Action<int> ActClick;

	public int PAGE_ID;

	public UIEventTrigger m_Triger;

    public GameObject usbTitle;

    public UISprite usbIcon;

	Collider m_Collider;

    void Start()
    {
        m_Collider = transform.GetComponent<Collider>();
    }

	public void ControlCollider(bool isOpen)
	{
		// The collider is also fetched here, so calls that come before Start still work.
		if(m_Collider == null)
		{
			m_Collider = transform.GetComponent<Collider>();
		}
		
		m_Collider.enabled = isOpen;
	}

    public void SetTitleType(bool isUsbTitle = false)
    {
        if (isUsbTitle)
        {
            mLb.gameObject.SetActive(false);
            usbTitle.SetActive(true);
        }
        else
        {
            mLb.gameObject.SetActive(true);
            usbTitle.SetActive(false);
        }
    }

    /// <summary>
    /// 账号是否有专区来确定是否挂载U盘
    /// </summary>
    public void UsbStatusChange(bool isUsbMounted)
    {
        if (isUsbMounted)
        {
            usbIcon.spriteName = "Icon_usbMount";
        }
        else
        {
            usbIcon.spriteName = "Icon_usb";
        }
    }

    public void OnHoverOver()
    {
        btnAttr.Hover(true);
    }

    public void OnHoverOut()
    {
        btnAttr.Hover(false);
    }

    /// <summary>
    /// The click sound plays even when no action is set.
    /// </summary>
    public void OnClick()
    {
        if (ActClick != null)
        {
            ActClick(PAGE_ID);
        }
        AudioTip.Open(AudioTip.Audio_Click_Normal, 2);
    }

    public void SetClickAction(Action<int> _Act)
    {
        ActClick = _Act;
    }

	/// <summary>
	/// SelectAt, Selected and UnSelected each leave exactly one background active. The first two
	/// use white text, the unselected state black.
	/// </summary>
	public void SelectAt()
	{
        mBgSelectAt.gameObject.SetActive(true);
        mBgSelected.gameObject.SetActive(false);
        mBg.gameObject.SetActive(false);
        mLb.color = Color.white;
    }

    public void Selected()
	{
        mBgSelectAt.gameObject.SetActive(false);
        mBgSelected.gameObject.SetActive(true);
        mBg.gameObject.SetActive(false);
        mLb.color = Color.white;
    }

    public void UnSelected()
	{
        mBgSelectAt.gameObject.SetActive(false);
        mBgSelected.gameObject.SetActive(false);
        mBg.gameObject.SetActive(true);
        mLb.color = Color.black;
    }

	public static ItemTagTitle OpenIt(string typeName, GameObject parent, int pageId)
	{
        ItemTagTitle go = ItemTagTitle.Create(EAssetType.UIItem, "ItemTagTitle", parent);
        go.Init(typeName, pageId);

        return go;
    }

	/// <summary>
	/// Ends unselected, so every new tab starts with the plain background and black text.
	/// </summary>
	public void Init(string config, int pageId)
	{
        btnAttr.SetBtnCommonAttr(BtnType.ItemTagTitle, pageId, null);
        PAGE_ID = pageId;
        mLb.text = config;
        gameObject.name = config;
		
		UnSelected();
    }
}
