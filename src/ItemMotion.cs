/*
 * Plays a motion card: a texture shown while a position tween runs. End then fires the callback
 * and plays the scale and alpha tweens. The path overload loads the texture, resets position,
 * scale and alpha to the tweens' start values, activates the object and sets IsPlaying. Close
 * unloads that texture, fires closeAct and hides the object. The position tween's length follows
 * the classic video speed.
 */
using System;
using UnityEngine;

public class ItemMotion : ItemBase
{
    public bool IsPlaying { get; private set; }

    public UITexture mTexShow;
    public TweenPosition mTweenPos;
    public TweenAlpha mTweenAlpha;
    public TweenScale mTweenScale;
    public Action endAct;
    Action closeAct;
    Texture motionTexture;
    /// <summary>
    /// -1 marks the base duration as not yet captured; the first ApplySpeed stores the tween's own
    /// duration here.
    /// </summary>
    float mBaseDuration = -1f;
    public void Go(Texture motion, Action eAct)
    {
        endAct = eAct;
        mTexShow.mainTexture = motion;
        // The duration is derived from the original tween duration on every call, so repeated Go or
        // SetDuration calls on one item keep the same length.
        ApplySpeed();
        mTweenPos.ResetToBeginning();
        mTweenPos.PlayForward();
    }

    public void Go(string path, Action eAct,Color color,Action closeAct)
    {
        endAct = eAct;
        this.closeAct = closeAct;

        motionTexture = GameAssetMgr.LoadAsset<Texture>(EAssetType.Motion, path.Trim());
        mTexShow.mainTexture = motionTexture;

        base.transform.localPosition = mTweenPos.from;
        base.transform.localScale = mTweenScale.from;
        mTexShow.alpha = mTweenAlpha.from;
            base.gameObject.SetActive(true);

            mTweenPos.ResetToBeginning();

            mTweenPos.PlayForward();
            IsPlaying = true;

    }

    public void SetDuration()
    {
        ApplySpeed();
    }

    private void ApplySpeed()
    {
        if (mBaseDuration < 0f)
        {
            mBaseDuration = mTweenPos.duration;
        }
        // For example, a base of 2 seconds at speed 1.5 gives a tween of about 1.33 seconds.
        mTweenPos.duration = mBaseDuration / GameManager.Ins.VideoSpeedClassic;
    }

    void ItemMotion_DanceRhythmEvent()
    {
    }


    void AutoSetSize()
    {
        // Fixes the height at 200 and scales the width by integer math; for example, 300 by 150
        // becomes 400 by 200.
        int originHeight = mTexShow.height;
        int originWidth = mTexShow.width;
        int scaleHeight = 200;
        int scaleWidth = 200 * originWidth / originHeight;
        mTexShow.width = scaleWidth;
        mTexShow.height = scaleHeight;
    }

    public void End()
    {
        if (endAct != null)
        {
            endAct();
        }

        mTweenScale.ResetToBeginning();
        mTweenScale.PlayForward();
        mTweenAlpha.ResetToBeginning();
        mTweenAlpha.PlayForward();
    }

    /// <summary>
    /// Disabling the tween component freezes it in place and enabling it continues from there.
    /// </summary>
    void GameProcessMgr_OnGameResume()
    {
        mTweenPos.enabled = true;
    }

    void GameProcessMgr_OnGamePaused()
    {
        mTweenPos.enabled = false;
    }

    public void Close()
    {
        IsPlaying = false;
        // Only a texture loaded by the path overload is stored here, so Close never unloads a
        // texture passed to Go directly.
        if (motionTexture != null)
        {
            Resources.UnloadAsset(motionTexture);
            motionTexture = null;
        }
        if(closeAct!=null)
        {
            closeAct();
        }
        base.gameObject.SetActive(false);
    }
}
