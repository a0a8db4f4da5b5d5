using UnityEngine;

/// <summary>
/// Game-wide constants: the judge grades of a scored move, and the UI root.
/// </summary>
public static class ConstGame
{
    public enum GameJudge
    {
        None,
        Miss,
        A_Miss,
        OK,
        Good,
        Great,
        Perfect,
        PoorJudge,
    }

    public static GameObject UIRootObj()
    {
        return GameUIRoot.Root;
    }
}
