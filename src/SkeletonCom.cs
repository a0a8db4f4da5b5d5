/*
 * Places each listed transform at the matching position, up to the shorter list's length.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkeletonCom : MonoBehaviour {

    public List<Transform> m_trans;

    public void SetPos(List<Vector3> pos)
    {
        int count = pos.Count > m_trans.Count ? m_trans.Count : pos.Count;

        for (int i = 0; i < count; i++)
        {
            // Passing through Vector2 drops z, so every transform ends at world z = 0.
            Vector2 xz = pos[i];
            m_trans[i].position = xz;
        }
    }
}
