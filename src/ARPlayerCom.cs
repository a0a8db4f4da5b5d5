using System.Collections.Generic;
using HjStream;
using IMI.SDK;
using IMI.SDK.Client;
using UnityEngine;

/// <summary>
/// One player's half of the two-player rhythm screen: the camera picture (depth or colour) cut to
/// that player, and the four markers (left hand, right hand, left foot, right foot) that follow
/// the player's joints and hit the rhythm points.
/// </summary>
public class ARPlayerCom : MonoBehaviour
{
    public ImiDepthRenderer depthRenderer;
    public ImiColorRenderer colorRenderer;
    public UITexture m_TexPlayer;
    /// <summary>
    /// Left hand, right hand, left foot, right foot.
    /// </summary>
    public List<RhythmHandCom> handComs = new List<RhythmHandCom>();

    private Vector2 m_TextureSize;
    private int m_UserId = -1;
    private ImiVector4I picPos;

    // Joints the markers follow, in handComs order.
    static readonly XJ_POSE[] Joints =
    {
        XJ_POSE.kJointWristLeft, XJ_POSE.kJointWristRight, XJ_POSE.kJointAnkleLeft, XJ_POSE.kJointAnkleRight
    };

    /// <summary>
    /// Shows the picture of the chosen type (PICTURE_TYPE: 0 depth, 1 colour) at the texture size
    /// and hides the markers and their effects until play begins.
    /// </summary>
    public void Init(int picType, Vector2 textureSize)
    {
        m_TextureSize = textureSize;
        if (m_TexPlayer != null)
        {
            m_TexPlayer.width = (int)textureSize.x;
            m_TexPlayer.height = (int)textureSize.y;
        }
        bool isColor = (PICTURE_TYPE)picType == PICTURE_TYPE.COLOR;
        colorRenderer.gameObject.SetActive(isColor);
        depthRenderer.gameObject.SetActive(!isColor);
        for (int i = 0; i < handComs.Count; i++)
        {
            handComs[i].Set(handComs[i].m_AreaId, m_UserId, (int)Joints[i % Joints.Length] + 1, true);
            handComs[i].gameObject.SetActive(false);
        }
        ShowHandEff(false);
    }

    /// <summary>
    /// Binds the picture and the markers to the tracked user standing in this player's area.
    /// </summary>
    public void SetId(int userId)
    {
        if (userId == m_UserId)
        {
            return;
        }
        m_UserId = userId;
        depthRenderer.m_CustomID = userId;
        colorRenderer.m_CustomID = userId;
        foreach (RhythmHandCom hand in handComs)
        {
            hand.m_UserId = userId;
        }
    }

    /// <summary>
    /// Moves the markers to the player's wrists and ankles on the picture; with no player they are
    /// hidden, so they hit nothing.
    /// </summary>
    public void UptHandFoot(IPlayerInfo player)
    {
        if (player == null)
        {
            foreach (RhythmHandCom hand in handComs)
            {
                hand.gameObject.SetActive(false);
            }
            return;
        }
        int width = (int)m_TextureSize.x;
        int height = (int)m_TextureSize.y;
        ImiSkeleton[] skeletons = player.GetSkeletons();
        for (int i = 0; i < handComs.Count && i < Joints.Length; i++)
        {
            handComs[i].gameObject.SetActive(true);
            HjUtils.SkeletonPoint2DepthPoint(skeletons[(int)Joints[i]].positionV4, width, height, ref picPos);
            handComs[i].transform.localPosition = TurnZB(picPos, width, height);
        }
    }

    public void ShowHandEff(bool isShow)
    {
        foreach (RhythmHandCom hand in handComs)
        {
            if (hand.HandEff != null)
            {
                hand.HandEff.SetActive(isShow);
            }
        }
    }

    /// <summary>
    /// Picture pixel (origin top-left, y down) to a local position centred on the picture, y up.
    /// </summary>
    Vector3 TurnZB(ImiVector4I pos, int width, int height)
    {
        return new Vector3(pos.x - width / 2, -(pos.y - height / 2), 0);
    }
}
