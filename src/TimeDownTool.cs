/*
 * Countdown popup. StartIt stores a callback and a second count, then starts a coroutine that
 * shows each remaining second. At zero the coroutine runs the callback and closes, optionally
 * after an alpha fade.
 */
using FENRELIO.Recorder;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimeDownTool : BaseT<TimeDownTool>
{
    public TimeDownToolCom com;

    public Action m_Onfinish;
    public int m_Time;
    bool hasTween;
    public void StartIt(Action onFinish, int time, bool ta = false, bool showNum = true)
    {
        m_Onfinish = onFinish;
        m_Time = time;
        hasTween = ta;
        // false hides the number label; true leaves the label as it was.
        if (!showNum)
        {
            com.m_Num.enabled = showNum;
        }
        StartCoroutine("CoroutineTime");
    }

    IEnumerator CoroutineTime()
    {
        // A count of 0 or less skips the display and runs the callback at once.
        while (m_Time > 0)
        {
            com.m_Num.text = m_Time.ToString();
            yield return new WaitForSeconds(1);
            m_Time--;
        }
        if (m_Onfinish != null)
        {
            m_Onfinish();
        }
        // With the fade, Close runs when the alpha tween finishes instead of immediately.
        if (hasTween)
        {
            com.m_tAlpha.ResetToBeginning();
            com.m_tAlpha.AddOnFinished(Close);
            com.m_tAlpha.PlayForward();
        }
        else
        {
            Close();
        }
    }
}
