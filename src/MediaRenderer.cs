/*
 * Each frame, when the global config enables AVPro, this object's UITexture shows the texture that
 * ImiMediaView returns, and Awake sets the scale once for the platform.
 */
using UnityEngine;

public class MediaRenderer : MonoBehaviour
{
    private UITexture texture;

    private void Awake()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
        {
            texture = GetComponent<UITexture>();
            
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // A y scale of -1 flips the image vertically in the Windows editor.
                this.transform.localScale = new Vector3(1, -1, 1);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    void Update()
    {
        if (GlobalGameConfig.Ins.UseAVProVideo)
            texture.mainTexture = ImiMediaView.Instance.GetAvProTexture;
    }
}
