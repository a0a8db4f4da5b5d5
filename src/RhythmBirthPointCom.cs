using UnityEngine;

/// <summary>
/// A place where rhythm points are born. The screen places it from the RhythmModePoint table; the
/// rhythm points opened on it are shown at its position, with their tip coming from tipDir.
/// </summary>
public class RhythmBirthPointCom : MonoBehaviour
{
    public int m_Id;
    /// <summary>
    /// Direction the tip comes from: 0 up, 1 right, 2 down, 3 left.
    /// </summary>
    public int m_TipDir;

    public void Init(int id, Vector3 localPos, int tipDir)
    {
        m_Id = id;
        m_TipDir = tipDir;
        transform.localPosition = localPos;
    }

    /// <summary>
    /// Unit vector of a direction index (0 up, 1 right, 2 down, 3 left), as the tip and slide
    /// directions use.
    /// </summary>
    public static Vector3 DirVector(int dir)
    {
        switch (dir)
        {
            case 1:
                return Vector3.right;
            case 2:
                return Vector3.down;
            case 3:
                return Vector3.left;
            case 0:
            default:
                return Vector3.up;
        }
    }
}
