using UnityEngine;
using HjStream;
public class StreamData
{
    public int fps; /* 帧率 */       
    public int frameNum; /* 帧号, 从1开始 */
    public int height; /* 高度 */
    public byte[] data; /* 帧内存 */
    /// <summary>
    /// A format 1 row takes width * 3 bytes; a format 2 row takes width * 2.
    /// </summary>
    public int pixelFormat; /* 像素格式,1表示24bitRGB, 2表示16bitDepth */
    public long timeStamp; /* 毫秒 */
    public int type; /* 1表示RGB数据，2表示Depth数据和DepthUserIndex数据，3表示Color、深度、骨骼、人脸，-1表示NUll数据*/
    public int width; /* 宽度 */
    public ImiSkeletonFrame skeletonFrame;
}
