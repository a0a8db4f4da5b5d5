/*
 * Player card whose name and cartoon texture are looked up from an index; Create instantiates it
 * under a parent and fills it.
 */
using UnityEngine;

public class ItemPlayerBP : BaseT<ItemPlayerBP> {

	public UILabel p_Name;
	public UISprite p_Icon;
	public UITexture p_Cartoon;



	public void Set(int index)
	{
		// Index 3 gives the localization key Lb_CartoonName_03 and the texture CartoonIcon_03.
		p_Name.text = Localization.Get(string.Format("Lb_CartoonName_0{0}", index));
		p_Cartoon.mainTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.UITexOther, "CartoonIcon_0"+index);
	}

	public static ItemPlayerBP Create(GameObject parent,int index,string pIcon)
	{
		ItemPlayerBP bp=Create(EAssetType.UIItem, "ItemPlayerBP", parent);
		bp.Set(index);
		return bp;
	}
}
