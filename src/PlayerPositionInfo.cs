/*
 * Player position labels, with None as the zero default.
 */
using UnityEngine;


public enum PlayerPositionInfo
{
    None = 0,
    Left,
    Right,
    Center,
    Forward, Backward,
}
