// Stand-in for NGUI's UILabel (outside code, not available here).
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] Color mEffectColor = Color.black;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }
}
