/*
 * Keeps one shared video player, starts playback from a URL, and stops it. While a video is
 * showing, each frame it copies the player's first texture into the UITexture set through
 * SetRanderTexture.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class AVVideoPlayer : MonoBehaviour
{
    UITexture randerTexture;
    bool isShow = false;

    private static AVVideoPlayer instance;

    //新方式
    [NonSerialized]
    public VixAvProVideoPlayer _mediaPlayer;

    public static AVVideoPlayer Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // The last component to run Awake becomes Instance. Until one has run, Instance is null.
        instance = this;

        _mediaPlayer = VixAvProVideoPlayer.newIt();
    }

    public void SetRanderTexture(UITexture rander)
    {
        randerTexture = rander;
    }
    public void ShowVideo(string url)
    {
        _mediaPlayer.Play(url);
        this.isShow = true;
    }

    public Texture getTexture()
    {
        return _mediaPlayer.MediaCom.TextureProducer.GetTexture(0);
    }
    public void CloseVideo()
    {
        this.isShow = false;
        _mediaPlayer.MediaCom.Control.CloseVideo();
    }

    void Update()
    {
        // The target may be set before or after ShowVideo. Nothing is copied until both conditions
        // hold.
        if (isShow && randerTexture != null)
        {
            randerTexture.mainTexture = _mediaPlayer.MediaCom.TextureProducer.GetTexture(0);
        }
    }
}
