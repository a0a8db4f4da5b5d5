using UnityEngine;
using DG.Tweening;

/// <summary>
/// Mirrors the shared video onto the UITexture on this object each frame.
/// </summary>
public class AVRander : MonoBehaviour 
{
	UITexture texture;
	// Use this for initialization
	void Awake () 
	{
		texture = GetComponent<UITexture>();
	}

	// Update is called once per frame
	void Update ()
	{
		// Reads the shared player every frame, so AVVideoPlayer's Awake must run first or Instance
		// is null.
		texture.mainTexture = AVVideoPlayer.Instance.getTexture();
	}
}
