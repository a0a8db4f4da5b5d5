using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// 视频播放组件：包装同一物体上的 Unity VideoPlayer，时间单位为秒
/// </summary>
public class VixVideoPlayer : MonoBehaviour
{
    private VideoPlayer m_Video;

    /// <summary>
    /// 底层 VideoPlayer，没有时添加
    /// </summary>
    public VideoPlayer video
    {
        get
        {
            if (m_Video == null)
            {
                m_Video = NGUITools.AddMissingComponent<VideoPlayer>(gameObject);
            }
            return m_Video;
        }
    }

    /// <summary>
    /// 设置视频来源（Url 来源时 url 为地址）；渲染方式由播放器所在的相机决定
    /// </summary>
    public void Set(VideoSource source, string url, VideoRenderMode renderMode)
    {
        video.source = source;
        if (source == VideoSource.Url)
        {
            video.url = url;
        }
        video.Prepare();
    }

    public void Play()
    {
        video.Play();
    }

    public void Pause()
    {
        video.Pause();
    }

    public void Stop()
    {
        video.Stop();
    }

    public bool IsPlaying
    {
        get { return video.isPlaying; }
    }

    /// <summary>
    /// 当前播放位置（秒）
    /// </summary>
    public double Time
    {
        get { return video.time; }
        set { video.time = value; }
    }

    /// <summary>
    /// 视频总长（秒）
    /// </summary>
    public double Length
    {
        get { return video.length; }
    }
}
