/*
 * Toggles its own game object and loads a named texture into a UITexture, keeping it so OnDestroy
 * can unload it; LoadTexture reports whether a texture was found.
 */
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    Texture tex;
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool LoadTexture(UITexture texture, string texName, EAssetType assetType)
    {
        tex = GameAssetMgr.LoadAsset<Texture>(assetType, texName);
        texture.mainTexture = tex;
        return tex != null;
    }

    void OnDestroy()
    {
        if (tex != null)
        {
            Resources.UnloadAsset(tex);
            tex = null;
        }
    }
}
