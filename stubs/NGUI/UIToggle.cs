// Stand-in for NGUI's UIToggle (outside code, not available here).
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    [SerializeField] bool mIsActive;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // As NGUI: a change fires onChange; a toggle of a group is not turned off by itself, and turning it on turns the group's others off.
    public bool value { get { return mIsActive; } set { if (group == 0 || value) Set(value); } }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
            foreach (var other in FindObjectsOfType<UIToggle>()) if (other != this && other.group == group) other.Set(false);
        mIsActive = state;
        EventDelegate.Execute(onChange);
    }

    // The click that UICamera sends.
    void OnClick() { if (enabled) value = !value; }
}
