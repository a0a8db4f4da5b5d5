/*
 * Inspector references for the recording panel: the duration input, the time labels, and the start
 * and stop buttons.
 */
using UnityEngine;

public class UiRecordToolCom : MonoBehaviour
{
    public UIInput m_Input;
    public UILabel m_CurTime;
    public UILabel m_StartTime;
    public UILabel m_RecordTimes;
    public UIButton btn_Confirm;
    public UIButton btn_Stop;
}
