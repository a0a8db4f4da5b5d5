/*
 * Places a prefab of NGUI sprites, one per tracked point, and can link them with lines. CreateIt
 * builds the prefab under the scene's UIRoot and keeps a bone id. RefreshBones copies incoming
 * points into the sprites' local positions. When useLinerender is set, it then calls
 * DrawLineRender, which threads three LineRenderers through the sprites' world positions. Both
 * methods use fixed indices into bones, so the list order set in the prefab matters.
 */
using System.Collections.Generic;
using UnityEngine;

public class ImiSkeletonCom : MonoBehaviour
{
    public List<UISprite> bones = new List<UISprite>();
    bool isInited = false;
    public int m_BoneId = -1;
    public float boneLength = 200;
    public bool useLinerender = false;
    /// <summary>
    /// Returns the first UIRoot found in the loaded scenes, or null when there is none.
    /// </summary>
    public static GameObject GetUIRoot()
    {
        var root = GameObject.FindObjectOfType<UIRoot>();
        if (root != null) return root.gameObject;
        return null;
    }

    /// <summary>
    /// The loaded prefab must carry this component; otherwise comp is null and the Init call
    /// throws.
    /// </summary>
    public static ImiSkeletonCom CreateIt(int boneId)
    {
        var go = NGUITools.AddChild(GetUIRoot(), Resources.Load<GameObject>("ImiController/PlayerBones"));
        var comp = go.GetComponent<ImiSkeletonCom>();
        comp.Init(boneId);
        return comp;
    }

    /// <summary>
    /// Only a positive id is kept; zero or a negative id leaves m_BoneId at -1.
    /// </summary>
    void Init(int boneId)
    {
        if (boneId > 0)
        {
            this.m_BoneId = boneId;
        }
    }

    public void RefreshBones(Vector3[] pos, int boneId, Color clr)
    {
        // Touching indices 7 and 11 requires at least 12 entries in bones.
        bones[7].gameObject.SetActive(true);
        bones[11].gameObject.SetActive(true);
        // The loop runs over the shorter array: with 20 bones and 25 points the last 5 points are
        // ignored, and with 15 points bones 15 to 19 keep their old positions.
        var count = bones.Count < pos.Length ? bones.Count : pos.Length;
        for (int i = 0; i < count; i++)
        {
            // Only x and y are copied; z is forced to 0 so the sprites stay on the UI plane.
            this.bones[i].transform.localPosition = new Vector3(pos[i].x, pos[i].y, 0);
            bones[i].color = clr;
        }
        DrawLineRender(useLinerender);
    }

    public void SetColor(Color clr)
    {
        for (int i = 0; i < bones.Count; i++)
        {
            bones[i].color = clr;
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Needs at least 20 bones. AddMissingComponent reuses an existing LineRenderer, so repeated
    /// calls update the same three lines rather than adding more.
    /// </summary>
    public void DrawLineRender(bool draw)
    {
        if (!draw)
            return;


        // The three polylines are bones 0 to 3; 7 down to 4, through 2, then 8 to 11; and 15 down
        // to 12, through 0, then 16 to 19.
        var mainLine = bones[0].gameObject.AddMissingComponent<LineRenderer>();
        var LineRender1 = bones[7].gameObject.AddMissingComponent<LineRenderer>();
        var LineRender2 = bones[15].gameObject.AddMissingComponent<LineRenderer>();


        //1
        Vector3[] mainLinePostion = new Vector3[]
        {
            bones[0].transform.position,
            bones[1].transform.position,
            bones[2].transform.position,
            bones[3].transform.position
        };
        //2
        Vector3[] Line1Postion = new Vector3[]
        {
             bones[7].transform.position,
             bones[6].transform.position,
             bones[5].transform.position,
             bones[4].transform.position,
             bones[2].transform.position,
             bones[8].transform.position,
             bones[9].transform.position,
            bones[10].transform.position,
            bones[11].transform.position

        };
        //3

        Vector3[] Line2Postion = new Vector3[]
       {
            bones[15].transform.position,
            bones[14].transform.position,
            bones[13].transform.position,
            bones[12].transform.position,
            bones[0].transform.position,
            bones[16].transform.position,
            bones[17].transform.position,
            bones[18].transform.position,
            bones[19].transform.position

       };


        mainLine.widthMultiplier = 0.02f;
        LineRender1.widthMultiplier = 0.021f;
        LineRender2.widthMultiplier = 0.02f;

        // Each count is set to its array length before SetPositions, so every point is drawn.
        mainLine.positionCount = mainLinePostion.Length;
        LineRender1.positionCount = Line1Postion.Length;
        LineRender2.positionCount = Line2Postion.Length;

        mainLine.SetPositions(mainLinePostion);
        LineRender1.SetPositions(Line1Postion);
        LineRender2.SetPositions(Line2Postion);
    }
}
