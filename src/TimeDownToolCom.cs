/*
 * Inspector references for the countdown: the number label and the closing alpha tween.
 */
using UnityEngine;

public class TimeDownToolCom : MonoBehaviour
{
    public UILabel m_Num;
    public TweenAlpha m_tAlpha;
}
