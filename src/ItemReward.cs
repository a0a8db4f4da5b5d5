/*
 * A reward row that shows a title, an extra title and two numbers. Create builds the "ItemReward"
 * UI item under parent through the base class factory, then fills it with Set.
 */
using UnityEngine;

public class ItemReward : BaseT<ItemReward>
{
    [HideInInspector]
    public string TitleName;
    [HideInInspector]
    public int add;
    [HideInInspector]
    public string TitleAdd;
    [HideInInspector]
    public int addOth;

    [HideInInspector]
    public string iconName;

    public UISprite spIcon;

    public UILabel lbTitle;
    public UILabel lbTitleAdd;
    public UILabel lbAdd;

    public UILabel lbAdd2;

    public UILabel curInfo;

    public GameObject m_frameLight1;
    public GameObject m_frameLight2;

    public void Set(string titleName, int add, string titleAdd, int addOth, string icon)
    {
        lbTitle.text = titleName;
        lbTitleAdd.text = titleAdd;
        // Adding an empty string turns the ints into their decimal text.
        lbAdd.text = string.Empty + add;
        lbAdd2.text = string.Empty + addOth;
    }

    public static ItemReward Create(string titleName, int add, string titleAdd, int addOth, string icon, GameObject parent)
    {
        var go = ItemReward.Create(EAssetType.UIItem, "ItemReward", parent);
        go.Set(titleName, add, titleAdd, addOth, icon);
        return go;
    }
}
