/*
 * Popup label that shows a message, then calls Close by name after the given number of seconds.
 */
using UnityEngine;

public class PopupMsg : BaseT<PopupMsg>
{
    public UILabel m_msg;

    private float showTime = 0;

    public void Init(string msg, float delay)
    {

        showTime = delay;
        m_msg.text = msg;
        Invoke("Close", showTime);
    }
}
