using UnityEngine;

/// <summary>
/// 资源管理：常驻对象 "ResourceManager"，持有 AssetBundle 加载器。
/// No bundle file is opened here (GameAssetMgr reads a bundle's assets from its Resources
/// subfolder), so unloading the bundles releases the assets loaded from them.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    private static ResourceManager instance;

    public static ResourceManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("ResourceManager");
                if (go == null)
                {
                    go = new GameObject("ResourceManager");
                }
                instance = NGUITools.AddMissingComponent<ResourceManager>(go);
            }
            return instance;
        }
    }

    public readonly AssetBundleLoader assetBundleLoader = new AssetBundleLoader();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// AssetBundle 加载器
    /// </summary>
    public class AssetBundleLoader
    {
        /// <summary>
        /// 卸载全部 AssetBundle 及从中加载的资源
        /// </summary>
        public void UnloadAllAssetBundle()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
