/*
 * Stores a device's name and info for a list entry. SetBig and SetSmall switch its sprite between
 * 800 and 400 pixels wide.
 */
using UnityEngine;

/// <summary>
/// 重置摄像头GameObject
/// </summary>
public class ItemDevice : MonoBehaviour
{
    public UISprite sprite;

    Vector3 startPosition;
    [HideInInspector]
    public string deviceName;
    [HideInInspector]
    public string deviceInfo;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Set(string name, string info)
    {
        deviceName = name;
        deviceInfo = info;
        Debug.LogError(name);
    }

    public void SetBig()
    {
        sprite.width = 800;
    }

    public void SetSmall()
    {
        sprite.width = 400;
    }
}
