/*
 * Draws debug dots for two tracked players' skeletons. The view is created lazily from a Resources
 * prefab on first access to Ins and kept across scene loads. While shown, each frame moves twenty
 * joint objects per player to the joint positions read from IMIPlayerManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImiSkeletonShow : MonoBehaviour
{
    public List<GameObject> mJoints;
    public List<GameObject> sJoints;
    private static ImiSkeletonShow ins;
    public float m_size = 100f; 
    private bool m_show = true;

    private static ImiSkeletonShow ShowNGUI()
    {
        GameObject obj = NGUITools.AddChild(null, Resources.Load<GameObject>("DebugTools/Imi_Skeleton_View/ImiSkeletonView"));
        ImiSkeletonShow script = obj.GetComponent<ImiSkeletonShow>();

        return script;
    }

    public static ImiSkeletonShow Ins
    {
        get
        {
            if (ins == null)
            {
                ins = ImiSkeletonShow.ShowNGUI();
            }
            return ins;
        }
    }

    public void ShowUI(bool isShow)
    { 
        // Showing or hiding also resets the scale factor to its default of 100.
        m_size = 100;
        m_show = isShow;
        foreach (GameObject item in mJoints)
        {
            item.SetActive(isShow);
        }
        foreach (GameObject item in sJoints)
        {
            item.SetActive(isShow);
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (m_show)
        {
            // Both lists and the joint arrays must hold at least 20 entries, because the loops
            // index 0 to 19 without checks.
            if (sJoints == null || mJoints == null)
            {
                return;
            }
            int mainPlayerId = IMIPlayerManager.Instance.GetMainPlayerId();
            if (mainPlayerId > 0)
            {
                Vector3[] mPlayerPosArry = IMIPlayerManager.Instance.GetMainPlayerInfo().GetPlayerJointsPos();
                for (int i = 0; i < 20; ++i)
                {
                    // Joint x and y are multiplied by m_size and z is dropped. For example, a
                    // joint at (0.5, -0.2) with size 100 lands at (50, -20, 0).
                    mJoints[i].transform.localPosition = new Vector3(mPlayerPosArry[i].x * m_size, mPlayerPosArry[i].y * m_size, 0);
                }
            }
            else
            {
                for (int i = 0; i < 20; ++i)
                {
                    // When there is no main player (the id is not above zero), the dots are parked
                    // at x = 1000 instead of being deactivated.
                    mJoints[i].transform.localPosition = new Vector3(1000, 0, 0);
                }
            }
            int subPlayerId = IMIPlayerManager.Instance.GetSubPlayerId();
            if (subPlayerId > 0)
            {
                Vector3[] sPlayerPosArry = IMIPlayerManager.Instance.GetSubPlayerInfo().GetPlayerJointsPos();
                for (int i = 0; i < 20; ++i)
                {
                    sJoints[i].transform.localPosition = new Vector3(sPlayerPosArry[i].x * m_size, sPlayerPosArry[i].y * m_size, 0);
                }
            }
            else
            {
                // The sub player's dots are parked the same way, so old positions don't stay on
                // screen.
                for (int i = 0; i < 20; ++i)
                {
                    sJoints[i].transform.localPosition = new Vector3(1000, 0, 0);
                }
            }

        }
    }
}
