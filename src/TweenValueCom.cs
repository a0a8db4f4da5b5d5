/*
 * Finds the alpha, scale and position tweens on the same object, if present, and drives them
 * together: replaying them from the start, rewinding them, or turning them on and off. Each call
 * skips any tween that is absent.
 */
using UnityEngine;
using DG.Tweening;

public class TweenValueCom : MonoBehaviour {

    [HideInInspector]
    public TweenAlpha mTA = null;
    [HideInInspector]
    public TweenScale mTS = null;
    [HideInInspector]
    public TweenPosition mTP = null;

    // Use this for initialization
    void Start ()
    {
        // The lookups happen in Start, so calls made earlier find null fields and do nothing.
        mTA = GetComponent<TweenAlpha>();
        mTP = GetComponent<TweenPosition>();
        mTS = GetComponent<TweenScale>();
	}

    public void Play()
    {
        // Resetting before PlayForward makes every Play start from the first value instead of
        // carrying on from where the tween stopped.
        if (mTA != null) { mTA.ResetToBeginning(); mTA.PlayForward(); }
        if (mTS != null) { mTS.ResetToBeginning(); mTS.PlayForward(); }
        if (mTP != null) { mTP.ResetToBeginning(); mTP.PlayForward(); }
    }
    public void Reset()
    {
        if (mTA != null) mTA.ResetToBeginning();
        if (mTS != null) mTS.ResetToBeginning();
        if (mTP != null) mTP.ResetToBeginning();
    }
    public void SetDisable()
    {
        // Turning a tween off stops it in place and does not rewind it.
        if (mTA != null) mTA.enabled = false;
        if (mTS != null) mTS.enabled = false;
        if (mTP != null) mTP.enabled = false;
    }
    public void SetEnable()
    {
        if (mTA != null) mTA.enabled = true;
        if (mTS != null) mTS.enabled = true;
        if (mTP != null) mTP.enabled = true;
    }

}
