/*
 * Keeps at most one loading overlay: ShowLoading builds it from the ItemLoading UI asset under the
 * UI root, and CloseLoading destroys it.
 */
using UnityEngine;

public class ItemLoading : MonoBehaviour
{
    private static ItemLoading loading = null;

    private Coroutine tipCor;
    
    public static void ShowLoading()
    {
        if(loading == null)
        {
            loading = GameObject.Instantiate(GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemLoading"), GameUIRoot.Root.transform).GetComponent<ItemLoading>();
        }
    }

    public static void CloseLoading()
    {
        if(loading != null)
        {
            Destroy(loading.gameObject);
            // Clearing the static reference lets the next ShowLoading create a fresh overlay.
            loading = null;
        }
    }
}
