/*
 * Converts packed depth frames into viewable RGB bytes, and copies camera frames onto a texture.
 * DepthUtil unpacks 16-bit little-endian samples whose low 3 bits hold a player index and whose
 * upper bits hold a depth, then drops unwanted players. It builds a histogram-equalised brightness
 * table and paints each sample red for the main player and green for any other player.
 * ImiColorRenderer polls its color stream every Update and either loads the raw bytes into
 * TexColor2D or, in a user-extraction mode, builds a depth mask with HjUtils and loads the masked
 * color image instead.
 */
using UnityEngine;
using HjStream;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Static helpers that form one pipeline: byteArray2ShortArray filters samples, calculateHistogram
/// turns their depths into a brightness table, and the GetUserRGBDepth methods paint each sample
/// from that table.
/// </summary>
internal class DepthUtil
{
    private bool isColorBoardInited = false;

    private static int[] g_colorBoard = new int[10000];

    private void makeColorBoard()
    {

    }

    /// <summary>
    /// Uses the same pipeline and red/green layout as GetUserRGBDepth: main-player samples go to
    /// red, other kept samples go to green, and brightness comes from the equalised histogram.
    /// </summary>
    public static byte[] GetUserRGBDepth2(byte[] data, int width, int height, int[] slectid, int mainid, bool b_edge = false)
    {
        // Samples whose player bits are 0, or are not listed in slectid, come back as 0 and so
        // have depth 0, whose histogram entry is 0, giving black.
        short[] shortData = byteArray2ShortArray(data, slectid);

        // The buffer is sized from width and height, but the loop runs over data.Length / 2
        // samples, so data must hold no more than width * height samples. Pixels skipped by the
        // depth test stay 0.
        byte[] mydepthdata = new byte[width * height * 3];
        float[] histogram = calculateHistogram(10000, shortData, width, height);

        for (int i = 0; i < shortData.Length; i++)
        {
            int playerid = shortData[i] & 0x07;//3位数据
            // The shift keeps the short's sign, so a sample with its top bit set becomes at least
            // 61440 after the ushort cast. It then fails the depth < 10000 test and that pixel
            // stays black.
            ushort depth = (ushort)(shortData[i] >> 3);
            if (depth < 10000)
            {
                bool b_ex_player = false;

                if (playerid == mainid)
                {
                    mydepthdata[i * 3] = (byte)(histogram[depth]);
                    mydepthdata[i * 3 + 1] = (byte)0;
                    mydepthdata[i * 3 + 2] = b_edge && b_ex_player ? (byte)200 : (byte)0;
                }
                else
                {
                    mydepthdata[i * 3] = (byte)0;
                    mydepthdata[i * 3 + 1] = (byte)(histogram[depth]);
                    mydepthdata[i * 3 + 2] = (byte)0;
                }

            }
        }

        return mydepthdata;
    }

    private int edgeIndex(int curIndex, int tar)
    {
        return 1;
    }

    /// <summary>
    /// Returns width * height * 3 bytes, one RGB triple per input sample in input order. mainid
    /// chooses which player index is painted red.
    /// </summary>
    public static byte[] GetUserRGBDepth(byte[] data, int width, int height, int[] slectid, int mainid)
    {
        short[] shortData = byteArray2ShortArray(data, slectid);

        byte[] mydepthdata = new byte[width * height * 3];
        float[] histogram = calculateHistogram(10000, shortData, width, height);

        for (int i = 0; i < shortData.Length; i++)
        {
            int playerid = shortData[i] & 0x07;//3位数据
            // Example: bytes 0x0B, 0x00 give sample 11, which is player 3 (11 & 7) at depth 1 (11
            // >> 3).
            ushort depth = (ushort)(shortData[i] >> 3);
            if (depth < 10000)
            {
                if (playerid == mainid)
                {
                    // Any depth that actually occurs maps to a value below 256, so the byte cast
                    // keeps it. Nearer depths come out brighter.
                    mydepthdata[i * 3] = (byte)(histogram[depth]);
                    mydepthdata[i * 3 + 1] = 0;
                    mydepthdata[i * 3 + 2] = 0;
                }
                else
                {
                    mydepthdata[i * 3] = 0;
                    mydepthdata[i * 3 + 1] = (byte)(histogram[depth]);
                    mydepthdata[i * 3 + 2] = 0;
                }

            }
        }

        return mydepthdata;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct int2byte
    {
        [FieldOffset(0)]
        public int i;
        [FieldOffset(0)]
        public char[] c0;
        [FieldOffset(1)]
        public char[] c1;
        [FieldOffset(2)]
        public char[] c2;
        [FieldOffset(3)]
        public char[] c3;
    }

    /// <summary>
    /// Builds one short per byte pair, low byte first. A sample is cleared to 0 when its low 3 bits
    /// are 0, or when slectid is non-null and none of its entries match those bits. A null slectid
    /// keeps every nonzero player, and an odd trailing byte is dropped by the integer division.
    /// </summary>
    static private short[] byteArray2ShortArray(byte[] data, int[] slectid)
    {
        short[] shortData = new short[(int)(data.Length / 2)];
        for (int i = 0; i < shortData.Length; i++)
        {
            shortData[i] = (short)((data[i * 2] & 0xff) | ((data[i * 2 + 1] & 0xff) << 8));

            //根据算法_我这里取3位数据
            ushort depth = (ushort)(shortData[i] & 0x07);

            // The local named depth holds the 3 player bits here. Example: with slectid {1, 2}, a
            // sample whose bits are 3 is zeroed, while one whose bits are 2 is kept unchanged.
            if (depth == 0)
            {
                shortData[i] = 0;
            }
            else
            {
                if (slectid == null)
                {
                    continue;
                }

                bool ishas = false;
                // The loop doesn't stop at the first match, so duplicate entries in slectid change
                // nothing.
                for (int s = 0; s < slectid.Length; s++)
                {
                    if (depth == slectid[s])
                    {
                        ishas = true;
                    }
                }

                if (!ishas)
                {
                    shortData[i] = 0;
                }
            }
        }
        return shortData;
    }

    /// <summary>
    /// Counts nonzero depths below histogramSize, turns the counts into running totals, then maps
    /// each bin from 1 up to 256 * (1 - total / points). The nearest occupied depth is brightest
    /// and the farthest reaches 0. Bin 0 is never rewritten and stays 0, and with no points every
    /// bin stays 0.
    /// </summary>
    static private float[] calculateHistogram(int histogramSize, short[] depthData, int width, int height)
    {
        float[] histogram = new float[histogramSize];
        int numOfPoints = 0;

        for (int i = 0; i < depthData.Length; i++)
        {
            ushort depth = (ushort)(depthData[i] >> 3);
            if (depth < histogramSize)
            {
                if (depth != 0)
                {
                    ++histogram[depth];
                    ++numOfPoints;
                }
            }
        }

        // Example: depths 1, 1, 2, 3 give counts 2, 1, 1, running totals 2, 3, 4, and final values
        // 128, 64, 0.
        for (int i = 1; i < histogramSize; ++i)
        {
            histogram[i] += histogram[i - 1];
        }

        if (numOfPoints > 0)
        {
            for (int i = 1; i < histogramSize; ++i)
            {
                // A bin holding at least one point has a running total of at least 1, so its value
                // stays below 256. Empty bins before the first occupied depth get 256, but no
                // sample ever looks them up.
                histogram[i] = (256 * (1.0f - (histogram[i] / numOfPoints)));
            }
        }

        return histogram;

    }
}

/// <summary>
/// Unity component that refreshes TexColor2D from its streams every frame. The UITexture shows that
/// same texture object, so LoadRawTextureData plus Apply is enough to update the screen.
/// </summary>
public class ImiColorRenderer : MonoBehaviour
{
    // Color texture to be displayed
    private Texture2D TexColor2D;
    private UITexture ui;

    /// <summary>
    /// No_USER passes the color frame through unchanged. Any other value needs the depth stream and
    /// masks the color image.
    /// </summary>
    public ImiConfigs.UserExtractMode m_UserExtractMode; //色彩提取模式

    /// <summary>
    /// Read only in Custom_USER mode, where it replaces the main and sub player ids.
    /// </summary>
    public int m_CustomID = -1; //自定义提取的用户ID

    // Color texture update event
    [System.Serializable]
    public class TextureEvent : UnityEngine.Events.UnityEvent<Texture2D>
    {

    }

    /// <summary>
    /// Must be non-null, or AddTextureEvent and RemoveAllTextureEvent throw NullReferenceException.
    /// </summary>
    public TextureEvent m_TextureEvent;

    // Stream queue
    private StreamData m_StreamDataQueue; //色彩数据
    /// <summary>
    /// Read only in extraction modes. While it is null, those modes leave the texture unchanged.
    /// </summary>
    private StreamData m_StreamDepthSkeletonDataQueue;//深度数据

    void Awake()
    {


    }

    void Start()
    {
        // The UI keeps the reference TexColor2D holds at this moment. Assigning a new texture to
        // the field later does not reach the UI.
        ui = GetComponent<UITexture>();
        if (ui != null)
        {
            ui.mainTexture = TexColor2D;
        }
    }

    void OnEnable()
    {

    }



    /// <summary>
    /// Caches one color frame and one depth frame with their timestamps. cleanSyncFrameData resets
    /// each half on its own.
    /// </summary>
    private class SyncFrameData
    {
        //color
        public byte[] colorData;  //色彩数据
        public int colorWidth;  //色彩宽度
        public int colorHeight;   //色彩高度
        public long colorTimeStamp;   //此帧色彩的时间戳

        //depth
        public byte[] depthData;   //深度数据
        public int depthWidth;    //深度宽度
        public int depthHeight;   //深度高度
        public long depthTimeStamp;   //此帧深度的时间戳

        public HjUtils.SyncFlag depthSyncFlag;    //深度同步标记
        public HjUtils.SyncFlag colorSyncFlag;    //色彩同步标记

        public SyncFrameData()
        {
            this.colorData = null;
            this.colorWidth = 0;
            this.colorHeight = 0;
            this.depthData = null;
            this.depthWidth = 0;
            this.depthHeight = 0;
            this.depthSyncFlag = HjUtils.SyncFlag.SYNC_FRAME_FLAG_DEPTH;
            this.colorSyncFlag = HjUtils.SyncFlag.SYNC_FRAME_FLAG_COLOR;
        }
    }

    private SyncFrameData syncFrameData = new SyncFrameData();

    //实时刷新画面，取到数据后把数据加载到贴图上
    void Update()
    {
        // Without a color stream nothing is polled and the texture keeps its last contents.
        if (this.m_StreamDataQueue != null)
        {
            this.UpdateColorData();
        }
    }

    public void UpdateColorData()
    {
        //取视频流数据
        if (m_StreamDataQueue == null)
        {
            return;
        }
        try
        {
            StreamData colorStream = this.m_StreamDataQueue;
            if (colorStream.data == null)
            {
                return;
            }
            //索引透传，播放原始视频流
            if (ImiConfigs.UserExtractMode.No_USER == this.m_UserExtractMode)
            {
                // LoadRawTextureData needs the byte count to fit the texture's size and format. A
                // mismatch throws and is reported by the catch below.
                TexColor2D.LoadRawTextureData(colorStream.data);
                TexColor2D.Apply();

            }
            else if (ImiConfigs.UserExtractMode.No_USER != this.m_UserExtractMode && this.m_StreamDepthSkeletonDataQueue != null)
            {

                StreamData depthJointStream = m_StreamDepthSkeletonDataQueue;

                // -1 marks a slot that the current mode doesn't fill; for example, MAIN_USER
                // passes subPlayerId as -1.
                int mainPlayerId = -1;
                int subPlayerId = -1;
                //主/辅player赋值，如果enum不是这两个的默认为没有
                switch (this.m_UserExtractMode)
                {
                    case ImiConfigs.UserExtractMode.BOTH_USER:
                        mainPlayerId = IMIPlayerManager.Instance.GetMainPlayerId();
                        subPlayerId = IMIPlayerManager.Instance.GetSubPlayerId();
                        break;
                    case ImiConfigs.UserExtractMode.MAIN_USER:
                        mainPlayerId = IMIPlayerManager.Instance.GetMainPlayerId();
                        break;
                    case ImiConfigs.UserExtractMode.SUB_USER:
                        subPlayerId = IMIPlayerManager.Instance.GetSubPlayerId();
                        break;
                    default:
                        break;
                }

                // 根据深度数据生成轮廓mask, (x, y)位置为0则不在轮廓内，为非0则在轮廓内
                byte[] mask_depthData;
                // Custom_USER skips the player manager: it asks for m_CustomID alone, with -1 as
                // the second id and 1 as the mode argument.
                if (this.m_UserExtractMode == ImiConfigs.UserExtractMode.Custom_USER)
                {
                    mask_depthData = HjUtils.ForegroundDepth(depthJointStream.data, depthJointStream.width, depthJointStream.height, m_CustomID, -1, 1);
                }
                else
                {
                    // Other modes pass the enum's integer value as the mode, so renumbering the
                    // enum changes what HjUtils receives.
                    mask_depthData = HjUtils.ForegroundDepth(depthJointStream.data,
                    depthJointStream.width, depthJointStream.height, mainPlayerId, subPlayerId, (int)this.m_UserExtractMode);
                }

                // 轮廓提取： colorStream只提取targets中设置的player，如果targets为空则提取所有player
                byte[] foreground_data = HjUtils.ForegroundColor(
                    colorStream.data, colorStream.width, colorStream.height,
                    mask_depthData, depthJointStream.width, depthJointStream.height);

                TexColor2D.LoadRawTextureData(foreground_data);
                TexColor2D.Apply();
            }
        }
        catch
        {
            Debug.LogError("Error loading texture data, check texture and stream formats");
            // Rethrows the original exception after logging, so the rest of this update is skipped
            // and the caller still sees the exception.
            throw;
        }
    }

    /// <summary>
    /// 清除缓存的前一帧数据
    /// </summary>
    private void cleanSyncFrameData(HjUtils.SyncFlag flag)
    {
        // Only the half that matches the flag is reset. Any other flag value leaves syncFrameData
        // untouched.
        if (flag == HjUtils.SyncFlag.SYNC_FRAME_FLAG_COLOR)
        {
            syncFrameData.colorSyncFlag = flag;

            syncFrameData.colorTimeStamp = 0;
            syncFrameData.colorHeight = 0;
            syncFrameData.colorWidth = 0;
            syncFrameData.colorData = null;
        }
        else if (flag == HjUtils.SyncFlag.SYNC_FRAME_FLAG_DEPTH)
        {
            syncFrameData.depthSyncFlag = flag;

            syncFrameData.depthTimeStamp = 0;
            syncFrameData.depthHeight = 0;
            syncFrameData.depthWidth = 0;
            syncFrameData.depthData = null;
        }
    }

    /// <summary>
    /// Color Texture的贴图
    /// </summary>
    /// <returns>The texture.</returns>
    public Texture2D GetTextureColor()
    {

        return this.TexColor2D;
    }

    public void AddTextureEvent(UnityEngine.Events.UnityAction<Texture2D> tex_event)
    {
        this.m_TextureEvent.AddListener(tex_event);
    }

    public void RemoveAllTextureEvent()
    {
        this.m_TextureEvent.RemoveAllListeners();
    }


    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        if (ImiDecive.Instance != null)
        {
        }

        // The log line is written only when a color stream was attached.
        if (m_StreamDataQueue == null)
        {
            return;
        }

        Debug.Log("On ColorRender OnDestroy");
    }
}
