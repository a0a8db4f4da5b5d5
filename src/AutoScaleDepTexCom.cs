/*
 * Each frame this component resolves one tracked user, either from a game-area slot or as the main
 * player, and reads a chosen skeleton joint for that user. It can move its parent so the joint's
 * depth-image point lines up with an initial picture position. It can also scale m_ScaleTran from
 * the joint's depth, clamped to m_ScaleRange. ScreenSize and m_initialPicPos feed every position
 * calculation and are set through SetScreenSize and SetInitPicPos; ScreenSize can also be set on
 * the component.
 */
using System;
using DG.Tweening;
using HjStream;
using UnityEngine;

public class AutoScaleDepTexCom : MonoBehaviour
{
    public int m_trackingAreaId;
    /// <summary>
    /// User id resolved in Update; a value of zero or less means there is nobody to track.
    /// </summary>
    int m_trackingId;

    [TitleAttribute("是否锁定位置", "#FFFFFF")]
    public bool IfSetPosition = true;
    [TitleAttribute("是否锁定大小", "#FFFFFF")]
    public bool IfSetScale = true;

    //初始参考点，通过度目标进行
    Vector2 m_initialPicPos;


    public Vector2 ScreenSize;

    HjStream.ImiVector4I m_tracking2DPos;

    [TitleAttribute("锁定关节点ID", "#FFFFFF")]
    public int m_trackingBoneId;

    public Transform m_ScaleTran;

    public Vector2 m_ScaleRange;

    [TitleAttribute("区域或主控", "#FFFFFF")]
    [Range(0, 1)]
    public int b_AreaOrMain;

    public void SetScreenSize(int width, int height)
    {
        ScreenSize = new Vector2(width, height);
    }
    public void SetInitPicPos(Vector2 picPos)
    {
        m_initialPicPos = picPos;
    }

    void Start()
    {
        // A negative bone id is raised to 0 so it can index the joint and skeleton arrays.
        if (m_trackingBoneId < 0)
            m_trackingBoneId = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //尝试获得主控或游戏者id
        if (b_AreaOrMain == 0)
        {
            if (IMICustom.Ins.GameAreas == null)
            {
                return;
            }
            // An area index past the end of the list returns without touching m_trackingId,
            // position or scale.
            if (IMICustom.Ins.GameAreas.Count <= m_trackingAreaId)
            {
                return;
            }
            m_trackingId = IMICustom.Ins.GameAreas[m_trackingAreaId].User_Id;
        }
        else
        {
            m_trackingId = IMIPlayerManager.Instance.GetMainPlayerId();
        }

        //跟踪不了情况
        if (m_trackingId <= 0)
        {
            // With nobody tracked, distance 2 gives 1.8 / 2 = 0.9, which SetScale then clamps into
            // m_ScaleRange.
            if (IfSetScale)
                SetScale(2);
            return;
        }   

        //尝试获取控制者骨骼id，并进行位置和缩放设置
        var player = IMIPlayerManager.Instance.GetPlayerInfoByID(m_trackingId);
        if (player == null)
        {
            return;
        }
        if (!player.GetPlayerTracked())
        {
            return;
        }
        var jointPos = player.GetPlayerJointsPos()[m_trackingBoneId];

        {
            if (IfSetPosition)
            {
                var skeletonPos = player.GetSkeletons()[m_trackingBoneId].positionV4;
                // Projects the skeleton point to pixel coordinates at ScreenSize resolution and
                // writes them into m_tracking2DPos.
                HjUtils.SkeletonPoint2DepthPoint(skeletonPos, (int)ScreenSize.x, (int)ScreenSize.y, ref m_tracking2DPos);

                var trackingPos = TurnZB(new Vector3(m_tracking2DPos.x, m_tracking2DPos.y, m_tracking2DPos.z), (int)ScreenSize.x, (int)ScreenSize.y);
                SetPosition(m_tracking2DPos.x, m_tracking2DPos.y);
            }


            if (IfSetScale)
                SetScale(jointPos.z);

        }


    }




    void SetScale(float distance)
    {
        // Scale falls as the user moves away: at distance 0.9, j is 2, and with a range of (0.5,
        // 1.5) that clamps to 1.5.
        var j = 1.8f / distance;
        float final = j < m_ScaleRange.x ? m_ScaleRange.x : j > m_ScaleRange.y ? m_ScaleRange.y : j;


        m_ScaleTran.localScale = new Vector3(final, final, 1);
    }


    void SetPosition(float _x, float _y)
    {
        // Moving the joint right lowers x. On 640x480 with an initial position of (0,0), a joint
        // at x = 320 gives 0 - 320 + 320 = 0.
        float x = m_initialPicPos.x - _x + ScreenSize.x / 2;
        float y = m_initialPicPos.y - _y + ScreenSize.y / 2;



        transform.parent.localPosition = new Vector3(x, y, 0);
    }
    Vector3 TurnZB(Vector3 ori, int Length, int Height)
    {
        // Moves the origin to the image centre and flips y; Length / 2 is integer division. On
        // 640x480, (400,100) becomes (80,140).
        float x = ori.x - Length / 2;
        float y = ori.y - Height / 2;
        return new Vector3(x, -y, 0);
    }
}
