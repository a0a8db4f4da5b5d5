/*
 * Holds scene references to the device, color and depth renderers, two tweens and a video player,
 * and exposes the most recently awakened instance through ins.
 */
using UnityEngine;

public class CtrlCom : MonoBehaviour
{
    public ImiDecive imiDevice;
    public ImiColorRenderer clrRder;
    public ImiDepthRenderer depRder;

    public TweenCom texTwCom;
    public TweenCom videoTwCom;

    public UnityEngine.Video.VideoPlayer vPlayer;

    public static CtrlCom ins;

    public void Awake()
    {
        ins = this;
    }
}
