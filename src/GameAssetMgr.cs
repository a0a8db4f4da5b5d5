using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's assets by type and name. Each EAssetType has its own folder under Resources:
///   UIPrefab -> Prefab/UI/          UIItem -> Prefab/Item/        Effect -> Prefab/Effect/
///   GameObject -> Prefab/Model/     AudioClip -> Prefab/Audio/ (sound objects that AudioTip plays)
///   Menu -> Prefab/Menu/            DanceTxt -> Dance/            DanceCover -> Texture/DanceCover/
///   DanceBanner -> Texture/DanceBanner/   UITexOther -> Texture/Other/   UITexMedalIcon -> Texture/MedalIcon/
///   UITexExercise -> Texture/Exercise/    Motion -> Texture/Motion/      Audio -> Audio/ (clips)
///   VideoClip -> Video/             Vix -> Vix/                   TempAsset -> Temp/
/// The bundle argument names the AssetBundle the asset ships in (for dance texts, the dance's own
/// bundle). No bundle is built here, so a bundle is read as a subfolder of the type's folder.
/// </summary>
public static class GameAssetMgr
{
    static readonly Dictionary<EAssetType, string> folders = new Dictionary<EAssetType, string>
    {
        { EAssetType.UIPrefab, "Prefab/UI/" },
        { EAssetType.UIItem, "Prefab/Item/" },
        { EAssetType.DanceTxt, "Dance/" },
        { EAssetType.DanceCover, "Texture/DanceCover/" },
        { EAssetType.DanceBanner, "Texture/DanceBanner/" },
        { EAssetType.GameObject, "Prefab/Model/" },
        { EAssetType.AudioClip, "Prefab/Audio/" },
        { EAssetType.VideoClip, "Video/" },
        { EAssetType.TempAsset, "Temp/" },
        { EAssetType.Vix, "Vix/" },
        { EAssetType.Effect, "Prefab/Effect/" },
        { EAssetType.Menu, "Prefab/Menu/" },
        { EAssetType.Motion, "Texture/Motion/" },
        { EAssetType.Audio, "Audio/" },
        { EAssetType.UITexOther, "Texture/Other/" },
        { EAssetType.UITexMedalIcon, "Texture/MedalIcon/" },
        { EAssetType.UITexExercise, "Texture/Exercise/" },
    };

    /// <summary>
    /// Returns null (and logs) when the asset is not found. With Main.useBundle the bundle's copy
    /// (its subfolder) is preferred, otherwise the plain Resources copy; each falls back to the other.
    /// </summary>
    public static T LoadAsset<T>(EAssetType type, string name, string bundle = "") where T : Object
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("GameAssetMgr.LoadAsset: empty name for " + type);
            return null;
        }
        string folder = GetFolder(type);
        string plainPath = folder + name;
        string bundlePath = string.IsNullOrEmpty(bundle) ? null : folder + bundle + "/" + name;

        T asset = null;
        if (Main.useBundle && bundlePath != null)
        {
            asset = Resources.Load<T>(bundlePath);
        }
        if (asset == null)
        {
            asset = Resources.Load<T>(plainPath);
        }
        if (asset == null && !Main.useBundle && bundlePath != null)
        {
            asset = Resources.Load<T>(bundlePath);
        }
        if (asset == null)
        {
            Debug.LogError("GameAssetMgr.LoadAsset: " + typeof(T).Name + " not found: " + plainPath + (bundlePath != null ? " (bundle " + bundle + ")" : ""));
        }
        return asset;
    }

    /// <summary>
    /// The Resources folder (with a trailing slash) that holds assets of this type.
    /// </summary>
    static string GetFolder(EAssetType type)
    {
        string folder;
        return folders.TryGetValue(type, out folder) ? folder : "";
    }
}
