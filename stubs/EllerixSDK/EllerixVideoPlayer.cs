// Stand-in for EllerixVideoPlayer, the video player of the Ellerix (IMI) SDK (outside code, not available here).
// Nothing is decoded: setting a URI starts playing it and clearing it stops.
using UnityEngine;

public class EllerixVideoPlayer
{
    public enum STATE
    {
        Stopped,
        Playing,
        Finished,
    }

    private static EllerixVideoPlayer instance;
    private string uri = string.Empty;

    public static EllerixVideoPlayer Instance => instance ?? (instance = new EllerixVideoPlayer());

    public Camera mainCamera;
    public bool backgroundVideo;
    public bool isNetVideo;

    public STATE playerState { get; private set; }
    public bool isPlaying => playerState == STATE.Playing;

    public string videoUri
    {
        get { return uri; }
        set
        {
            uri = value ?? string.Empty;
            playerState = uri.Length > 0 ? STATE.Playing : STATE.Stopped;
        }
    }
}
