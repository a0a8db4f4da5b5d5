using UnityEngine;

/// <summary>
/// One tracked hand or foot marker of a rhythm-mode player. The screen moves it over the camera
/// image; the rhythm points test it for hits (CollierCKCom) while it is valid.
/// </summary>
public class RhythmHandCom : MonoBehaviour
{
    /// <summary>
    /// Effect shown around the marker once play has begun.
    /// </summary>
    public GameObject HandEff;

    /// <summary>
    /// Player (game area) the marker belongs to.
    /// </summary>
    public int m_AreaId;
    /// <summary>
    /// Tracked user id of that player.
    /// </summary>
    public int m_UserId;
    /// <summary>
    /// Skeleton joint the marker follows (7 left hand, 11 right hand, 15 left foot, 19 right foot).
    /// </summary>
    public int m_JointIndex;

    private bool b_Valid;

    /// <summary>
    /// A marker counts for hits only while it is enabled by Set and shown, so a hidden marker (no
    /// player tracked) never hits.
    /// </summary>
    public bool IsValid
    {
        get { return b_Valid && gameObject.activeInHierarchy; }
    }

    public void Set(int areaId, int userId, int jointIndex, bool isValid)
    {
        m_AreaId = areaId;
        m_UserId = userId;
        m_JointIndex = jointIndex;
        b_Valid = isValid;
    }
}
