// Stand-in for NGUI's UIEventTrigger (outside code, not available here).
// The OnClick/OnHover messages (sent with SendMessage, e.g. by HandMouse) fire the matching lists.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onHoverOver = new List<EventDelegate>();
    public List<EventDelegate> onHoverOut = new List<EventDelegate>();
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnHover(bool isOver) { EventDelegate.Execute(isOver ? onHoverOver : onHoverOut); }
    void OnClick() { EventDelegate.Execute(onClick); }
}
