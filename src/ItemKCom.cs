/*
 * Enlarges this object to 1.1 scale on hand hover and restores unit scale on hover out.
 */
using UnityEngine;

public class ItemKCom : MonoBehaviour {

	public void HandHoverHome()
	{
		transform.localScale = Vector3.one * 1.1f;
		
	}
	
	public void HandHoverOut()
	{
		transform.localScale = Vector3.one;
	}
}
