/*
 * Wraps the AVPro MediaPlayer on the same GameObject behind a static Instance set in Awake, so
 * callers need this Awake to have run first. RePlay and ReDownload first stop current playback or
 * download and then start the new one.
 */
using LitJson;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Networking;

public class MyMediaPlayer : MonoBehaviour
{
    public static MyMediaPlayer Instance;
    
    private RenderHeads.Media.AVProVideo.MediaPlayer player;

    /// <summary>
    /// Takes the first texture from the player's texture producer.
    /// </summary>
    public Texture Texture => player.TextureProducer.GetTexture(0);

    private void Awake()
    {
        Instance = this;
        
        player = GetComponent<RenderHeads.Media.AVProVideo.MediaPlayer>();
    }

    public void SetPlayTexture()
    {
    }

    public void RePlay(string path)
    {
        StopPlay();
        Play(path);
    }
    
    /// <summary>
    /// 开始播放
    /// </summary>
    public void Play(string path)
    {
        // The path may be a local absolute path or a URL; true starts playback once the video
        // opens.
        player.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, path, true);
    }
    
    /// <summary>
    /// 停止播放
    /// </summary>
    public void StopPlay()
    {
        player.CloseVideo();
    }

    public void ReDownload(string url,System.Action<string,string, float,string> onUpdate,System.Action onFinish,System.Action<string> onError)
    {
        StopDownload();
        Download(url,onUpdate,onFinish,onError);
    }
    
    public void Download(string url,System.Action<string,string, float,string> onUpdate,System.Action onFinish,System.Action<string> onError)
    {
        
    }

    public void StopDownload()
    {
    }

    /// <summary>
    /// Stops any download and the player when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        StopDownload();
        
        player.Stop();
    }
}
