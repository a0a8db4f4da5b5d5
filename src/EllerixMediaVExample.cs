/*
 * Starts network video playback through ImiMediaView as soon as the object starts, asking for 10%
 * of the file to be cached first, and has two private handlers that log play-state changes and
 * cache progress.
 */
using UnityEngine;

public class EllerixMediaVExample : MonoBehaviour {

    private ImiMediaView.PLAY_STATE playerState;
    private float preCacheRatio = 0.1f;

    // Use this for initialization
    void Start () {
        ImiMediaView.Instance.StartPlay("https://media.example/prod/201907/mp4/sample.mp4",preCacheRatio);
	}
	
	// Update is called once per frame
	void Update () {
        
    }

    private void OnMediaEvent(ImiMediaView.PLAY_STATE state)
    {
        this.playerState = state;
        Debug.Log("PLAY_STATE : " + state);
    }

    private void OnMediaCacheAvailable(int percentsAvailable)
    {
        Debug.Log("OnMediaCacheAvailable : " + percentsAvailable);
        // preCacheRatio 0.1 gives (int)(0.1f*100) = 10, so "preCache Finished" is logged only when
        // the reported percentage equals exactly 10; a jump from 9 to 11 would never log it.
        if(percentsAvailable == (int)(preCacheRatio*100))
        {
            Debug.Log("preCache Finished");
        }
    }
}
