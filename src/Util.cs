/*
 * Draws stick-figure skeletons onto a texture by joining every tracked joint to its tracked parent
 * with a yellow line, for each of six skeletons in a frame. Joint positions are projected from
 * skeleton space into normalized image coordinates and scaled to the texture size. An integer line
 * routine then rasterises each bone, stamping a 3x3 block at every step. Only pixels are set and
 * nothing here calls Apply, so uploading the changes is left to the caller.
 */
using UnityEngine;

public class Util
{
    #region 人体骨骼和深度图的轮廓
    /// <summary>
    /// Reads skeletonData slots 0 to 5, so the frame must hold at least six entries. A slot whose
    /// joints are not tracked draws nothing, because its joints fail the tracking test in Draw.
    /// </summary>
    public static void SkeletonRender(Texture2D dstTexture, HjStream.ImiSkeletonFrame skeletonFrame)
    {
        for (int i = 0; i < 6; ++i)
        {
            HjStream.ImiSkeletonData skeleton = skeletonFrame.skeletonData[i];
            Draw(ref skeleton, ref dstTexture);
        }
    }

    static void Draw(ref HjStream.ImiSkeletonData skeleton,ref Texture2D m_Texture)
    {
        int count = (int)HjStream.ImiSkeletonJoint.kImiSkelJointCount;
        for (int i = 0; i < count; ++i)
        {
            // Joint 0 is its own parent, so when it is tracked the line has zero length and only a
            // single 3x3 dot is stamped.
            int iParent = GetSkeletonJointParent(i);
            // If we can see them both, we can draw a line between them.
            if (skeleton.skeletonPositionTrackingState[i] == HjStream.ImiSkeletonPositionTrackingState.kImiSkelPositionTracked
                && skeleton.skeletonPositionTrackingState[iParent] == HjStream.ImiSkeletonPositionTrackingState.kImiSkelPositionTracked)
            {
                Vector3 posParent = MapSkeletonPointToDepthPoint(skeleton.skeletonPositions[iParent], m_Texture.width, m_Texture.height);
                Vector3 posChild = MapSkeletonPointToDepthPoint(skeleton.skeletonPositions[i], m_Texture.width, m_Texture.height);
                DrawLine(m_Texture, (int)posParent.x, (int)posParent.y, (int)posChild.x, (int)posChild.y, Color.yellow);
            }
        }
    }

    static void DrawLine(Texture2D a_Texture, int x1, int y1, int x2, int y2, Color a_Color)
    {
        int width = a_Texture.width;
        int height = a_Texture.height;

        // This is Bresenham's algorithm with doubled deltas, which keeps the half-step starting
        // error an integer; the larger delta picks the stepping axis. Trace from (0,0) to (4,2):
        // dx=8 and dy=4, fraction starts at 0, and the loop stamps (1,1), (2,1), (3,2) and (4,2),
        // stopping when x1 reaches x2.
        int dy = (int)(y2 - y1);
        int dx = (int)(x2 - x1);
        int stepy = 1;
        if (dy < 0) { dy = -dy; stepy = -1; }
        int stepx = 1;
        if (dx < 0) { dx = -dx; stepx = -1; }
        dy <<= 1;
        dx <<= 1;
        // The range test applies to the centre pixel, and the stamped block reaches one pixel
        // beyond it on each side.
        if (x1 >= 0 && x1 < width && y1 >= 0 && y1 < height) {
            for (int i = -1; i <= 1; i++)
            {
                for (int j = -1; j <= 1; j++)
                {
                    a_Texture.SetPixel(x1 + i, y1 + j, a_Color);
                }
            }
        }

        if (dx > dy)
        {
            int fraction = dy - (dx >> 1);
            while (x1 != x2)
            {
                if (fraction >= 0)
                {
                    y1 += stepy;
                    fraction -= dx;
                }
                x1 += stepx;
                fraction += dy;

                if (x1 >= 0 && x1 < width && y1 >= 0 && y1 < height) {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            a_Texture.SetPixel(x1 + i, y1 + j, a_Color);
                        }
                    }
                }
            }
        }
        else
        {
            int fraction = dx - (dy >> 1);
            while (y1 != y2)
            {
                if (fraction >= 0)
                {
                    x1 += stepx;
                    fraction -= dy;
                }
                y1 += stepy;
                fraction += dx;
                if (x1 >= 0 && x1 < width && y1 >= 0 && y1 < height) {
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            a_Texture.SetPixel(x1 + i, y1 + j, a_Color);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scales the normalized projection to pixels, adding 0.5 before truncating so the value is
    /// rounded. For example, depthX 0.72315 on a width of 640 gives (int)463.316 = 463.
    /// </summary>
    private static Vector3 MapSkeletonPointToDepthPoint(HjStream.ImiVector4 skeletonPoint, int width, int height)
    {
        float depthX, depthY, depthZ;
        NuiTransformSkeletonToDepthImage(skeletonPoint, out depthX, out depthY, out depthZ);

        return new Vector3
        {
            x = (int)(depthX * width + 0.5f),
            y = (int)(depthY * height + 0.5f),
            z = (int)(depthZ + 0.5f),
        };
    }

    /// <summary>
    /// Applies a perspective divide by z. A point with z at or below float.Epsilon maps to (0, 0,
    /// 0), which is the texture corner. Example: (0.5, 0.24, 2) gives x = 0.5 + 0.5*285.63/640 ≈
    /// 0.7232, y = 0.5 - 0.24*285.63/480 ≈ 0.3572 and z = 2000.
    /// </summary>
    private static void NuiTransformSkeletonToDepthImage(HjStream.ImiVector4 vPoint, out float pfDepthX, out float pfDepthY, out float pfDepthZ)
    {
        if (vPoint.z > float.Epsilon)
        {
            pfDepthX = 0.5f + (vPoint.x * 285.63f / (vPoint.z * 320f));
            pfDepthY = 0.5f - (vPoint.y * 285.63f / (vPoint.z * 240f));
            pfDepthZ = vPoint.z * 1000;
        }
        else
        {
            pfDepthX = 0;
            pfDepthY = 0;
            pfDepthZ = 0;
        }
    }

    /// <summary>
    /// Parent table for joint indices 0 to 19, forming a tree rooted at joint 0; any other index
    /// falls back to 0.
    /// </summary>
    private static int GetSkeletonJointParent(int jointIndex)
    {
        switch (jointIndex)
        {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 2;
            case 5:
                return 4;
            case 6:
                return 5;
            case 7:
                return 6;
            case 8:
                return 2;
            case 9:
                return 8;
            case 10:
                return 9;
            case 11:
                return 10;
            case 12:
                return 0;
            case 13:
                return 12;
            case 14:
                return 13;
            case 15:
                return 14;
            case 16:
                return 0;
            case 17:
                return 16;
            case 18:
                return 17;
            case 19:
                return 18;
            default:
                return 0;
        }
    }
    #endregion
}
