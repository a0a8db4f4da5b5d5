// Stand-in for the HjUtils helper class of the IMI/Hj body-tracking SDK (outside code, not available here).
using HjStream;

public static class HjUtils
{
    public enum SyncFlag
    {
        SYNC_FRAME_FLAG_COLOR,
        SYNC_FRAME_FLAG_DEPTH,
    }

    // The devices this game reads report skeleton joints in image pixels (z fixed in metres), so the
    // depth point keeps x and y and gives z in millimetres.
    public static void SkeletonPoint2DepthPoint(ImiVector4 skeletonPoint, int width, int height, ref ImiVector4I depthPoint)
    {
        depthPoint.x = (int)skeletonPoint.x;
        depthPoint.y = (int)skeletonPoint.y;
        depthPoint.z = (int)(skeletonPoint.z * 1000f);
    }

    // Depth pixels are 16-bit little-endian with the user id in the low 3 bits. The result keeps the
    // pixels of userId1 or userId2 and clears the others, in the same layout as the input.
    public static byte[] ForegroundDepth(byte[] depth, int width, int height, int userId1, int userId2, int mode)
    {
        if (depth == null)
        {
            return null;
        }
        byte[] result = new byte[depth.Length];
        int count = System.Math.Min(width * height, depth.Length / 2);
        for (int i = 0; i < count; i++)
        {
            int user = depth[i * 2] & 0x07;
            if (user > 0 && (user == userId1 || user == userId2))
            {
                result[i * 2] = depth[i * 2];
                result[i * 2 + 1] = depth[i * 2 + 1];
            }
        }
        return result;
    }

    // Keeps the colour pixels whose place in the depth mask (scaled to the colour size) is not zero.
    public static byte[] ForegroundColor(byte[] color, int colorWidth, int colorHeight, byte[] mask, int maskWidth, int maskHeight)
    {
        if (color == null || mask == null || colorWidth <= 0 || colorHeight <= 0 || maskWidth <= 0 || maskHeight <= 0)
        {
            return color;
        }
        int bytesPerPixel = color.Length / (colorWidth * colorHeight);
        int maskBytes = mask.Length / (maskWidth * maskHeight);
        byte[] result = new byte[color.Length];
        for (int y = 0; y < colorHeight; y++)
        {
            int my = y * maskHeight / colorHeight;
            for (int x = 0; x < colorWidth; x++)
            {
                int m = (my * maskWidth + x * maskWidth / colorWidth) * maskBytes;
                bool inside = false;
                for (int b = 0; b < maskBytes; b++)
                {
                    inside |= mask[m + b] != 0;
                }
                if (inside)
                {
                    System.Array.Copy(color, (y * colorWidth + x) * bytesPerPixel, result, (y * colorWidth + x) * bytesPerPixel, bytesPerPixel);
                }
            }
        }
        return result;
    }
}
