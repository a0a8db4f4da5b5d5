/*
 * Lets the user pick a codec and a play mode with button handlers that store the choice in urlType
 * and playType and tint the chosen button yellow and the others white. OnClickStart then picks the
 * URL and branches on playType through the MyMediaPlayer singleton. Mode 0 plays the URL directly.
 * Mode 1 plays the URL's local copy once that file exists, checking from the download progress
 * callback. Mode 2 shows a progress bar and plays the local file only after the download finishes.
 */
using System.IO;
using UnityEngine;

public class Ctrl : MonoBehaviour
{
    private string h264Url = "https://media.example/constantURL/HHYZ_2K_H.264.mp4";
    private string h265Url = "https://media.example/constantURL/HHYZ_2K_H.265.mp4";

    public UISlider ProgressSlider;
    public UILabel ProgressLabel;
    public UITexture H264Texture;
    public UITexture H265Texture;
    public UITexture Online_AVProTexture;
    public UITexture OnlineTexture;
    public UITexture OfflineTexture;
    
    /// <summary>
    /// Set once mode 1 has switched to the local file, so later progress callbacks do not restart
    /// playback on each call.
    /// </summary>
    private bool online_Flag = false;

    private int urlType;//0:h264,1:h265
    private int playType;//0:online avpro,1:online,2:offline
    /// <summary>
    /// Progress UI starts hidden and reset; only mode 2 shows it. The logged folder is where local
    /// copies are looked up.
    /// </summary>
    private void Awake()
    {
        Debug.Log(Application.persistentDataPath);
        
        online_Flag = false;
        
        ProgressSlider.gameObject.SetActive(false);
        ProgressLabel.gameObject.SetActive(false);
        
        this.ProgressSlider.value = 0;
        this.ProgressLabel.text = "0MB/0MB 0MB/S";
    }

    private void Update()
    {
        
    }

    public void OnClickH264()
    {
        urlType = 0;
        H264Texture.color = Color.yellow;
        H265Texture.color = Color.white;
    }

    public void OnClickH265()
    {
        urlType = 1;
        H264Texture.color = Color.white;
        H265Texture.color = Color.yellow;
    }

    public void OnClickOnline_AVPro()
    {
        playType = 0;
        Online_AVProTexture.color = Color.yellow;
        OnlineTexture.color = Color.white;
        OfflineTexture.color = Color.white;
    }

    public void OnClickOnline()
    {
        playType = 1;
        Online_AVProTexture.color = Color.white;
        OnlineTexture.color = Color.yellow;
        OfflineTexture.color = Color.white;
    }

    public void OnClickOffline()
    {
        playType = 2;
        Online_AVProTexture.color = Color.white;
        OnlineTexture.color = Color.white;
        OfflineTexture.color = Color.yellow;
    }

    public void OnClickStart()
    {
        // Any urlType other than 0 picks H.265; with no button clicked, both fields stay 0, so
        // H.264 plays in mode 0.
        var url = urlType == 0 ? h264Url : h265Url;
        
        switch (this.playType)
        {
            case 0:
                MyMediaPlayer.Instance.RePlay(url);
                break;
            case 1:
                // Cleared on every start so a new mode 1 run can switch to its file again.
                online_Flag = false;
                MyMediaPlayer.Instance.ReDownload(url,(length, totalLength, progress, speed) =>
                {
                    this.ProgressLabel.text = length + "/"+totalLength +"  "+speed+"/S";
                    this.ProgressSlider.value = progress;

                    // Local copy name is the URL's file name, e.g. HHYZ_2K_H.264.mp4 in
                    // persistentDataPath; modes 1 and 2 both build this same path.
                    var targetPath = Application.persistentDataPath + "/" + Path.GetFileName(url);

                    // If a copy already exists, the first progress callback switches playback to
                    // it.
                    if (File.Exists(targetPath))
                    {
                        if (online_Flag) return;
                        MyMediaPlayer.Instance.RePlay(Application.persistentDataPath + "/" + Path.GetFileName(url));
                        online_Flag = true;
                    }
                },()=>{
                    
                },error =>
                {
                });
                break;
            case 2:
                // Playback stops first, so nothing plays until the download completes.
                MyMediaPlayer.Instance.StopPlay();
                ProgressSlider.gameObject.SetActive(true);
                ProgressLabel.gameObject.SetActive(true);
                ProgressSlider.value = 0;

                this.ProgressLabel.text = "0MB/0MB 0MB/S";

                MyMediaPlayer.Instance.ReDownload(url,(length, totalLength, progress, speed) =>
                {
                    this.ProgressLabel.text = length + "/"+totalLength +"  "+speed+"/S";
                    this.ProgressSlider.value = progress;
                },()=>{
                    // On finish the progress UI is hidden and reset to its Awake state before the
                    // local file plays.
                    ProgressSlider.gameObject.SetActive(false);
                    ProgressLabel.gameObject.SetActive(false);
                    ProgressSlider.value = 0;

                    this.ProgressLabel.text = "0MB/0MB 0MB/S";
                    
                    
                    MyMediaPlayer.Instance.RePlay(Application.persistentDataPath + "/" + Path.GetFileName(url));
                },error =>
                {
                });
                break;
        }
    }
}
