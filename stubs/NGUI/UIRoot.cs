// Stand-in for NGUI's UIRoot (outside code, not available here): marks the root of the UI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
