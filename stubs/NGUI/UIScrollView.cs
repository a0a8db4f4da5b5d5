// Stand-in for NGUI's UIScrollView (outside code, not available here): src only passes it around.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
}
