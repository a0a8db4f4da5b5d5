// Stand-in for NGUI's UIPanel (outside code, not available here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth;
    [SerializeField] Vector2 mClipOffset;
    // Clip region: x, y centre; z, w size. A zero size means the panel does not clip and sees the whole screen.
    [SerializeField] Vector4 mClipRange;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    public Vector2 GetViewSize()
    {
        if (mClipRange.z > 0f && mClipRange.w > 0f) return new Vector2(mClipRange.z, mClipRange.w);
        return new Vector2(Screen.width, Screen.height);
    }
}
