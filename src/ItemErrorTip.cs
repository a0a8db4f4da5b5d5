/*
 * Keeps one shared error popup. Show builds it from the ItemErrorTips prefab under the UI root on
 * first use and then only updates its text; Close destroys it, so the next Show builds a new one.
 */
using UnityEngine;

public class ItemErrorTip : MonoBehaviour
{
    static ItemErrorTip itemTip = null;

    [SerializeField]
    UILabel tip;

    public static void Show(string errorTip)
    {
        if (itemTip == null)
        {
            var go = NGUITools.AddChild(GameUIRoot.Root.gameObject, GameAssetMgr.LoadAsset<GameObject>(EAssetType.UIItem, "ItemErrorTips", ""));
            itemTip = go.GetComponent<ItemErrorTip>();
        }
        itemTip.Init(errorTip);
    }

    public static void Close()
    {
        if (itemTip != null)
        {
            if (itemTip.gameObject != null)
                Destroy(itemTip.gameObject);
            itemTip = null;
        }
    }

    void Init(string errorTip)
    {
        tip.text = errorTip;
    }
}
