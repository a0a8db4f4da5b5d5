// Stand-in for NGUI's UIToggle (outside code, not available here).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    [SerializeField] bool mIsActive;

    // Set: what a click does (tests click; NGUI then raises onChange, which a scene wires to its handler).
    public bool value { get { return mIsActive; } set { mIsActive = value; } }
}
