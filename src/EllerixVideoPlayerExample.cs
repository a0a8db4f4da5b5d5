/*
 * Configures the shared EllerixVideoPlayer to play a network video in the background on the given
 * camera, and starts a network quality check if none has run. Each frame it clears the video when
 * playback finishes, logs network speed at a fixed interval, and on Escape clears the video and
 * waits for playback to stop before calling ApplicationQuit.QuitGame.
 */
using UnityEngine;

public class EllerixVideoPlayerExample : MonoBehaviour {
    private float lastInterval;
    public float UpdateNetSpeedInterval = 0.5f;
    bool waitQuit = false;
    public Camera cam;
    // Use this for initialization
    void Start () {
        EllerixVideoPlayer.Instance.mainCamera = cam;
        EllerixVideoPlayer.Instance.backgroundVideo = true;
        EllerixVideoPlayer.Instance.isNetVideo = true;
	    EllerixVideoPlayer.Instance.videoUri = "https://media.example/prod/201907/mp4/sample.mp4";
        if (EllerixNetTool.Instance.netCheckState == EllerixNetTool.NetCheckState.NOT_CHECK)
        {
            EllerixNetTool.Instance.CheckingNetQuality();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.Escape))
        {
            EllerixVideoPlayer.Instance.videoUri = string.Empty;
            waitQuit = true;
        } 
        // Quitting waits until the player reports it has stopped playing, so clearing videoUri
        // must end playback first. waitQuit never resets, so QuitGame runs on every frame after
        // that until the app exits.
        if (waitQuit && !EllerixVideoPlayer.Instance.isPlaying)
        {
            ApplicationQuit.QuitGame();
        }
        
        if (EllerixVideoPlayer.Instance.playerState == EllerixVideoPlayer.STATE.Finished)
        {
            EllerixVideoPlayer.Instance.videoUri = string.Empty;
        }
        
        // realtimeSinceStartup ignores time scale. lastInterval starts at 0, so the first speed
        // log appears after 0.5 s and later logs follow about every 0.5 s.
        if (Time.realtimeSinceStartup > lastInterval+UpdateNetSpeedInterval)
        {
            Debug.Log("curent net speed : "+EllerixNetTool.Instance.netSpeed+" kb/s");
            lastInterval = Time.realtimeSinceStartup;
            if (EllerixNetTool.Instance.netCheckState == EllerixNetTool.NetCheckState.CHECKED)
            {
                Debug.Log("curent net Quality : " + EllerixNetTool.Instance.netConnectionQuality + ",kbps = " + EllerixNetTool.Instance.kbps);
            }              
        }  
	}
}
