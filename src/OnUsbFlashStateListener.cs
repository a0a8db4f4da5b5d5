/*
 * Keeps the set of mounted USB paths, which the Java media controller changes from its own thread,
 * so every access to the list is locked. After each mount or unmount, a refresh of the USB dances
 * is queued for the main thread.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// U盘热插拔监听：媒体控制器在U盘挂载、卸载时回调（Java 线程）
/// </summary>
public class OnUsbFlashStateListener : AndroidJavaProxy
{
    private readonly List<string> mountedPaths = new List<string>();

    public OnUsbFlashStateListener() : base("com.vallanix.media.JXMediaController$OnUsbFlashStateChangeListener")
    {
    }

    /// <summary>
    /// 当前是否有U盘挂载
    /// </summary>
    public bool IsMountedUsb
    {
        get
        {
            lock (mountedPaths)
            {
                return mountedPaths.Count > 0;
            }
        }
    }

    /// <summary>
    /// 当前挂载的U盘路径
    /// </summary>
    public string[] MountedPaths
    {
        get
        {
            lock (mountedPaths)
            {
                // Returns a copy, so callers can read it without holding the lock.
                return mountedPaths.ToArray();
            }
        }
    }

    /// <summary>
    /// AndroidJavaProxy calls these methods by name, so onMounted and onUnmounted must keep the
    /// Java listener's names.
    /// </summary>
    void onMounted(string path)
    {
        lock (mountedPaths)
        {
            // A repeated mount of the same path is kept once.
            if (!mountedPaths.Contains(path))
            {
                mountedPaths.Add(path);
            }
        }
        UpdateUsbDances();
    }

    void onUnmounted(string path)
    {
        lock (mountedPaths)
        {
            mountedPaths.Remove(path);
        }
        UpdateUsbDances();
    }

    /// <summary>
    /// The USB area is filled again on the Unity main thread, where the menus read it.
    /// </summary>
    private static void UpdateUsbDances()
    {
        // Locked because the list is filled from the Java thread.
        lock (ImiMediaView.Instance.CallBackList)
        {
            ImiMediaView.Instance.CallBackList.Add(DanceNetwork.UpdateUsbDances);
        }
    }
}
