/*
 * Each frame, once more than m_UpdateSpace milliseconds have passed since the last redraw, it
 * places marker objects at the main and sub players' joint positions taken from the player
 * manager. Each list is first hidden entirely, then its first 20 objects are moved to scaled joint
 * coordinates and shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class showSkeleton : MonoBehaviour {

    //骨架条
    public List<GameObject> MainList;
    public List<GameObject> SUbList;

    //显示小球时间
    private long m_UpdateTimes;
    [Title("骨架更新频率（毫秒）", "white")]
    public long m_UpdateSpace = 10;
    float size = 50;

    // Use this for initialization
    void Start () {
        // Ticks are 100 ns each, so dividing by 10000 gives milliseconds, the unit m_UpdateSpace
        // uses.
        m_UpdateTimes = System.DateTime.Now.ToUniversalTime().Ticks / 10000;
    }

    // Update is called once per frame
    void Update () {
        UpdateSkeletonRander();
    }
    public void UpdateSkeletonRander()
    {
        // The comparison is strict, so with the default 10 a redraw happens once 11 ms or more
        // have elapsed, and never more often than Update runs.
        if (System.DateTime.Now.ToUniversalTime().Ticks / 10000 - m_UpdateTimes > m_UpdateSpace)
        {
            //渲染主玩家骨架
            int mainId = IMIPlayerManager.Instance.GetMainPlayerId();
            if (mainId != -1)
            {
                IPlayerInfo main = IMIPlayerManager.Instance.GetPlayerInfoByID(mainId);

                if (main != null)
                {
                    for (int i = 0; i < MainList.Count; i++)
                    {
                        MainList[i].SetActive(false);
                    };

                    // Joints scale by size and x shifts by 60, so a joint at (1, 2, 0) lands at
                    // (110, 100, 0); MainList needs at least 20 entries.
                    for (int i = 0; i < 20; i++)
                    {
                        MainList[i].transform.position = new Vector3(main.GetPlayerJointsPos()[i].x * size + 60, main.GetPlayerJointsPos()[i].y * size, main.GetPlayerJointsPos()[i].z * size);
                        MainList[i].SetActive(true);
                    };
                }
            }


            // 渲染次玩家骨架
            int subId = IMIPlayerManager.Instance.GetSubPlayerId();
            if (subId != -2)
            {
                IPlayerInfo sub = IMIPlayerManager.Instance.GetPlayerInfoByID(subId);

                if (sub != null)
                {
                    for (int i = 0; i < SUbList.Count; i++)
                    {
                        SUbList[i].SetActive(false);
                    };

                    for (int i = 0; i < 20; i++)
                    {
                        SUbList[i].transform.position = new Vector3(sub.GetPlayerJointsPos()[i].x * size + 30, sub.GetPlayerJointsPos()[i].y * size, sub.GetPlayerJointsPos()[i].z * size);
                        SUbList[i].SetActive(true);
                    };
                }
            }


            m_UpdateTimes = System.DateTime.Now.ToUniversalTime().Ticks / 10000;
        }
    }
}
