/*
 * Sets the mainTexture of this object's UITexture component to a passed-in texture.
 */
using UnityEngine;

public class showTexture : MonoBehaviour
{
	void Start()
	{

	}


	void Update()
	{

	}

	public void showTex(Texture2D tex)
	{
		gameObject.GetComponent<UITexture>().mainTexture=tex;
	}
}
