/*
 * Drives a skeleton display made of child transforms. SetPos writes a list of joint positions onto
 * the transforms at 0.6 scale, GetPos undoes that scale, and SetImage swaps the body texture.
 * Every Update also redraws three LineRenderer polylines through fixed joint indices. Because
 * DrawLineRender reads world positions, the lines follow whatever SetPos last wrote.
 */
using UnityEngine;
using System.Collections.Generic;

public class BodyCom : MonoBehaviour
{
    public List<Transform> m_skeleton;
    public MeshRenderer m_bodyRender;

    public void SetImage(Texture2D tex)
    {
        if (m_bodyRender == null)
            return;

        // Renderer.material returns this renderer's own material instance, so the texture change
        // leaves the shared material asset untouched.
        Material mat = m_bodyRender.material;
        if (mat == null)
            return;

        mat.mainTexture = tex;
    }

    public void SetPos(List<Vector3> pos)
    {
        if (pos == null)
            return;
        // Only the overlapping count is written, and extra positions or extra joints are left as
        // they are; for example, 25 positions with 20 joints writes 20.
        int eCount = pos.Count > m_skeleton.Count ? m_skeleton.Count : pos.Count;
        for (int i = 0; i < eCount; i++)
        {
            // The Vector2 conversion drops z, so each joint gets z = 0 with x and y scaled by 0.6;
            // for example, (10, 5, 3) becomes (6, 3, 0).
            Vector2 p = pos[i];
            m_skeleton[i].localPosition = p * 0.6f;
        }
    }
    public List<Vector3> GetPos()
    {
        List<Vector3> pos = new List<Vector3>();
        for (int i = 0; i < m_skeleton.Count; i++)
        {
            // Dividing by 0.6 reverses SetPos, so (6, 3, 0) reads back as (10, 5, 0).
            pos.Add(m_skeleton[i].localPosition / 0.6f);
        }
        return pos;
    }

    public void DrawLineRender(bool draw)
    {
        if (!draw)
        {
            return;
        }

        // At least 20 joints are needed, since indices up to 19 are read. Joints 0, 7 and 15 must
        // carry a MeshRenderer whose material the line borrows. AddMissingComponent reuses an
        // existing LineRenderer, so calling this every frame doesn't stack components.
        LineRenderer r0 = NGUITools.AddMissingComponent<LineRenderer>(m_skeleton[0].gameObject);
        LineRenderer r1 = NGUITools.AddMissingComponent<LineRenderer>(m_skeleton[7].gameObject);
        LineRenderer r2 = NGUITools.AddMissingComponent<LineRenderer>(m_skeleton[15].gameObject);

        r0.material = m_skeleton[0].GetComponent<MeshRenderer>().material;
        r1.material = m_skeleton[7].GetComponent<MeshRenderer>().material;
        r2.material = m_skeleton[15].GetComponent<MeshRenderer>().material;

        // Each chain starts at the joint that owns its LineRenderer; chain 1 passes through joint
        // 2 and chain 2 through joint 0, which joins them to chain 0.
        Vector3[] points0 = new Vector3[]
        {
            m_skeleton[0].transform.position,
            m_skeleton[1].transform.position,
            m_skeleton[2].transform.position,
            m_skeleton[3].transform.position,
        };
        Vector3[] points1 = new Vector3[]
        {
            m_skeleton[7].transform.position,
            m_skeleton[6].transform.position,
            m_skeleton[5].transform.position,
            m_skeleton[4].transform.position,
            m_skeleton[2].transform.position,
            m_skeleton[8].transform.position,
            m_skeleton[9].transform.position,
            m_skeleton[10].transform.position,
            m_skeleton[11].transform.position,
        };
        Vector3[] points2 = new Vector3[]
        {
            m_skeleton[15].transform.position,
            m_skeleton[14].transform.position,
            m_skeleton[13].transform.position,
            m_skeleton[12].transform.position,
            m_skeleton[0].transform.position,
            m_skeleton[16].transform.position,
            m_skeleton[17].transform.position,
            m_skeleton[18].transform.position,
            m_skeleton[19].transform.position,
        };


        // widthMultiplier scales the whole width curve, so every line is drawn at 0.02 wide.
        r0.widthMultiplier = 0.02f;
        r1.widthMultiplier = 0.02f;
        r2.widthMultiplier = 0.02f;

        // positionCount must be set before SetPositions so that the whole array is used.
        r0.positionCount = points0.Length;
        r1.positionCount = points1.Length;
        r2.positionCount = points2.Length;

        r0.SetPositions(points0);
        r1.SetPositions(points1);
        r2.SetPositions(points2);
    }

    public void Update()
    {
        // The lines are rebuilt every frame so they follow joints moved by SetPos.
        DrawLineRender(true);
    }
}
