/*
 * Wraps NGUI tween components on the same GameObject so a caller can set up and restart a scale,
 * alpha, position or rotation tween in one call. Start caches the four components. Each Play
 * method checks its own component and sets the target, delay and duration. It optionally sets the
 * start value and adds a finished callback, then resets and plays forward.
 */
using UnityEngine;

/// <summary>
/// Tween三方控制器
/// </summary>
public class TweenCom : MonoBehaviour
{
    [HideInInspector]
    public TweenScale ts;
    [HideInInspector]
    public TweenAlpha ta;
    [HideInInspector]
    public TweenPosition tp;
    [HideInInspector]
    public TweenRotation tr;

    void Start()
    {
        // Components are looked up only here, so a Play call made before Start, or on an object
        // without that tween, logs an error and does nothing.
        ta = GetComponent<TweenAlpha>();
        ts = GetComponent<TweenScale>();
        tp = GetComponent<TweenPosition>();
        tr = GetComponent<TweenRotation>();
    }

    /// <summary>
    /// 播放tween方法_from:起始数值;_to:目标数值;_delay:Tween延迟;_duration:持续时间;onFinished：回调;isfromNow:当前状态开始
    /// </summary>
    public void PlayTweenScale(Vector3 _from, Vector3 _to, float _delay, float _duration, EventDelegate onFinished = null, bool isfromNow = false)
    {
        if (ts == null)
        {
            Debug.LogError("TweenScale is Null");
            return;
        }
        // With isfromNow set, from keeps whatever value it already had, so ResetToBeginning
        // restarts from that value rather than from _from.
        if (!isfromNow)
        {
            ts.from = _from;
        }
        ts.to = _to;
        ts.delay = _delay;
        ts.duration = _duration;
        if (onFinished != null)
        {
            ts.AddOnFinished(onFinished);
        }
        // Resetting before PlayForward makes every call replay from the start instead of
        // continuing a running or finished tween.
        ts.ResetToBeginning();
        ts.PlayForward();
    }

    /// <summary>
    /// 播放tween方法_from:起始数值;_to:目标数值;_delay:Tween延迟;_duration:持续时间;onFinished：回调;isfromNow:当前状态开始
    /// </summary>
    public void PlayTweenPos(Vector3 _from, Vector3 _to, float _delay, float _duration, EventDelegate onFinished = null, bool isfromNow = false)
    {
        if (tp == null)
        {
            Debug.LogError("TweenPosition is Null");
            return;
        }
        if (!isfromNow)
        {
            tp.from = _from;
        }
        tp.to = _to;
        tp.delay = _delay;
        tp.duration = _duration;
        if (onFinished != null)
        {
            tp.AddOnFinished(onFinished);
        }
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    /// <summary>
    /// 播放tween方法_from:起始数值;_to:目标数值;_delay:Tween延迟;_duration:持续时间;onFinished：回调;isfromNow:当前状态开始
    /// </summary>
    public void PlayTweenAlpha(float _from, float _to, float _delay, float _duration, EventDelegate onFinished = null, bool isfromNow = false)
    {
        // Same steps as the position version, with single float values for alpha.
        if (ta == null)
        {
            Debug.LogError("TweenAlpha is Null");
            return;
        }
        if (!isfromNow)
        {
            ta.from = _from;
        }
        ta.to = _to;
        ta.delay = _delay;
        ta.duration = _duration;
        if (onFinished != null)
        {
            ta.AddOnFinished(onFinished);
        }
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    /// <summary>
    /// 播放tween方法_from:起始数值;_to:目标数值;_delay:Tween延迟;_duration:持续时间;onFinished：回调;isfromNow:当前状态开始
    /// </summary>
    public void PlayTweenRotation(Vector3 _from, Vector3 _to, float _delay, float _duration, EventDelegate onFinished = null, bool isfromNow = false)
    {
        // Same steps again; from and to are rotation vectors.
        if (tr == null)
        {
            Debug.LogError("TweenRotation is Null");
            return;
        }
        if (!isfromNow)
        {
            tr.from = _from;
        }
        tr.to = _to;
        tr.delay = _delay;
        tr.duration = _duration;
        if (onFinished != null)
        {
            tr.AddOnFinished(onFinished);
        }
        tr.ResetToBeginning();
        tr.PlayForward();
    }

}
