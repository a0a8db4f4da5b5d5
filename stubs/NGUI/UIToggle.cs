// Stand-in for NGUI's UIToggle (outside code, not available here).
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    [SerializeField] bool mIsActive;

    public bool value { get { return mIsActive; } }
}
