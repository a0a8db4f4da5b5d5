/*
 * Inspector-set inputs for the editor: the video, bone and option text assets, record interval,
 * sync offset, seek step, image prefix, dynamic mark id, and defaults for new checkpoints.
 */
using UnityEngine;
using UnityEngine.Video;

public class DanceToolMgr : MonoBehaviour
{
    [Header("\t 待准备资源 \n")]
    [EnumName("视频源文件")]
    public VideoClip m_Video;
    [EnumName("骨骼源文件")]
    public TextAsset m_BodyTxt;
    [EnumName("配置信息")]
    public TextAsset m_OptionTxt;
    [EnumName("骨骼数据间隔(秒)")]
    public float m_RecordGap;
    [Header("\t 数据记录")]
    [EnumName("骨骼视频同步校正(秒)")]
    public float mPlayGap;
    [EnumName("视频快进(秒)")]
    public float mMoveGap;
    [EnumName("姿势缓存前缀名")]
    public string mPicPreName;
    [EnumName("动态姿势检测序号")]
    public int mDyMarkId = 0;
    [EnumName("区间")]
    public float mTime;
    [EnumName("角度")]
    public float mAngleLimits;
    [EnumName("权重")]
    public float mWeight;
}
