/*
 * Wraps an AVPro MediaPlayer on a new GameObject of its own: newIt creates the object and adds
 * both components, and Play opens a path or URL on that player and starts playback.
 */
using RenderHeads.Media.AVProVideo;
using UnityEngine;

/// <summary>
/// AVPro 视频播放器的包装：一个独立物体上的 MediaPlayer
/// </summary>
public class VixAvProVideoPlayer : MonoBehaviour
{
    private MediaPlayer m_MediaCom;

    /// <summary>
    /// 底层 AVPro MediaPlayer
    /// </summary>
    public MediaPlayer MediaCom
    {
        get { return m_MediaCom; }
    }

    /// <summary>
    /// 新建一个播放器物体
    /// </summary>
    public static VixAvProVideoPlayer newIt()
    {
        GameObject go = new GameObject("VixAvProVideoPlayer");
        VixAvProVideoPlayer player = go.AddComponent<VixAvProVideoPlayer>();
        // m_MediaCom is set only here, so a VixAvProVideoPlayer added any other way has a null
        // MediaCom, and Play on it throws.
        player.m_MediaCom = go.AddComponent<MediaPlayer>();
        return player;
    }

    /// <summary>
    /// 打开地址并开始播放
    /// </summary>
    public void Play(string url)
    {
        m_MediaCom.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, url, true);
    }
}
