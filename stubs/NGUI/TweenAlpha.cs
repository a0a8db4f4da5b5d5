// Stand-in for NGUI's TweenAlpha (outside code, not available here).
// Target: the UIWidget or UIPanel on this object, else the first UIWidget below it.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float a = Mathf.Lerp(from, to, factor);
        UIWidget w = GetComponent<UIWidget>();
        UIPanel p = w == null ? GetComponent<UIPanel>() : null;
        if (w == null && p == null) w = GetComponentInChildren<UIWidget>();
        if (w != null) w.alpha = a;
        else if (p != null) p.alpha = a;
    }
}
