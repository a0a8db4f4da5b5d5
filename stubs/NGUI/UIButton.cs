// Stand-in for NGUI's UIButton (outside code, not available here).
// The OnClick message (sent with SendMessage) fires onClick while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}
