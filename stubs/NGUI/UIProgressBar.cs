// Stand-in for NGUI's UIProgressBar (outside code, not available here).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;
    [SerializeField] protected float mAlpha = 1f;

    // Clamped to 0..1; a change fires onChange.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    // Applies to the bar's own widgets (foreground, background, thumb).
    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = value;
        }
    }
}
