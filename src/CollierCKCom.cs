/*
 * Reports when a hand object enters or leaves this zone through enterEvent and exitEvent, in one
 * of two modes chosen by m_CkMode. In mode 0, Unity trigger callbacks fire the events for
 * colliders tagged "Player". In mode 1, FixedUpdate polls the m_ckTrans list by distance and fires
 * an event only when the in-or-out status changes. FixedUpdate does nothing until SetTriggerCkMode
 * or SetDistanceCkMode has set b_setMode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollierCKCom : MonoBehaviour
{
    public Action<RhythmHandCom> enterEvent;
    public Action<RhythmHandCom> exitEvent;
    /// <summary>
    /// Last hand found in range. It is not cleared when no hand is in range, so the exit event
    /// reports that same hand.
    /// </summary>
    RhythmHandCom m_Target;
    public List<RhythmHandCom> m_ckTrans = new List<RhythmHandCom>();
    /// <summary>
    /// Holds -1 while a hand is in range and 1 while none is. SetDistanceCkMode sets it to 0, so
    /// the next poll always counts as a change.
    /// </summary>
    public int m_CurCkStatus;
    public int m_PreCkStatus;
    public int m_CkMode;
    public Transform m_CkFlag;
    public bool b_setMode = false;
    public bool b_exist = false;
    private void OnTriggerEnter(Collider colder)
    {
        if (m_CkMode != 0) return;
        if (colder.tag == "Player")
        {
            if (enterEvent != null)
            {
                // The argument is null when the collider has no RhythmHandCom.
                enterEvent(colder.GetComponent<RhythmHandCom>());
            }
        }
    }
    private void OnTriggerExit(Collider colder)
    {
        if (m_CkMode != 0) return;
        if (colder.tag == "Player")
        {
            if (exitEvent != null)
            {
                exitEvent(colder.GetComponent<RhythmHandCom>());
            }
        }
    }

    public void SetEnterEvent(Action<RhythmHandCom> _act, bool needClear = false)
    {
        if (needClear) enterEvent = null;
        // The handler replaces the old one rather than adding to it. needClear therefore only
        // matters when _act is null, where it removes the current handler.
        if (_act != null) enterEvent = _act;
    }

    public void SetExitEvent(Action<RhythmHandCom> _act, bool needClear = false)
    {
        if (needClear) exitEvent = null;
        if (_act != null) exitEvent = _act;
    }
    /// <summary>
    /// 使用物理碰撞形式触发
    /// </summary>
    public void SetTriggerCkMode()
    {
        m_CkMode = 0;
        b_setMode = true;
    }
    /// <summary>
    /// 使用距离触发
    /// </summary>
    /// <param name="ckObjs"></param>
    public void SetDistanceCkMode(List<RhythmHandCom> ckObjs)
    {
        m_CkMode = 1;
        m_ckTrans = ckObjs;
        m_CurCkStatus = 0;
        m_PreCkStatus = 0;
        b_setMode = true;
    }

    #region Update
    private void FixedUpdate()
    {
        if (!b_setMode||m_CkMode==0) return;

        b_exist = false;
        m_PreCkStatus = m_CurCkStatus;
        for (int i = 0; i < m_ckTrans.Count; i++)
        {
            if (m_ckTrans[i].IsValid)
            {
                // A hand is in range when it is nearer than m_CkFlag is. With the flag 2 units
                // away, a hand 1.5 units away gives 2.25 < 4 and counts. The first valid hand in
                // list order wins.
                if ((transform.position - m_ckTrans[i].transform.position).sqrMagnitude < (transform.position - m_CkFlag.position).sqrMagnitude)
                {
                    b_exist = true;
                    m_Target = m_ckTrans[i];
                    break;
                }
            }
        }
        m_CurCkStatus = b_exist ? -1 : 1;
        // No event fires until some hand has been in range at least once, because m_Target starts
        // null.
        if (m_CurCkStatus != m_PreCkStatus && m_Target != null)
        {
            if (b_exist)
            {
                if (enterEvent != null)
                {
                    enterEvent(m_Target);
                }
            }
            else
            {
                if (exitEvent != null)
                {
                    exitEvent(m_Target);
                }
            }
        }
    }
    #endregion
}
