// Stand-in for NGUI's UIScrollBar (outside code, not available here).
using UnityEngine;

public class UIScrollBar : UISlider
{
    [SerializeField] float mSize = 1f;

    public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}
